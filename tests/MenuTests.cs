/*
 * Checks the Splash and Menu scenes, their panels, and the back key across scenes. Each test loads
 * a scene, steps the host clock frame by frame, and reads objects by path and time. Tap clicks a
 * world point through the main camera, Ripples returns only ripples not returned before, and Touch
 * calls a background's BgFalse handler directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static Transform Fish(int n) { return GameObject.Find("2DGame/AutoMoveFish" + n).transform; }
    static void Tap(Vector3 world) { Host.Click(Camera.main.WorldToScreenPoint(world)); Host.Frame(); }
    static List<Vector2> Ripples()
    {
        var all = new List<Vector2>();
        // GameObject.Find returns the first active match. Renaming that match to "seen" lets the
        // next Find reach the next ripple and keeps it out of later calls; the loop ends when Find
        // returns null.
        for (GameObject b; b = GameObject.Find("bowen(Clone)");) { b.name = "seen"; all.Add(b.transform.position); }
        return all;
    }
    static void Touch(GameObject bg) { bg.GetComponent<BgFalse>().OnPointerClick(new PointerEventData(EventSystem.current)); }

    [Fact]
    public void SplashFadesOutThenOpensTheMenu()
    {
        Load("Splash");
        var splash = Find<CanvasGroup>("Canvas/SplashImage");
        Host.Run(1);
        Assert.InRange(splash.alpha, 0.45f, 0.55f);
        Assert.True(Host.RunUntil(() => Scene == "Menu", 2));
        // The splash fades over 2 s: it is half-faded at 1 s, and the Menu is reached between 2
        // and 2.1 s.
        Assert.InRange(Time.time, 2, 2.1f);
        Assert.Equal(0, splash.alpha);
    }

    [Fact]
    public void MenuLogoFadesInAndBobsAndARippleComesEveryFourSeconds()
    {
        Load("Menu");
        var logo = Find<Image>("Canvas/Logo");
        var ripple = GameObject.Find("Canvas").transform.Find("Ripple").gameObject;
        Host.Run(0.5f);
        Assert.InRange(logo.color.a, 0.2f, 0.3f);
        Assert.False(ripple.activeSelf);
        var spawned = new List<float>();
        float low = 0, high = -100;
        while (Time.time < 11)
        {
            Host.Frame();
            float y = logo.transform.localPosition.y;
            // The bob is measured only after 3 s, once the fade-in is done, and must swing between
            // about −60 and −40.
            if (Time.time > 3) { low = Math.Min(low, y); high = Math.Max(high, y); }
            // A ripple anywhere other than (0, −3) adds a 0, which breaks the expected list. The
            // ripple at (0, −3) must come at 2, 6 and 10 s.
            spawned.AddRange(Ripples().Select(r => r == new Vector2(0, -3) ? Time.time : 0));
        }
        Assert.Equal(1, logo.color.a);
        Assert.True(ripple.activeSelf);
        Assert.InRange(low, -60.5f, -59);
        Assert.InRange(high, -41, -39.5f);
        Assert.Equal(new[] { 2, 6, 10 }, spawned.Select(t => (int)t));
    }

    [Fact]
    public void PondFishSwimAndDartWhenTappedAndTheTappedPondRipples()
    {
        Load("Menu");
        Host.Run(3.5f);
        var mover = GameObject.Find("2DGame/AnimationFish1").transform;
        Assert.Equal(new Vector3(-6, -1, -1), mover.position);
        Assert.Equal(288, mover.eulerAngles.z, 0);
        var start = Enumerable.Range(1, 3).Select(n => Fish(n).position).ToArray();
        // Tapping fish 2 turns every pond fish's sprite to NewFish0 and sends each along its up
        // direction. Fish 2 covers about 1 unit in 0.4 s and the others 0.15 to 0.35.
        Tap(Fish(2).position);
        Host.Run(0.4f);
        for (int n = 1; n <= 3; n++)
        {
            Assert.Equal("NewFish0", Fish(n).GetComponent<SpriteRenderer>().sprite.name);
            var way = Fish(n).position - start[n - 1];
            Assert.InRange(Vector3.Angle(way, Fish(n).up), 0, 1);
            Assert.InRange(way.magnitude, n == 2 ? 0.95f : 0.15f, n == 2 ? 1.05f : 0.35f);
        }
        // A tap is seen in any frame, one with a fixed step or not (a frame is 1/60 s, a step 1/50 s).
        for (int i = 0; i < 6; i++)
        {
            // Each round resets move to 30 and expects 125 after the tap, so the six taps land on
            // frames both with and without a fixed step.
            Fish(2).GetComponent<Fish>().move = 30;
            Tap(Fish(2).position);
            Host.Run(4 / 60f);
            Assert.Equal(125, Fish(2).GetComponent<Fish>().move);
        }
        // Clears the ripples seen so far, so only the next tap's ripples are counted.
        Ripples();
        Tap(new Vector3(-3, 3, 0));
        Host.Run(3 / 60f);
        // One from the pond's BgClickEffect, one from the first fish's own tap check.
        Assert.Equal(new[] { new Vector2(-3, 3), new Vector2(-3, 3) }, Ripples());
    }

    [Theory]
    [InlineData(0, 4.9f)]
    [InlineData(6, 1.9f)]
    public void PondFishTurnBackAtThePondsEdgeAndOnAStone(float x, float y)
    {
        Load("Menu");
        // Fish 1 starts at (0, 4.9) or (6, 1.9). Within 2.5 s it has turned to 180° and moved
        // down.
        Fish(1).position = new Vector3(x, y, -1);
        Fish(1).GetComponent<Fish>().move = 30;
        Host.Run(2.5f);
        Assert.Equal(180, Fish(1).eulerAngles.z, 1);
        Assert.True(Fish(1).position.y < y);
    }

    [Fact]
    public void PlayFillsTheLoadingBarAndOpensTheLevelSelect()
    {
        Load("Menu");
        Host.Run(1);
        Click("Canvas/Btn/PlayBtn");
        Assert.True(GameObject.Find("2DGame/AutoMoveFish (6)").activeInHierarchy);
        var shown = new List<int>();
        float full = 0;
        while (Scene == "Menu")
        {
            Host.Frame();
            var text = GameObject.Find("Canvas/Loading(Clone)/LoadingText");
            // The loading overlay appears only after some frames; until then nothing is read.
            if (!text) continue;
            shown.Add(int.Parse(text.GetComponent<Text>().text.TrimEnd('%')));
            if (shown[shown.Count - 1] == 100 && full == 0) full = Time.time;
            Assert.True(Time.time < 5);
        }
        Assert.InRange(shown[0], 0, 5);
        Assert.Equal(100, shown[shown.Count - 1]);
        // The bar reaches 100% about 2 s in, and the scene changes 0.22 to 0.27 s later. The 5 s
        // check stops a run that never leaves the Menu.
        Assert.InRange(full, 1.8f, 2.2f);
        Assert.InRange(Time.time - full, 0.22f, 0.27f);
        Assert.Equal("AllLevel", Scene);
    }

    [Theory]
    [InlineData("Level12", "Level1")]
    [InlineData("Menu", "Menu")]
    public void LoadingOpensLevel1ForAnyDayAndOtherScenesByName(string name, string scene)
    {
        Load("Menu");
        Host.Frame();
        string reached = null;
        SceneManager.sceneLoaded += (s, m) => reached = s.name;
        // Level12 leads to Level1, the scene every day plays in; Menu loads by its own name.
        GameController.instance.LoadingScene(name);
        Assert.True(Host.RunUntil(() => reached != null, 3));
        Assert.Equal(scene, reached);
    }

    [Fact]
    public void PanelsFadeInOverTheButtonsAndReturnBringsTheButtonsBack()
    {
        Load("Menu");
        Host.Frame();
        var play = Find<Image>("Canvas/Btn/PlayBtn");
        foreach (var name in new[] { "Setting", "Skin", "Share", "Maker" })
        {
            Click("Canvas/Btn/" + name + "Btn");
            var panel = GameObject.Find("Canvas/" + name + "Panel");
            Host.Run(0.15f);
            // Each panel fades in over about 0.35 s, half visible at 0.15 s, while the play button
            // fades out. After closing, the panel is still active at 0.25 s and gone by 0.35 s.
            Assert.InRange(panel.GetComponent<CanvasGroup>().alpha, 0.4f, 0.6f);
            Host.Run(0.2f);
            Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha, 3);
            Assert.Equal(0, play.color.a, 3);
            if (name == "Share") Click("Canvas/SharePanel/LinkBtn");
            Click("Canvas/" + name + "Panel/ReturnBtn");
            Host.Run(0.25f);
            Assert.True(panel.activeSelf);
            Host.Run(0.1f);
            Assert.False(panel.activeSelf);
            Assert.Equal(1, play.color.a, 3);
        }
        // Only the share panel's link button opens a URL, so exactly one https address is
        // recorded.
        Assert.StartsWith("https://", Assert.Single(Host.openedUrls));
    }

    [Fact]
    public void MakersPanelShowsItsLogoThenItsFiveLinesInTurnAndRepeatsAtEveryOpening()
    {
        Load("Menu");
        Host.Frame();
        var panel = GameObject.Find("Canvas").transform.Find("MakerPanel");
        for (int opening = 0; opening < 2; opening++)
        {
            Click("Canvas/Btn/MakerBtn");
            string seen = "";
            for (int i = 0; i < 32; i++)
            {
                Host.Run(0.5f);
                int lines = Enumerable.Range(1, 5).Count(n => panel.Find("Text" + n).GetComponent<Text>().color.a > 0.99f);
                // Every 0.5 s the panel is sampled: L when the logo is fully shown, otherwise the
                // count of fully shown lines. A state is appended only when it differs from the
                // last one, so "L12345L" means the logo, then the lines one by one, then the logo
                // again.
                string now = panel.Find("Logo").GetComponent<Image>().color.a > 0.99f ? "L" : lines > 0 ? lines.ToString() : "";
                if (now != "" && !seen.EndsWith(now)) seen += now;
            }
            Assert.Equal("L12345L", seen);
            Click("Canvas/MakerPanel/ReturnBtn");
            Host.Run(0.35f);
            Assert.False(panel.gameObject.activeSelf);
        }
    }

    [Fact]
    public void BackgroundClosesOnlyAMenuPanelAndJustHidesUnLockLevel()
    {
        Load("Menu");
        Host.Frame();
        Click("Canvas/Btn/SkinBtn");
        Host.Run(0.5f);
        var skin = GameObject.Find("Canvas/SkinPanel");
        var faded = Find<PlayeBtnActive>("Canvas/Btn").activeGoList.Select(b => b.GetComponent<Image>()).ToList();
        Assert.All(faded, b => Assert.Equal(0, b.color.a, 3));
        Touch(GameObject.Find("Canvas/SkinPanel/Bg"));
        Host.Run(0.35f);
        Assert.False(skin.activeSelf);
        Assert.All(faded, b => Assert.Equal(1, b.color.a, 3));
        Load("AllLevel");
        var canvas = GameObject.Find("Canvas").transform;
        var panel = Scenes.Make("Panel", canvas, typeof(CanvasGroup));
        // In AllLevel, a bare panel with a BgFalse background does not close on touch: after 0.35
        // s it is still active at alpha 1.
        Touch(Scenes.Make("Bg", panel.transform, typeof(BgFalse)));
        var unlock = canvas.Find("UnLockLevel").gameObject;
        unlock.SetActive(true);
        // UnLockLevel is hidden at once, with no fade and no scene change.
        Touch(unlock);
        Assert.False(unlock.activeSelf);
        Host.Run(0.35f);
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
        Assert.True(panel.activeSelf);
        Assert.Equal("AllLevel", Scene);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void BackKeyAsksToLeaveTheMenuOnAndroidOnlyLeavesTheLevelSelectAndPausesADay(RuntimePlatform platform)
    {
        Host.Platform = platform;
        Load("Menu");
        var btn = GameObject.Find("Canvas/Btn");
        Host.Press(KeyCode.Escape);
        Host.Frame();
        // Only Android asks through MobilePlugin, with the four dialog texts; iPhone leaves
        // exitConfirm null, and the Menu stays.
        var asked = platform == RuntimePlatform.Android ? new[] { "退出游戏", "是否退出游戏", "确定", "取消" } : null;
        Assert.Equal(asked, MobilePlugin.getInstance().exitConfirm);
        Assert.True(btn);
        Load("AllLevel");
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Menu", Scene);
        PlayerPrefs.SetString("hintzhongli", "");
        Level.Play(8);
        Host.RunUntil(() => LevelController.instance.CanMove, 10);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        // GameObject.Find sees only active objects, so finding Main proves the pause panel is
        // shown.
        Assert.True(LevelController.instance.isPause && GameObject.Find("Canvas/PausePanel/Main"));
        Assert.Equal("Level1", Scene);
    }
}

/*
 * Plays single days in the scene Level1. A test first edits the day's prefab through Level.Prefab:
 * the transform it returns holds the leaves, and its parent holds the background and the level
 * scripts. The test then starts the day with Level.Play, steers with Host.axes or
 * Host.acceleration, and reads the running objects by path. Start skips the Ready panel by saving
 * "hintzhongli" and waits until the droplet may move; Hop carries the droplet from leaf to leaf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a day: its start, steering, eating dew, leaf hopping (jobs 10 to 13).</summary>
public class LevelTests : Play
{
    /// <summary>Plays the day past its opening, the gravity hint already seen.</summary>
    static LevelController Start(int day)
    {
        // Any non-empty value counts as seen. Without it, day 1 pauses on the Ready panel; the
        // Menu back-key test clears it with "".
        PlayerPrefs.SetString("hintzhongli", "x");
        Level.Play(day);
        // The 20 s limit covers the opening camera pan; the assertion fails if control never
        // comes.
        Assert.True(Host.RunUntil(() => LevelController.instance.CanMove, 20));
        return LevelController.instance;
    }

    /// <summary>Steers until the droplet stands on that leaf, then brakes it.</summary>
    static void Hop(string leaf, string axis = "Horizontal")
    {
        var p = LevelController.instance.PlayerTr;
        var body = p.GetComponent<Rigidbody2D>();
        Host.axes[axis] = 1;
        // Keeps pushing until the droplet is parented to the named leaf, which is how a landing
        // shows, then pushes 0.3 s longer.
        Assert.True(Host.RunUntil(() => p.parent.name == leaf, 5));
        Host.Run(0.3f);
        Host.axes[axis] = -1;
        // Reverses the input until the velocity on that axis is no longer positive, so the droplet
        // stops on the leaf instead of rolling on.
        Host.RunUntil(() => (axis == "Horizontal" ? body.velocity.x : body.velocity.y) <= 0, 2);
        Host.axes[axis] = 0;
    }

    static Transform Leaf2(float x = 3)
    {
        // Moves the day-8 prefab's leaf 荷叶2 along x before the day starts; the landing test finds
        // 3.4 reachable and 3.7 too far.
        var leaf = Level.Prefab(8).Find("荷叶2");
        leaf.localPosition = new Vector3(x, 0, 0.5f);
        return leaf;
    }

    static Transform Get(string path) { return GameObject.Find(path).transform; }
    /// <summary>
    /// Lotus reads the running day-8 scene, while Leaf2 edits the prefab before the day starts.
    /// </summary>
    static Transform Lotus(string leaf) { return Get("2DGame/LevelPrefabs8/LotusLeaf/" + leaf); }

    [Fact]
    public void ADayOpensOnItsFirstLeafWithWeatherTimeNameAndGravityHint()
    {
        Level.Play(6);
        Host.Frame();
        var lc = LevelController.instance;
        var cam = Camera.main.transform;
        // The droplet starts parented to the first leaf, just in front of it at local z −1.
        Assert.Same(Get("2DGame/LevelPrefabs6/LotusLeaf/荷叶1"), lc.PlayerTr.parent);
        Assert.Equal(new Vector3(0, 0, -1), lc.PlayerTr.localPosition);
        Assert.Equal("雨", Find<Image>("Canvas/Weather").sprite.name);
        Assert.True(On("2DGame/Rain"));
        Assert.Equal("60s", Find<Text>("Canvas/LeftTime/Main/Text").text);
        var name = Find<Text>("Canvas/UserFace/CountDownTime");
        Assert.Equal("第 6 天", name.text);
        float far = 0;
        // Records the farthest camera x each frame until the Ready pause. The camera pans out to x
        // 6 and, a second after the pause, is back at 0.
        Assert.True(Host.RunUntil(() => { far = Math.Max(far, cam.position.x); return lc.isPause; }, 6));
        Assert.Equal(0, name.color.a);
        Assert.Equal(6, far, 2);
        Assert.False(On("2DGame/Rain"));
        Assert.True(On("Canvas/Ready/Main"));
        Host.Run(1);
        Assert.Equal(0, cam.position.x, 2);
        // The 60 s clock does not run while Ready is up; one second after closing it, the text
        // shows 59s.
        Assert.Equal(60, LeftTimeController.instance.leftTime);
        Ready.instance.OnCloseClick();
        Host.Run(1.1f);
        Assert.True(lc.CanMove);
        Assert.Equal("59s", Find<Text>("Canvas/LeftTime/Main/Text").text);
    }

    [Fact]
    public void EachDayHasItsWeatherNameAndTimeAndNoPrefabShowsUnLock()
    {
        // One weather mark per day at index day − 1, for days 1 to 25. Days missing from times
        // show no clock.
        const string weather = "阴雨晴阴阴雨阴晴阴雨晴阴阴晴晴阴雨雨晴阴雨雨阴晴晴";
        var times = new Dictionary<int, int> { { 2, 60 }, { 6, 60 }, { 10, 120 }, { 17, 65 }, { 18, 70 }, { 21, 90 }, { 22, 90 } };
        PlayerPrefs.SetString("hintzhongli", "x");
        for (int day = 1; day <= 25; day++)
        {
            Level.Play(day);
            Host.Frame();
            char w = weather[day - 1];
            Assert.Equal(w.ToString(), Find<Image>("Canvas/Weather").sprite.name);
            Assert.Equal(w == '雨', On("2DGame/Rain"));
            Assert.Equal(w != '雨', On("Canvas/WeatherEffect/Cloud1"));
            Assert.Equal(w == '晴', On("Canvas/WeatherEffect/WeatherBg"));
            // IndexOf picks the two-character name: 阴 gives 0 and "多云", 雨 gives 2 and "雨天", 晴
            // gives 4 and "晴天". So day 9 (阴) reads "第9天：多云", as on its card.
            Assert.Equal("第" + day + "天：" + "多云雨天晴天".Substring("阴雨晴".IndexOf(w) * 2, 2), GameController.instance.GetNum(day));
            // TryGetValue leaves seconds at 0 for untimed days, so the next line skips them.
            Assert.Equal(times.TryGetValue(day, out int seconds), On("Canvas/LeftTime/Main"));
            if (seconds > 0) Assert.Equal(seconds + "s", Find<Text>("Canvas/LeftTime/Main/Text").text);
        }
        // Day 26, past the last day, has no prefab and shows the UnLock panel instead.
        GameController.instance.playingLevel = 26;
        Load("Level1");
        Host.Frame();
        Assert.True(On("Canvas/UnLock"));
    }

    [Fact]
    public void TheGravityHintShowsOnceAndHintDaysPlayTheirHintOnce()
    {
        Level.Play(1);
        var lc = LevelController.instance;
        Assert.True(Host.RunUntil(() => lc.isPause, 6));
        Assert.True(On("Canvas/Ready/Main"));
        Ready.instance.OnCloseClick();
        Assert.True(lc.CanMove);
        // Days 2, 3, 4, 5 and 14 each play a hint the first time they are played; the repeated 14
        // must not, and the gravity hint never shows again.
        var days = new[] { 2, 3, 4, 5, 14, 14 };
        for (int i = 0; i < days.Length; i++)
        {
            Level.Play(days[i]);
            Host.Run(4.5f);
            var hint = Find<HintBg>("Canvas/HintBg");
            Assert.Equal(i < 5, hint.isShow && !LevelController.instance.CanMove);
            Assert.False(On("Canvas/Ready/Main"));
            float start = Time.time;
            Assert.True(Host.RunUntil(() => LevelController.instance.CanMove, 15));
            // A playing hint holds control for over 4 s, while the repeated day hands control over
            // sooner.
            Assert.Equal(i < 5, Time.time - start > 4);
            Assert.False(hint.isShow);
        }
    }

    [Fact]
    public void PausingAsAHintOpensHidesItUntilResumeGivesControlBack()
    {
        PlayerPrefs.SetString("hintzhongli", "x");
        Level.Play(2);
        var hint = Find<HintBg>("Canvas/HintBg");
        Assert.True(Host.RunUntil(() => hint.isShow, 10));
        Click("Canvas/PauseBtn");
        // While the game is paused, the hint fades to alpha 0. It stays hidden after resuming, and
        // control comes straight back.
        Host.Run(2);
        Assert.Equal(0, hint.GetComponent<CanvasGroup>().alpha);
        Find<PausePanel>("Canvas/PausePanel").ShowOrHide();
        Host.Run(1);
        Assert.Equal(0, hint.GetComponent<CanvasGroup>().alpha);
        Assert.True(LevelController.instance.CanMove);
    }

    [Theory]
    [InlineData(0, 0.03f, "eatDewLight2", "泡泡")]
    [InlineData(1, 0.09f, "eatDewLight2", "彩虹")]
    [InlineData(3, 0.03f, "eatDewLight2", "彩虹")]
    [InlineData(4, 0.03f, "eatDewLight3", "泡泡")]
    public void TheSavedSkinAndTrailDressTheDroplet(int skin, float offset, string effect, string trail)
    {
        // Skins 0, 3 and 4 give a collider offset of 0.03 and skin 1 gives 0.09; only skin 4 uses
        // eatDewLight3. The saved trail switches between the caihong and tuowei1 children.
        PlayerPrefs.SetInt("currentSkin", skin);
        PlayerPrefs.SetString("tuowei", trail);
        Level.Play(8);
        var lc = LevelController.instance;
        var p = lc.PlayerTr;
        Assert.Equal("skin" + skin, p.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(offset, p.GetComponent<CircleCollider2D>().offset.y);
        Assert.Equal(offset, Find<CircleCollider2D>("LevelController/PlayerExit").offset.y);
        Assert.Equal("trail" + skin, p.Find("tuowei1").GetComponent<ParticleRenderer>().materials[0].mainTexture.name);
        Assert.Equal(effect, lc.eatDewEffectPath);
        Assert.Equal(trail == "彩虹", p.Find("caihong").gameObject.activeSelf);
        Assert.Equal(trail != "彩虹", p.Find("tuowei1").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(1, false, 0.1f, 0.2f, 0.06f, 0.2f)]
    [InlineData(2, false, 0.9f, 0.25f, 0.06495f, 0.20825f)]
    [InlineData(2, true, 0.01f, 0.05f, 0.0375f, 0.075f)]
    [InlineData(1, true, 0.9f, 0.6f, 0.225f, 0.45f)]
    public void SizeStaysWithinTheLeafsLimitsAndTheTrailFollows(float leaf, bool shrinkDay, float size, float kept, float small, float large)
    {
        var lotus = Level.Prefab(8);
        // The first leaf's scale and ShrinkLevel on the prefab root set the size limits. On a
        // normal day, scale 1 gives a floor of 0.2 and scale 2 a ceiling of 0.25; on a shrink day,
        // scale 2 gives a floor of 0.05 and scale 1 a ceiling of 0.6.
        lotus.Find("荷叶1").localScale = Vector3.one * leaf;
        if (shrinkDay)
        {
            lotus.parent.gameObject.AddComponent<ShrinkLevel>();
            PlayerPrefs.SetString("tuowei", "彩虹");
        }
        Level.Play(8);
        Host.Frame();
        var p = LevelController.instance.PlayerTr;
        // Sets a size outside the limits and calls ClampScale once, so the check does not depend
        // on frame timing.
        p.localScale = Vector3.one * size;
        PlayerMove._instance.ClampScale();
        Assert.Equal(kept, p.localScale.x, 5);
        var bubbles = p.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>();
        var rainbow = p.Find("caihong").GetComponent<TrailRenderer>();
        // Shrink rows use the rainbow trail, whose widths follow the kept size; the other rows
        // check the bubble emitter's size range.
        Assert.Equal(small, shrinkDay ? rainbow.endWidth : bubbles.minSize, 5);
        Assert.Equal(large, shrinkDay ? rainbow.startWidth : bubbles.maxSize, 5);
    }

    [Fact]
    public void ScoreFillsTheStarsInThirdsAndPlaysAStarAtEachThird()
    {
        Level.Play(8);
        Host.Frame();
        var p = LevelController.instance.PlayerTr;
        var shown = new[] { "One", "Two", "Three" }.Select(n => p.Find("Player" + n + "Star").GetComponent<SpriteRenderer>()).ToArray();
        var fills = new[] { "Star1", "Star2", "Star3b" }.Select(n => Find<Image>("Canvas/UserFace/Score/" + n)).ToArray();
        // score added, stars judged, the three stars' fills
        var steps = new[,] { { 10, 0, .333f, 0, 0 }, { 22, 0, 1, 0, 0 }, { 1, 1, 1, 0, 0 }, { 17, 1, 1, .566f, 0 }, { 15, 1, 1, 1, 0 },
            { 1, 2, 1, 1, 0 }, { 17, 2, 1, 1, .566f }, { 16, 2, 1, 1, 1 }, { 1, 3, 1, 1, 1 } };
        // The rows fit stars earned at scores 33, 66 and 100 and a fill of (score − last star's
        // threshold) / 30, capped at 1. So 10 gives 0.333, 32 fills star 1, 33 earns it, and 50
        // gives (50 − 33) / 30 ≈ 0.566 on star 2.
        int stars = 0;
        for (int i = 0; i < steps.GetLength(0); i++)
        {
            LevelController.instance.AddPrecent(steps[i, 0]);
            Assert.Equal((int)steps[i, 1], Score.instance.JudgeStar());
            // Only the renderer of the star just earned is on, and only in the step that earns it.
            for (int s = 0; s < 3; s++) Assert.Equal(s == stars && steps[i, 1] > stars, shown[s].enabled);
            stars = (int)steps[i, 1];
            // 2.1 s lets the fills finish animating before they are read.
            Host.Run(2.1f);
            for (int s = 0; s < 3; s++) Assert.Equal(steps[i, s + 2], fills[s].fillAmount, 3);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ArrowsOrTiltPushTheDropletAndTheCameraFollowsWithinLimits(bool phone)
    {
        // With the background at unit scale, the camera is expected to stop at x 4.25 while the
        // droplet rolls on past it.
        Level.Prefab(8).parent.Find("Bg").localScale = Vector3.one;
        var lc = Start(8);
        var p = lc.PlayerTr;
        var cam = Camera.main.transform;
        var trail = p.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>();
        if (phone) Host.Platform = RuntimePlatform.Android;
        // The phone row pushes with tilt on Android and the other row with the Horizontal axis;
        // the unused input is held at 0.
        Host.acceleration = new Vector3(phone ? 1 : 0, 0, 0);
        Host.axes["Horizontal"] = phone ? 0 : 1;
        Host.Run(0.5f);
        Assert.True(trail.emit);
        Assert.InRange(p.position.x, 0.3f, 0.45f);
        Host.acceleration = Vector3.zero;
        Host.axes["Horizontal"] = 0;
        Host.Run(0.1f);
        Assert.False(trail.emit);
        // The camera lags behind the droplet but has left its start.
        Assert.InRange(cam.position.x, 0.05f, p.position.x);
        Host.Run(5);
        Assert.InRange(p.position.x, 4.5f, 7.5f);
        Assert.Equal(4.25f, cam.position.x, 3);
    }

    static void Dew(Transform leaf, string name, float x)
    {
        // Builds a dew drop on a leaf: a trigger circle collider at local z −1.1 and scale 0.8,
        // worth 10 points.
        var dew = Scenes.Make(name, leaf, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(global::Dew));
        dew.transform.localPosition = new Vector3(x, 0, -1.1f);
        dew.transform.localScale = Vector3.one * 0.8f;
        dew.GetComponent<CircleCollider2D>().isTrigger = true;
        dew.GetComponent<Dew>().Score = 10;
    }

    [Fact]
    public void DewOnTheDropletsLeafPaysTwiceAndIsBornAgainOnTimedDays()
    {
        var lotus = Level.Prefab(6);
        // 水滴 sits on the droplet's own leaf. 露 sits on 荷叶2, away from the droplet, and must keep
        // its 0.8 scale.
        Dew(lotus.Find("荷叶1"), "水滴", 0.6f);
        Dew(lotus.Find("荷叶2"), "露", -2.4f);
        lotus.Find("荷叶2").gameObject.AddComponent<RandomBornDew>();
        var lc = Start(6);
        var leaf2 = Get("2DGame/LevelPrefabs6/LotusLeaf/荷叶2");
        // Counts leaf 2's children whose names start with 水滴, the name the born drops carry.
        Func<int> born = () => Enumerable.Range(0, leaf2.childCount).Count(i => leaf2.GetChild(i).name.StartsWith("水滴"));
        int first = born();
        Assert.True(first > 0);
        var star = Find<Image>("Canvas/UserFace/Score/Star1");
        Host.axes["Horizontal"] = 1;
        // A short push right and back rolls the droplet over the drop at x 0.6 and stops it.
        Host.Run(0.4f);
        Host.axes["Horizontal"] = -1;
        Host.Run(0.4f);
        Host.axes["Horizontal"] = 0;
        Assert.False(On("2DGame/LevelPrefabs6/LotusLeaf/荷叶1/水滴"));
        Assert.Equal(0.8f, leaf2.Find("露").localScale.x);
        // Eating grows the droplet to about 0.345 and plays 吸收特效2. The star fill reaches 10 / 30 =
        // 0.333 only after 2 s.
        Assert.InRange(lc.PlayerTr.localScale.x, 0.34f, 0.35f);
        Assert.True(lc.PlayerTr.Find("AbsorbEffect").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("吸收特效2"));
        Assert.Equal(0, star.fillAmount);
        Host.Run(2);
        Assert.Equal(0.333f, star.fillAmount, 3);
        var text = Get("Canvas/UserFace/Star").GetChild(0);
        Assert.Equal("+10", text.GetComponent<Text>().text);
        Host.Run(1);
        Assert.Equal(80, text.localPosition.y);
        Host.Run(12);
        // After 12 more seconds, leaf 2 has exactly one more drop than at the start.
        Assert.Equal(first + 1, born());
    }

    [Fact]
    public void DewBornOnATimedDayStopsAtThreeAndIsBornAgainOnceEaten()
    {
        Level.Prefab(10).Find("荷叶1").gameObject.AddComponent<RandomBornDew>();
        var p = Start(10).PlayerTr;
        Func<Transform[]> born = () => Enumerable.Range(0, p.parent.childCount).Select(p.parent.GetChild).Where(t => t.name.StartsWith("水滴")).ToArray();
        // 65 s of day 10's 120 s lets the born drops reach their cap of three.
        Host.Run(65);
        var dew = born();
        Assert.Equal(3, dew.Length);
        // Onto a drop, which the droplet eats; the leaf's next 15 s Born brings the third back.
        p.localPosition = new Vector3(dew[0].localPosition.x, dew[0].localPosition.y, p.localPosition.z);
        // Unity's == makes a destroyed object compare equal to null, so !dew[0] turns true once
        // the drop is eaten.
        Assert.True(Host.RunUntil(() => !dew[0], 5));
        Assert.Equal(2, born().Length);
        Host.Run(10);
        Assert.Equal(3, born().Length);
    }

    [Fact]
    public void LandingOnATippingLeafSquashesBouncesUprightsAndSwapsDepths()
    {
        var leaf = Leaf2();
        // On landing on this 30° tilted leaf, the droplet is set upright and squashed to 0.225
        // (three quarters of 0.3). It is then restored and bounced on at (0.5, 0).
        leaf.localEulerAngles = new Vector3(0, 0, 30);
        leaf.gameObject.AddComponent<LeafUpDown>();
        var p = Start(8).PlayerTr;
        var body = p.GetComponent<Rigidbody2D>();
        Host.axes["Horizontal"] = 1;
        Assert.True(Host.RunUntil(() => p.parent.name == "荷叶2", 5));
        Host.axes["Horizontal"] = 0;
        Assert.Equal(0, p.eulerAngles.z, 3);
        float least = 1;
        Host.RunUntil(() => { least = Math.Min(least, p.localScale.x); return body.velocity.x > 0; }, 1);
        Assert.Equal(0.225f, least, 3);
        Assert.Equal(0.3f, p.localScale.x, 3);
        Assert.Equal(new Vector2(0.5f, 0), body.velocity);
        Host.Run(1.2f);
        // 1.2 s after the landing, 荷叶2 comes forward to z 0 and 荷叶Finish takes its old z of 0.5.
        Assert.Equal(0, Lotus("荷叶2").localPosition.z);
        Assert.Equal(0.5f, Lotus("荷叶Finish").localPosition.z);
    }

    [Theory]
    [InlineData(3.4f, "荷叶2", null)]
    [InlineData(3.7f, "LevelController", "露珠掉入水中")]
    public void LandingIsJudgedWithinThreeFixedStepsElseItFalls(float x, string parent, string reason)
    {
        Leaf2(x);
        var lc = Start(8);
        Host.axes["Horizontal"] = 1;
        // At x 3.4 the droplet ends up parented to 荷叶2. At 3.7 it falls under LevelController with
        // deadReason "露珠掉入水中".
        Assert.True(Host.RunUntil(() => lc.PlayerTr.parent.name != "荷叶1", 2));
        Assert.Equal(parent, lc.PlayerTr.parent.name);
        Assert.Equal(reason, lc.deadReason);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ASinkingLeafDrownsOnlyADropletStillOnIt(bool leave)
    {
        var leaf = Leaf2();
        leaf.gameObject.AddComponent<LeafSink>();
        // Adds 荷叶3 at (3, 3) so the droplet can hop up off the sinking leaf.
        Level.Leaf(leaf.parent, "荷叶3", new Vector3(3, 3, 1));
        var lc = Start(8);
        Hop("荷叶2");
        if (leave) Hop("荷叶3", "Vertical");
        Host.Run(7);
        // After 7 s the leaf has sunk to scale 0.6 either way; only a droplet still on it drowns
        // and brings up the result.
        Assert.Equal(0.6f, Lotus("荷叶2").localScale.x, 3);
        Assert.Equal(leave ? null : "露珠掉入水中", lc.deadReason);
        Assert.Equal(!leave, lc.isShowResult);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void APathLeafEndsTheDayWhenItCarriesTheDropletToItsEnd(bool ride)
    {
        var path = Leaf2().gameObject.AddComponent<LeafMovePath>();
        Vector3 from = new Vector3(3, 0, 0.5f), to = new Vector3(3, -4, 0.5f);
        // Runs from (3, 0) down to (3, −4) over 20 s, without rotation. By 10 s, a droplet riding
        // the leaf is below y −2 and the result panel is up.
        path.PathPoint = new[] { from, from, to, to };
        path.Duration = 20;
        path.isRotate = false;
        var lc = Start(8);
        if (ride) Hop("荷叶2");
        Host.Run(10);
        Assert.Equal(ride, lc.PlayerTr.position.y < -2);
        Assert.Equal(ride, On("Canvas/ResultPanel"));
    }
}

/*
 * Covers the skin panel opened from the menu and from a day, and the skin reward offered after a
 * three-flower finish. OpenInMenu stores the three-flower day count before loading the menu, so
 * the panel is built from it. Swipe presses and releases the mouse one frame apart at a fixed
 * height. Droplet reads the worn skin off the droplet's sprite name. Choices are checked through
 * PlayerPrefs keys and through the droplet once a day is played.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Skins (job 18) and skin rewards (job 19), and the rules they rest on.</summary>
public class SkinTests : Play
{
    const string P = "Canvas/SkinPanel/", Hint = "Canvas/RewardHint(Clone)";
    static string Text(string path) { return Find<Text>(path).text; }
    static Transform Drop { get { return LevelController.instance.PlayerTr; } }
    static string Droplet { get { return Drop.GetComponent<SpriteRenderer>().sprite.name; } }

    static SkinPanel OpenInMenu(int threeFlowerDays)
    {
        PlayerPrefs.SetInt("currentThreeStarCount", threeFlowerDays);
        Load("Menu");
        Host.Frame();
        Click("Canvas/Btn/SkinBtn");
        // Leaves time for the panel's opening, after which its alpha reads 1.
        Host.Run(0.4f);
        return Find<SkinPanel>("Canvas/SkinPanel");
    }

    /// <summary>
    /// A negative dx moves to the next skin: with the introduction closed, -300 takes the title
    /// from 3 to 4 and +300 back.
    /// </summary>
    static void Swipe(float dx)
    {
        Host.PressMouse(new Vector3(400, 300));
        Host.Frame();
        Host.ReleaseMouse(new Vector3(400 + dx, 300));
        Host.Frame();
    }

    /// <summary>
    /// Seven three-flower days open skins 1 to 3, so the panel starts on 3. The first swipe lands
    /// while the introduction is open and leaves it on 3. After closing the introduction, the next
    /// swipe reaches locked skin 4, which needs 9. Going back to skin 2 and using it saves
    /// currentSkin 2. The saved 彩虹 trail shows locked and cannot be picked, so 泡泡 is chosen.
    /// </summary>
    [Fact]
    public void SkinsBrowseLockUseAndKeepTheTrail()
    {
        PlayerPrefs.SetString("tuowei", "彩虹"); // a choice saved before: shown locked, the bubble offered
        OpenInMenu(7);
        Assert.Equal(1, Find<CanvasGroup>("Canvas/SkinPanel").alpha);
        Assert.Equal("7", Text(P + "Main/Down/Count"));
        Assert.True(On(P + "Introduction"));
        Swipe(-300);
        Assert.Equal("3", Text(P + "Main/Middle/TitleCount"));
        Find<CloseIntroduction>(P + "Introduction").OnPointerClick(null);
        Assert.False(On(P + "Introduction"));
        Swipe(-300);
        Assert.Equal("4", Text(P + "Main/Middle/TitleCount"));
        Assert.True(On(P + "Main/Middle/Lock"));
        Assert.Equal("9", Text(P + "Main/Middle/DescribetCount"));
        Swipe(300);
        Click(P + "Main/LeftBtn");
        Assert.Equal("skin2", Find<Image>(P + "Main/Middle/SkinImage").sprite.name);
        Click(P + "Main/Middle/StateButton");
        Assert.Equal(2, PlayerPrefs.GetInt("currentSkin"));
        Assert.True(On(P + "Tuowei/caihongLock"));
        Assert.False(On(P + "Tuowei/caihong"));
        Assert.False(Find<Button>(P + "Tuowei/caihongClose").enabled);
        Click(P + "Tuowei/paopaoClose");
        Assert.Equal("泡泡", PlayerPrefs.GetString("tuowei", ""));
        Click(P + "ReturnBtn");
        Host.Run(0.4f);
        Assert.False(On("Canvas/SkinPanel"));

        // Inside a day the panel opens without the introduction, again on skin 3. Using it changes
        // the droplet at once and saves currentUse, and closing the panel leaves the day unpaused.
        PlayerPrefs.SetInt("hintzhongli", 1);
        Level.Play(1);
        Host.Run(1);
        Assert.Equal("skin2", Droplet);
        Assert.True(Drop.Find("tuowei1").gameObject.activeSelf);
        Assert.False(Drop.Find("caihong").gameObject.activeSelf);
        Click("Canvas/SkinBtn");
        Host.Run(0.4f);
        Assert.False(On(P + "Introduction"));
        Click(P + "Main/Middle/StateButton");
        Assert.Equal("skin3", Droplet);
        Assert.Equal(3, PlayerPrefs.GetInt("currentUse"));
        Click(P + "ReturnBtn");
        Host.Run(0.4f);
        Assert.False(On("Canvas/SkinPanel"));
        Assert.False(LevelController.instance.isPause);
    }

    /// <summary>Skins 2 to 6 unlock at 3, 6, 9, 12, 15 three-flower days; browsing holds within 1 to 6, one marker moving a step;
    /// the use button shows only on unlocked skins not in use (2 here), the lock only on locked ones.</summary>
    [Theory]
    [InlineData(2, 1)]
    [InlineData(3, 2)]
    [InlineData(7, 3)]
    [InlineData(15, 6)]
    public void ThreeFlowerDaysUnlockSkinsAndBrowsingHoldsWithinSix(int days, int unlocked)
    {
        // Marks skin 2 as in use, so its use button stays hidden.
        PlayerPrefs.SetInt("currentUse", 2);
        var panel = OpenInMenu(days);
        var markers = panel.allLeft.Concat(panel.allRight).Select(m => m.GetComponent<CircleOrNo>()).ToArray();
        int shown = unlocked;
        // Six right clicks, then seven left, with the expected skin clamped to 1..6. For 7 days (3
        // unlocked) the checked titles run 3,4,5,6,6,6,6 and then 5,4,3,2,1,1. Among the first six
        // markers, as many are open as the skin shown; the rest are open among the later six.
        for (int i = 0; i <= 12; i++)
        {
            Assert.Equal(shown + "", Text(P + "Main/Middle/TitleCount"));
            Assert.Equal(shown, markers.Take(6).Count(m => m.isOpen));
            Assert.Equal(6 - shown, markers.Skip(6).Count(m => m.isOpen));
            Assert.Equal(unlocked, markers.Count(m => m.reward.activeSelf));
            Assert.Equal(shown > unlocked, On(P + "Main/Middle/Lock"));
            Assert.Equal(shown <= unlocked && shown != 2, On(P + "Main/Middle/StateButton"));
            Click(P + (i < 6 ? "Main/RightBtn" : "Main/LeftBtn"));
            shown = Math.Clamp(shown + (i < 6 ? 1 : -1), 1, 6);
        }
    }

    /// <summary>A three-flower finish that reaches the step still to be announced offers its skin; the next day blinks the skin button.</summary>
    [Theory]
    [InlineData(2, 3, 2)]
    [InlineData(14, 15, 6)]
    [InlineData(3, 6, 0)]
    public void AThreeFlowerFinishAtAStepOffersItsSkin(int days, int announced, int skin)
    {
        // Rows: 2 days plus this finish make 3, which reaches the announced step 3 and offers skin
        // 2. 14 to 15 offers skin 6. 3 to 4 falls short of 6 and offers nothing.
        PlayerPrefs.SetInt("currentThreeStarCount", days);
        PlayerPrefs.SetInt("HintReward", announced);
        PlayerPrefs.SetInt("hintzhongli", 1);
        Level.Play(1);
        Host.Run(1);
        LevelController.instance.AddPrecent(100);
        // Jumps the droplet 6 to the right instead of rolling it to the finish.
        Drop.position += new Vector3(6, 0, 0);
        Assert.True(Host.RunUntil(() => On("Canvas/ResultPanel"), 6));
        Host.Frame();
        Assert.Equal(skin > 0, On(Hint));
        if (skin > 0)
        {
            Assert.Equal("skin" + skin, Find<Image>(Hint + "/Image").sprite.name);
            Click(Hint + "/Main/Use");
            Assert.False(On(Hint));
            Assert.Equal("skin" + skin, Droplet);
            Assert.Equal(skin, PlayerPrefs.GetInt("currentSkin"));
            Assert.Equal(skin, PlayerPrefs.GetInt("currentUse"));
        }
        // On the next play the skin button dips below alpha 0.5 within 1 only after an offer; 7
        // later it is back to 1, with the badge still shown after an offer.
        Level.Play(1);
        var button = Find<CanvasGroup>("Canvas/SkinBtn");
        Assert.Equal(skin > 0, Host.RunUntil(() => button.alpha < 0.5f, 1));
        Host.Run(7);
        Assert.Equal(1, button.alpha);
        Assert.Equal(skin > 0, On("Canvas/SkinBtn/Message"));
    }

    /// <summary>
    /// Badge per play: 3 days gives "1", replaying at 3 adds nothing, 5 keeps "1" and 6 makes it
    /// "2". Opening and closing the panel clears the badge, and it stays cleared on the next play.
    /// </summary>
    [Fact]
    public void EachStepIsAnnouncedOnceAndTheBadgeStaysUntilThePanelCloses()
    {
        PlayerPrefs.SetInt("hintzhongli", 1);
        foreach (var (days, badge) in new[] { (3, "1"), (3, "1"), (5, "1"), (6, "2") })
        {
            PlayerPrefs.SetInt("currentThreeStarCount", days);
            Level.Play(1);
            Host.Frame();
            Assert.Equal(badge, Text("Canvas/SkinBtn/Message/Count"));
        }
        Click("Canvas/SkinBtn");
        Host.Run(0.4f);
        Click(P + "ReturnBtn");
        Assert.False(On("Canvas/SkinBtn/Message"));
        Level.Play(1);
        Host.Frame();
        Assert.False(On("Canvas/SkinBtn/Message"));
    }
}

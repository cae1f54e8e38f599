/*
 * Checks the level-select scene "AllLevel" end to end. Each test saves progress or purchase state
 * in PlayerPrefs, reaches the scene through Open, reads the cards, drives swipes and clicks, and
 * checks which scene follows. Card, On and Page find objects by fixed hierarchy paths, so a
 * renamed object makes them throw rather than fail an assertion. Purchases are judged from
 * Host.Platform, Host.StorePays and the request and success lists on TDGAVirtualCurrency.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : Play
{
    static Transform Card(int n) { return GameObject.Find("Canvas/ScrollView/Content/Level" + n).transform; }
    /// <summary>
    /// Hides Play.On, which sees only active objects. Transform.Find under the Canvas also reaches
    /// inactive children, so this can read the activeSelf of a hidden panel, but it throws if the
    /// path does not exist.
    /// </summary>
    static new bool On(string path) { return GameObject.Find("Canvas").transform.Find(path).gameObject.activeSelf; }
    static int Page { get { return Find<AllLevelSwipe>("Canvas/ScrollView").currentIdex; } }

    static void Open(int level)
    {
        PlayerPrefs.SetInt("Level", level);
        Load("Menu");
        Host.Run(0.5f);
        Load("AllLevel");
        Host.Frame();
    }

    static void Swipe(float dx)
    {
        // Presses at screen point (500, 300) and releases dx pixels away, one frame apart. A
        // negative dx drags left, which moves to the next page (page 2 to page 3 below).
        Host.PressMouse(new Vector3(500, 300));
        Host.Frame();
        Host.ReleaseMouse(new Vector3(500 + dx, 300));
        Host.Frame();
    }

    static string Opened(string card)
    {
        // Waits at most 2 s for the active scene to change; if it never changes, the result is
        // still "AllLevel", which the locked-day tests rely on.
        Click("Canvas/ScrollView/Content/" + card);
        Host.RunUntil(() => Scene != "AllLevel", 2);
        return Scene;
    }

    [Fact]
    public void LevelSelectNamesLocksLightsTurnsAndOpensDays()
    {
        Open(9);
        Assert.Equal("第9天：多云", Card(9).Find("LevelName").GetComponent<Text>().text);
        Assert.Equal("第10天：雨天", Card(10).Find("LevelName").GetComponent<Text>().text);
        Assert.True(Card(10).Find("Lock").gameObject.activeSelf);
        Assert.Equal(0.6f, Card(10).GetComponent<CanvasGroup>().alpha);
        Assert.True(Card(9).Find("BgLight").gameObject.activeSelf);
        // The saved days 4, 9 and 25 here and in the theory below are expected on pages 0, 2 and
        // 6.
        Assert.Equal(2, Page);
        Assert.False(On("UnLockLevel"));
        Swipe(-500);
        Host.Run(1);
        Assert.Equal(3, Page);
        // Page 3 of pages 0 to 6 maps to 3 / 6 = 0.5 of the scroll width, checked to two decimals.
        Assert.Equal(0.5f, Find<ScrollRect>("Canvas/ScrollView").horizontalNormalizedPosition, 2);
        Click("Canvas/ScrollView/Content/Level7");
        Assert.True(On("UnLockLevel"));
        Find<BgFalse>("Canvas/UnLockLevel").OnPointerClick(null);
        Assert.False(On("UnLockLevel"));
        Click("Canvas/ReturnBtn");
        Host.Frame();
        Assert.Equal("Menu", Scene);
        Host.Frame();
        Load("AllLevel");
        Host.Frame();
        // Every day plays in the scene "Level1"; the chosen day travels in
        // GameController.instance.playingLevel.
        Assert.Equal("Level1", Opened("Level5"));
        Assert.Equal(5, GameController.instance.playingLevel);
    }

    [Fact]
    public void OpenCardsBloomTheirSavedFlowersAfterTwoSecondsAndLaterCardsAreLocked()
    {
        // Saves 1, 2 and 3 stars for days 1 to 3 and 3 stars for day 4, which stays locked because
        // the saved level is 3.
        for (int n = 1; n <= 4; n++) PlayerPrefs.SetInt("LevelStar" + n, n == 4 ? 3 : n);
        Open(3);
        // The time counts from AllLevel's load, so 1.9 s falls just before the 2 s bloom delay and
        // 2.4 s falls after it.
        Host.Run(1.9f);
        Assert.DoesNotContain(Enumerable.Range(1, 3), b => Card(3).Find("LevelBg/Bud" + b + "/Animation").GetComponent<UGUISpriteAnimation>().enabled);
        Host.Run(0.5f);
        for (int n = 1; n <= 4; n++)
        {
            var blooms = Enumerable.Range(1, 3).Select(b => Card(n).Find("LevelBg/Bud" + b)).Where(b => b.Find("Animation").gameObject.activeSelf).ToList();
            Assert.Equal(n == 4 ? 0 : n, blooms.Count);
            Assert.All(blooms, b => Assert.False(b.Find("Bud").gameObject.activeSelf));
            Assert.All(blooms, b => Assert.Equal("bloom4", b.Find("Animation").GetComponent<Image>().sprite.name));
            Assert.Equal(n == 4, Card(n).Find("Lock").gameObject.activeSelf);
            Assert.Equal(n != 4, Card(n).GetComponent<Button>().interactable);
        }
    }

    [Theory]
    [InlineData(4, 0, 500, false)]
    [InlineData(25, 6, -500, false)]
    [InlineData(25, 6, -500, true)]
    public void ThePlayedDaysPageIsShownAndSwipesStopAtTheEnds(int level, int page, float dx, bool swipeStartsLast)
    {
        // Unity keeps no Start order between scripts: here AllLevel may start before AllLevelSwipe.
        if (swipeStartsLast) SceneManager.sceneLoaded += (s, m) => { if (s.name == "AllLevel") Find<AllLevelSwipe>("Canvas/ScrollView").enabled = false; };
        // For the swipeStartsLast row this handler disables AllLevelSwipe as the scene loads, so
        // its Start runs only once it is enabled again after AllLevel's own Start. On the other
        // rows the component is already enabled and the next line changes nothing.
        Open(level);
        Find<AllLevelSwipe>("Canvas/ScrollView").enabled = true;
        Host.Frame();
        Assert.True(Card(level).Find("BgLight").gameObject.activeSelf);
        Assert.Equal(page, Page);
        Swipe(dx);
        Host.Run(1);
        Assert.Equal(page, Page);
        // page / 6 gives 0 for the first page and 1 for the last; a swipe past either end must
        // leave it there.
        Assert.Equal(page / 6f, Find<ScrollRect>("Canvas/ScrollView").horizontalNormalizedPosition, 3);
    }

    [Fact]
    public void DayOneGoesThroughTheStoryOnlyTheFirstTime()
    {
        Open(1);
        Assert.Equal("StoryIntroduction", Opened("Level1"));
        Load("AllLevel");
        Host.Frame();
        Assert.Equal("Level1", Opened("Level1"));
    }

    [Theory]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(25)]
    public void DaysFromSevenNeedTheFullVersion(int day)
    {
        Open(25);
        Click("Canvas/ScrollView/Content/Level" + day);
        Assert.Equal(day >= 7, On("UnLockLevel"));
        Host.RunUntil(() => Scene != "AllLevel", 2);
        Assert.Equal(day >= 7 ? "AllLevel" : "Level1", Scene);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void AnUnpaidPurchaseLiftsTheBlockAndKeepsDaySevenLocked(RuntimePlatform platform)
    {
        Host.Platform = platform;
        PlayerPrefs.SetInt("LevelUnLock", 2);
        Open(25);
        Assert.True(On("UnLockLevel"));
        Click("Canvas/UnLockLevel/BuyBtn");
        // BlockImage covers the screen while the single charge request is pending. Without
        // Host.StorePays it lifts after half a second with no success, and LevelUnLock stays at 2.
        Assert.True(On("BlockImage"));
        Assert.Single(TDGAVirtualCurrency.chargeRequests);
        Host.Run(0.5f);
        Assert.False(On("BlockImage"));
        Assert.Equal(2, PP.LevelUnLock);
        Assert.Empty(TDGAVirtualCurrency.chargeSuccesses);
        Assert.Equal("AllLevel", Opened("Level7"));
    }

    [Fact]
    public void APaidStoreUnlocksTheFullVersionAndTheRainbow()
    {
        Host.Platform = RuntimePlatform.IPhonePlayer;
        Host.StorePays();
        Level.Prefab(7);
        Open(25);
        Click("Canvas/ScrollView/Content/Level7");
        Click("Canvas/UnLockLevel/BuyBtn");
        Host.Frame();
        Assert.Equal(3, PP.LevelUnLock);
        Assert.False(On("UnLockLevel"));
        Assert.False(On("BlockImage"));
        Assert.Single(TDGAVirtualCurrency.chargeSuccesses);
        Assert.Equal("Level1", Opened("Level7"));
        Load("Menu");
        Host.Frame();
        Click("Canvas/Btn/SkinBtn");
        Assert.True(Find<Button>("Canvas/SkinPanel/Tuowei/caihongClose").enabled);
        Click("Canvas/SkinPanel/Tuowei/caihongClose");
        Assert.Equal("彩虹", PlayerPrefs.GetString("tuowei"));
    }
}

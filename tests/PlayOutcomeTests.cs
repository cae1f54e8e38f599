/*
 * Drives finished, failed and paused days through the simulated Host, then checks the saved
 * progress, the result panel and the on-screen timers that follow. Start marks a day's hints (and
 * the next day's) as seen, plays the day and waits until the droplet may move. Steer holds an
 * input axis for a time. Finish adds score, rolls right until the result is shown and waits for
 * the panel. Steer and Finish read the current LevelController, so they only work after Start or
 * Level.Play. PlayerPrefs set before Start fix the newest day, saved flowers and three-flower days
 * that the results are compared with.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 14 to 17: the air bubble, finishing a day, failing a day and pause.</summary>
public class PlayOutcomeTests : Play
{
    /// <summary>
    /// Reads the singleton on every use, so after a scene reload it names the new controller; code
    /// that needs the old one must keep its own reference.
    /// </summary>
    static LevelController LC { get { return LevelController.instance; } }
    /// <summary>
    /// Found by path each time, so reading it before the panel exists fails on the null lookup.
    /// </summary>
    static Transform Panel { get { return GameObject.Find("Canvas/ResultPanel").transform; } }
    static string Text(string path) { return Find<Text>(path).text; }

    /// <summary>Plays the day with its hints already seen (and the next day's), up to when the droplet may move.</summary>
    static void Start(int day, int newest = 1)
    {
        PlayerPrefs.SetInt("Level", newest);
        PlayerPrefs.SetString("hintzhongli", "");
        // The next day's keys are cleared too, because pressing Next goes straight into that day.
        foreach (int d in new[] { day, day + 1 }) { PlayerPrefs.SetString("guanqashuoming" + d, ""); PlayerPrefs.SetInt("LevelHint" + d, 1); }
        Level.Play(day);
        // Waits for CanMove, giving up after 10 of Host time.
        Host.RunUntil(() => LC.CanMove, 10);
    }

    /// <summary>Steers along an axis for the time, then lets go.</summary>
    static void Steer(string axis, float seconds)
    {
        Host.axes[axis] = 1;
        Host.Run(seconds);
        Host.axes[axis] = 0;
    }

    /// <summary>Scores that share of the day's target, rolls to the finish and waits for the result panel.</summary>
    static Transform Finish(float score)
    {
        LC.AddPrecent(score);
        Host.axes["Horizontal"] = 1;
        // The rolling stops as soon as the result flag is set, but the panel arrives some seconds
        // later, as the finish case below shows; hence the extra 5.
        Host.RunUntil(() => LC.isShowResult, 5);
        Host.axes["Horizontal"] = 0;
        Host.Run(5);
        return Panel;
    }

    /// <summary>
    /// Cooldown is 30 on day 1 and 15 on day 10. The skill swaps the droplet for the bubble and
    /// points the camera at it. Half a second of steering right plus 2.4 of drifting carries it
    /// past x 1.5; it is still a bubble at 2.9, and by 3.1 the droplet is back and alive on 荷叶2.
    /// The counter then starts at the cooldown and reads "1" one second before the end. 1.1 after
    /// that it is blank and the button is usable again.
    /// </summary>
    [Theory]
    [InlineData(1, 30)]
    [InlineData(10, 15)]
    public void TheSkillFliesABubbleThatLandsOnTheLeafBelowThenCoolsDown(int day, int cold)
    {
        Start(day);
        var bubble = LC.PlayerBubbleTr;
        var skill = Find<Button>("Canvas/Skill");
        Click("Canvas/Skill");
        Assert.True(bubble.gameObject.activeSelf);
        Assert.False(LC.PlayerGo.activeSelf);
        Assert.Equal(bubble, Camera.main.GetComponent<CameraFollow2>().FollowTarget);
        Steer("Horizontal", 0.5f);
        Host.Run(2.4f);
        Assert.True(bubble.position.x > 1.5f && Camera.main.transform.position.x > 1);
        Assert.False(LC.PlayerGo.activeSelf);
        Host.Run(0.2f);
        Assert.True(LC.PlayerGo.activeSelf && LC.isLive);
        Assert.Equal("荷叶2", LC.PlayerTr.parent.name);
        Assert.Equal(cold.ToString(), Text("Canvas/Skill/Text"));
        Assert.False(skill.interactable);
        Host.Run(cold - 1);
        Assert.Equal("1", Text("Canvas/Skill/Text"));
        Host.Run(1.1f);
        Assert.True(skill.interactable && skill.enabled);
        Assert.Equal("", Text("Canvas/Skill/Text"));
    }

    /// <summary>
    /// Each row brings the droplet into one state before calling ChangeForm directly. Locked plays
    /// the day without waiting for CanMove, dead holds Vertical until isLive drops, and bubble has
    /// already used the skill and drifted. The call must change nothing: the bubble stays shown
    /// only in the bubble case and does not move.
    /// </summary>
    [Theory]
    [InlineData("locked")]
    [InlineData("dead")]
    [InlineData("bubble")]
    public void TheBubbleIsRefusedWhileLockedDeadOrAlreadyABubble(string state)
    {
        if (state == "locked") Level.Play(1);
        else Start(1);
        if (state == "dead") { Host.axes["Vertical"] = 1; Host.RunUntil(() => !LC.isLive, 3); }
        if (state == "bubble") { Click("Canvas/Skill"); Steer("Horizontal", 0.5f); }
        var at = LC.PlayerBubbleTr.position;
        LC.ChangeForm();
        Assert.Equal(state == "bubble", LC.PlayerBubbleTr.gameObject.activeSelf);
        Assert.Equal(at, LC.PlayerBubbleTr.position);
    }

    /// <summary>
    /// Three ways to lose day 3. Way 0 flies the bubble downward, way 1 adds ShrinkLevel to the
    /// day's root, and way 2 turns on a trigger ladybug placed at (0.8, 0.8) on 荷叶1. Each must show
    /// its own reason, hide the success half, keep the newest day at 3, write no LevelStar3 and
    /// ignore Escape.
    /// </summary>
    [Theory]
    [InlineData(0, "露珠掉入水中")]
    [InlineData(1, "露珠被太阳晒干")]
    [InlineData(2, "被瓢虫破坏")]
    public void ADeathShowsItsReasonSavesNothingAndAllowsNoPause(int way, string reason)
    {
        var leaves = Level.Prefab(3);
        if (way == 1) leaves.parent.gameObject.AddComponent<ShrinkLevel>();
        var bug = Level.At(leaves, "荷叶1/瓢虫", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Warm));
        bug.GetComponent<CircleCollider2D>().isTrigger = true;
        bug.transform.localPosition = new Vector3(0.8f, 0.8f, 0);
        bug.SetActive(way == 2);
        // Newest day 3, so a wrong unlock would show up as 4.
        Start(3, 3);
        LC.AddPrecent(70);
        Host.Run(2.5f); // the flower spin ends first: its end looks for the droplet's sprite, which the bubble hides
        if (way == 0) { Click("Canvas/Skill"); Steer("Vertical", 0.5f); }
        bug = GameObject.Find("瓢虫");
        // The ladybug must have left its starting spot by now.
        if (bug) Assert.NotEqual(new Vector3(0.8f, 0.8f, 0), bug.transform.position);
        // Chases the ladybug: each axis gets twice the offset minus the current velocity, clamped
        // to ±1, so the droplet brakes as it closes in. With the bug 1 to the right and velocity
        // 0.5, the input is 1.5, clamped to 1. The loop stops once the droplet is frozen or after
        // 30 of game time.
        while (way == 2 && LC.CanMove && Time.time < 30)
        {
            Vector2 to = bug.transform.position - LC.PlayerTr.position, v = LC.PlayerTr.GetComponent<Rigidbody2D>().velocity;
            Host.axes["Horizontal"] = Mathf.Clamp(2 * to.x - v.x, -1, 1);
            Host.axes["Vertical"] = Mathf.Clamp(2 * to.y - v.y, -1, 1);
            Host.Frame();
        }
        Host.RunUntil(() => GameObject.Find("Canvas/ResultPanel"), 30);
        Host.Run(1);
        Assert.Equal(reason, Text("Canvas/ResultPanel/Bg/Fail/Reason"));
        Assert.False(Panel.Find("Bg/Succeed").gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.False(PlayerPrefs.HasKey("LevelStar3"));
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(GameObject.Find("Canvas/PausePanel/Main"));
    }

    /// <summary>
    /// Needs day 2's prefab so Next can open it. Finishing day 1 at 70 saves two flowers, unlocks
    /// day 2 and shrinks the droplet to 0.2. The panel is absent 1 after the result flag and
    /// centred 3.5 later, naming day 1 done and day 2 locked. Three more seconds show buds 1 and 2
    /// animated and bud 3 not; Next then plays day 2.
    /// </summary>
    [Fact]
    public void AFinishShrinksTheDropletSavesBloomsAndNextOpensTheNextDay()
    {
        Level.Prefab(2);
        Start(1);
        LC.AddPrecent(70);
        Host.axes["Horizontal"] = 1;
        Host.RunUntil(() => LC.isShowResult, 5);
        Host.Run(1);
        Assert.Equal(0.2f, LC.PlayerTr.lossyScale.x, 2);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar1"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.True(GameObject.Find("Bloom(Clone)").GetComponent<Animator>().GetBool("Bloom2"));
        Assert.Null(GameObject.Find("Canvas/ResultPanel"));
        Host.Run(3.5f);
        Assert.Equal(Vector3.zero, Panel.localPosition);
        Assert.Equal("完成", Text("Canvas/ResultPanel/Bg/Succeed/Level1/LevelName"));
        Assert.Equal("第2天：雨天", Text("Canvas/ResultPanel/Bg/Succeed/Level2/LevelName"));
        Assert.True(Panel.Find("Bg/Succeed/Level2/Lock").gameObject.activeSelf);
        Host.Run(3);
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(b => Panel.Find("Bg/Succeed/Level1/LevelBg/Bud" + b + "/Animation").gameObject.activeSelf));
        Click("Canvas/ResultPanel/Bg/Succeed/Level1/NextLevelBtn");
        Host.Run(2.1f);
        Assert.Equal(2, LC.playingLevel);
    }

    /// <summary>
    /// Reading the rows: 40 earns one flower, 70 two, 100 three. Saved flowers only rise (3 stays 3
    /// after 70). The three-flower count grows only on a new three (2 to 3 raises it, 3 to 3 does
    /// not). Playing the newest day unlocks the next only with at least two flowers (the row at 40
    /// stays at 3). A newer day already open (5) is left as is.
    /// </summary>
    [Theory] // day 3's saved flowers, the newest day, three-flower days, score; then the same after
    [InlineData(3, 3, 1, 70, 3, 1, 4)]
    [InlineData(2, 3, 1, 100, 3, 2, 4)]
    [InlineData(3, 3, 1, 100, 3, 1, 4)]
    [InlineData(0, 5, 0, 100, 3, 1, 5)]
    [InlineData(0, 3, 0, 40, 1, 0, 3)]
    public void FlowersAreSavedOnlyWhenBetterAndTheNewestDayUnlocksTheNext(int saved, int newest, int threes, float score, int keeps, int threesAfter, int newestAfter)
    {
        PlayerPrefs.SetInt("LevelStar3", saved);
        PlayerPrefs.SetInt("currentThreeStarCount", threes);
        Start(3, newest);
        Finish(score);
        Assert.Equal(keeps, PlayerPrefs.GetInt("LevelStar3"));
        Assert.Equal(threesAfter, PlayerPrefs.GetInt("currentThreeStarCount"));
        Assert.Equal(newestAfter, PlayerPrefs.GetInt("Level"));
    }

    /// <summary>
    /// LevelStar4 holds day 4's saved flowers: 0 must show its lock and no flowers, otherwise that
    /// many flowers. The Next button carries the replay caption at 40 and 0 and is blank at 70.
    /// </summary>
    [Theory]
    [InlineData(70, 0, "")]
    [InlineData(40, 2, "重玩本关")]
    [InlineData(0, 3, "重玩本关")]
    public void TheResultShowsTheNextDaysFlowersOrLockAndReplayBelowTwoFlowers(float score, int next, string button)
    {
        PlayerPrefs.SetInt("LevelStar4", next);
        Start(3, 3);
        var panel = Finish(score);
        Assert.Equal(next == 0, panel.Find("Bg/Succeed/Level2/Lock").gameObject.activeSelf);
        Assert.Equal(next, new[] { 1, 2, 3 }.Count(b => panel.Find("Bg/Succeed/Level2/LevelBg/Bud" + b + "/Flower").gameObject.activeSelf));
        Assert.Equal(button, Text("Canvas/ResultPanel/Bg/Succeed/Level1/NextLevelBtn/Text"));
    }

    /// <summary>
    /// A score of -1 fails the day by holding Vertical for 1 instead of finishing. Next after day 6
    /// opens AllLevel with day 7 selected and sets PP.LevelUnLock to 2. Next below two flowers, and
    /// Again, reload Level1 on the same day with a new controller; Select leaves for AllLevel.
    /// </summary>
    [Theory]
    [InlineData(6, 70, "Succeed/Level1/NextLevelBtn", "AllLevel", 7)]
    [InlineData(3, 40, "Succeed/Level1/NextLevelBtn", "Level1", 3)]
    [InlineData(3, -1, "Fail/AgainLevelBtn", "Level1", 3)]
    [InlineData(3, -1, "Fail/SelectLevelBtn", "AllLevel", 3)]
    public void TheResultButtonsReplayOrLeaveAndNextPastDaySixNeedsTheFullVersion(int day, float score, string button, string scene, int then)
    {
        Start(day, day);
        if (score < 0) Steer("Vertical", 1);
        else Finish(score);
        Host.RunUntil(() => GameObject.Find("Canvas/ResultPanel"), 5);
        Host.Run(1);
        // Kept so the reloaded scene's controller can be told apart from the one that was played.
        var played = LC;
        Click("Canvas/ResultPanel/Bg/" + button);
        Host.Run(2.5f);
        Assert.Equal(scene, Scene);
        Assert.Equal(then, GameController.instance.playingLevel);
        if (scene == "Level1") Assert.NotSame(played, LC);
        Assert.Equal(day == 6 ? 2 : 0, PP.LevelUnLock);
    }

    /// <summary>
    /// On day 2 the clock reads "30s" with about half its fill at 30.5. It has no sprite and no
    /// alarm at 49.7, and by 59.7 it shows the "ten" sprite after nine alarm sounds. At 60.2 it
    /// reads "0s", the rain object appears and the rain death reason is set.
    /// </summary>
    [Fact]
    public void TheClockFillsDownAlarmsInItsLastTenSecondsAndBringsTheRainAtZero()
    {
        Start(2);
        var filled = Find<Image>("Canvas/LeftTime/Main/Filled");
        var sounds = Host.Played(Find<AudioSource>("GameController"));
        Host.Run(30.5f);
        Assert.Equal("30s", Text("Canvas/LeftTime/Main/Text"));
        Assert.InRange(filled.fillAmount, 0.49f, 0.5f);
        Host.Run(19.2f);
        Assert.Null(filled.sprite);
        Assert.DoesNotContain("警报", sounds);
        Host.Run(10);
        Assert.Equal("ten", filled.sprite.name);
        Assert.Equal(9, sounds.Count(s => s == "警报"));
        Assert.False(GameObject.Find("2DGame/Rain"));
        Host.Run(0.5f);
        Assert.Equal("0s", Text("Canvas/LeftTime/Main/Text"));
        Assert.True(GameObject.Find("2DGame/Rain"));
        Assert.Equal("大雨来了，被冲到了荷塘里", LC.deadReason);
    }

    [Fact]
    public void ASunnyShrinkDayDriesTheDropletByATenthOfItsSizeEveryTenSeconds()
    {
        // ShrinkLevel on day 3's root takes the droplet from 0.3 to 0.2 within 10.5.
        Level.Prefab(3).parent.gameObject.AddComponent<ShrinkLevel>();
        Start(3);
        Assert.Equal(0.3f, LC.PlayerTr.lossyScale.x, 3);
        Host.Run(10.5f);
        Assert.Equal(0.2f, LC.PlayerTr.lossyScale.x, 3);
    }

    [Fact]
    public void PauseStopsTheDropletMusicAndClockUntilResumeAndHomeOpensTheLevelSelect()
    {
        Start(2);
        var music = Find<AudioSource>("Canvas");
        var clock = LeftTimeController.instance;
        music.Play(); // the scene's music, which plays on awake
        Host.axes["Horizontal"] = 1;
        // Gives the droplet speed first, so an unchanged position while paused shows the pause
        // holding it.
        Host.Run(0.3f);
        Click("Canvas/PauseBtn");
        Assert.True(GameObject.Find("Canvas/PausePanel/Main"));
        var at = LC.PlayerTr.position;
        float left = clock.leftTime;
        // One paused second must leave position and clock as they were and the music silent.
        Host.Run(1);
        Assert.Equal(at, LC.PlayerTr.position);
        Assert.Equal(left, clock.leftTime);
        Assert.False(music.isPlaying);
        // Resuming restarts all three: over the next second the droplet moves more than 0.5 right
        // and the clock drops by more than 0.9.
        Find<PausePanel>("Canvas/PausePanel").HidePause();
        Host.Run(1);
        Assert.True(LC.PlayerTr.position.x > at.x + 0.5f && clock.leftTime < left - 0.9f && music.isPlaying);
        Assert.False(GameObject.Find("Canvas/PausePanel/Main"));
        Find<PausePanel>("Canvas/PausePanel").OnHomeBtnClick();
        Host.Run(1.5f);
        Assert.Equal("AllLevel", Scene);
    }
}

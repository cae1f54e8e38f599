/*
 * Checks the story side of play: the intro cut-scene before day 1, the typed day texts, the
 * tap-driven talk box and the guide points. The constructor hooks scene loading so every load of
 * StoryIntroduction gets the objects Build creates, and it clears hintzhongli. Point adds a
 * trigger guide point under a day prefab's Guide. Tap clicks at (0,0) and advances one frame.
 * Said, Last, TalkText and Typing read the captions, the talk text and the current typing sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class StoryTests : Play
{
    public StoryTests()
    {
        // The handler runs on every scene load but acts only on StoryIntroduction.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "StoryIntroduction") Build(); };
        PlayerPrefs.SetString("hintzhongli", "");
    }

    /// <summary>The StoryIntroduction scene: the pond BJ (droplet, drops, finish leaf, bubble), captions, ring, camera.</summary>
    static void Build()
    {
        // Builds the scene by hand. It places the droplet hidden at (-4,-1,-1) with its ring not
        // rotating, and three hidden trigger drops at x -2.5, -1 and 0.5. It adds water on the
        // finish leaf, the player bubble, the skill fill, a transparent title, the Story's black
        // image and the camera. Wake runs only after all of them exist.
        var bj = Root("BJ").transform;
        var water = Make("Water", bj).transform;
        var player = Make("玩家", water, typeof(SpriteRenderer), typeof(CircleCollider2D));
        player.tag = "Player";
        player.transform.localPosition = new Vector3(-4, -1, -1);
        player.transform.localScale = Vector3.one * 0.3f;
        Make("起点动态", player.transform, typeof(SpriteRenderer), typeof(AutoRotate)).GetComponent<AutoRotate>().enabled = false;
        player.SetActive(false);
        foreach (var (name, x) in new[] { ("水滴3", -2.5f), ("水滴4", -1f), ("水滴3 (1)", 0.5f) })
        {
            var drop = Make(name, water, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(IndructWater));
            drop.GetComponent<CircleCollider2D>().isTrigger = true;
            drop.transform.localPosition = new Vector3(x, -1, -1);
            drop.transform.localScale = Vector3.one * 0.4f;
            drop.SetActive(false);
        }
        Make("水", Level.At(bj, "Bg/荷叶Finish").transform, typeof(SpriteRenderer));
        Make("玩家气泡", bj, typeof(SpriteRenderer)).tag = "PlayerBubble";
        Make("Filled", Root("SkillCanvas", typeof(StoryBubble)).transform, typeof(Image));
        var canvas = Root("Canvas").transform;
        Make("Title", canvas, typeof(Text)).GetComponent<Text>().color = new Color(1, 1, 1, 0);
        Make("Story", canvas, typeof(Story)).GetComponent<Story>().Black = Make("Black", canvas, typeof(Image));
        var camera = Root("Main Camera", typeof(Camera), typeof(StoryCamera));
        camera.tag = "MainCamera";
        Wake();
    }

    static Transform Said { get { return GameObject.Find("Canvas/LevelStory").transform; } }
    /// <summary>
    /// The newest caption is the last child of LevelStory.
    /// </summary>
    static string Last { get { return Said.GetChild(Said.childCount - 1).GetComponent<Text>().text; } }
    static Text TalkText { get { return GameObject.Find("Canvas/Talk").transform.Find("Main/Text").GetComponent<Text>(); } }
    static bool Talking { get { return TalkText.gameObject.activeInHierarchy; } }
    /// <summary>
    /// The clip is cleared once typing ends, so null means the text is complete.
    /// </summary>
    static AudioClip Typing { get { return GameController.instance.GetComponent<AudioSource>().clip; } }

    /// <summary>
    /// A negative text id makes the point carry no talk; on decides whether it starts active.
    /// </summary>
    static GameObject Point(Transform lotus, float x, int text, bool on = true)
    {
        var point = Make("Point", Level.At(lotus.parent, "Guide").transform, typeof(CircleCollider2D), typeof(GuidePoint));
        point.transform.localPosition = new Vector3(x, 0, -1);
        point.GetComponent<CircleCollider2D>().isTrigger = true;
        point.GetComponent<CircleCollider2D>().radius = 0.3f;
        point.GetComponent<GuidePoint>().isSetText = text >= 0;
        point.GetComponent<GuidePoint>().SetTextID = text;
        Make("Mark", point.transform);
        point.SetActive(on);
        return point;
    }

    static void Tap() { Host.Click(Vector3.zero); Host.Frame(); }

    /// <summary>
    /// Timeline after the level opens: title fully shown at 1.2, title and black both clear at 4.2,
    /// all four water children shown at 0.3 to 0.4 scale by 10.2. By 18.2 the droplet sits where
    /// the last drop was, is the only child left and has grown past 0.5, with the first two
    /// captions raised to 50. Then it turns into the bubble and lands at (2.765, 0.817, 0) 2.6
    /// later. The screen fades to black and Level1 opens with the droplet on 荷叶1.
    /// </summary>
    [Fact]
    public void StoryIntroTypesCaptionsHopsTheDropletAsABubbleAndOpensLevel1()
    {
        Level.Prefab(1);
        Load("Menu");
        Load("AllLevel");
        Host.Frame();
        Click("Canvas/ScrollView/Content/Level1");
        Assert.True(Host.RunUntil(() => Scene == "StoryIntroduction", 5));
        Host.Run(1.2f);
        Assert.Equal(1, Find<Text>("Canvas/Title").color.a);
        Host.Run(3);
        Assert.Equal(0, Find<Text>("Canvas/Title").color.a + Find<Image>("Canvas/Black").color.a);
        Host.Run(6);
        var water = GameObject.Find("BJ/Water").transform;
        for (int i = 0; i < 4; i++) Assert.InRange(water.GetChild(i).gameObject.activeSelf ? water.GetChild(i).localScale.x : 0, 0.3f, 0.4f);
        Host.Run(8);
        var player = water.Find("玩家");
        Assert.Equal(new Vector3(0.5f, -1, -1), player.position);
        Assert.True(water.childCount == 1 && player.localScale.x > 0.5f);
        var story = GameObject.Find("Canvas/Story").transform;
        string[] captions = { "清晨，池塘的荷叶上", "凝聚出一颗颗晶莹的露珠", "一颗苏醒过来的露珠在追寻着。。" };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(captions[i], story.GetChild(i).GetComponent<Text>().text);
            Assert.Equal(i < 2 ? 50 : 0, story.GetChild(i).localPosition.y);
        }
        Host.Run(1);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(GameObject.Find("BJ/玩家气泡") && GameObject.Find("SkillCanvas/Filled"));
        Host.Run(2.6f);
        Assert.Equal(new Vector3(2.765f, 0.817f, 0), player.position);
        Assert.True(player.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => Find<Image>("Canvas/Black").color.a > 0.95f, 3));
        Assert.True(Host.RunUntil(() => Scene == "Level1", 0.1f));
        Host.Frame();
        Assert.Equal("荷叶1", LevelController.instance.PlayerTr.parent.name);
    }

    [Fact]
    public void Day1TextsTypeOutInTurnAndTheTalkStepsOnTapsWithMovementStopped()
    {
        var lotus = Level.Prefab(1);
        // The point at 0.8 holds talk 0; the point at 3 starts hidden.
        Point(lotus, 0.8f, 0);
        Point(lotus, 3, 1, false);
        Level.Play(1);
        // At 4.5 the day text is partly typed with the typing clip set; a second later it is
        // complete and the clip cleared.
        Host.Run(4.5f);
        Assert.True(Last.Length < 9 && "多云是最好的天气了！".StartsWith(Last));
        Assert.Equal("打字机", Typing.name);
        Host.Run(1);
        Assert.Equal("多云是最好的天气了！", Last);
        Assert.Null(Typing);

        Host.axes["Horizontal"] = 1;
        // Reaching the first point opens the talk, swaps which point is shown and freezes the
        // droplet, whose velocity then stays unchanged.
        Assert.True(Host.RunUntil(() => Talking, 1));
        var guide = GameObject.Find("2DGame/LevelPrefabs1/Guide").transform;
        Assert.True(guide.GetChild(1).gameObject.activeSelf && !guide.GetChild(0).gameObject.activeSelf && !LevelController.instance.CanMove);
        var body = LevelController.instance.PlayerTr.GetComponent<Rigidbody2D>();
        var speed = body.velocity;
        Host.Run(0.3f);
        Assert.Equal(speed, body.velocity);
        // Taps step through the lines starting 欢 and 现; the third tap closes the talk and the
        // droplet moves again.
        Tap();
        Assert.StartsWith("欢", TalkText.text);
        Host.Run(0.3f);
        Tap();
        Assert.StartsWith("现", TalkText.text);
        Host.Run(0.5f);
        Tap();
        Assert.False(Talking);
        Host.Frame();
        Assert.NotEqual(speed, body.velocity);
        // Rolls back until it stops moving right, so it reaches no other point.
        Host.axes["Horizontal"] = -1;
        Host.RunUntil(() => body.velocity.x <= 0, 2);
        Host.axes["Horizontal"] = 0;

        // At 9.1 a new text starting 我需 is shown while the second caption is hidden. The third
        // caption fades: it is half-visible at 14.3 and destroyed by 14.8.
        Host.RunUntil(() => Time.time > 9.1f, 5);
        Assert.StartsWith("我需", Last);
        Assert.False(Said.GetChild(1).gameObject.activeSelf);
        var shown = Said.GetChild(2).gameObject;
        Host.RunUntil(() => Time.time > 14.3f, 6);
        Assert.InRange(shown.GetComponent<Text>().color.a, 0.1f, 0.9f);
        Host.Run(0.5f);
        Assert.False(shown);
    }

    /// <summary>
    /// Day 10 shows two captions on the first play and one on the second, because the first play
    /// stores guanqashuoming10.
    /// </summary>
    [Fact]
    public void ADaysTextShowsOnlyTheFirstTime()
    {
        for (int play = 0; play < 2; play++)
        {
            Level.Play(10);
            Host.Run(4);
            Assert.Equal(2 - play, Said.childCount);
        }
        Assert.True(PlayerPrefs.HasKey("guanqashuoming10"));
    }

    [Fact]
    public void ATextWaitsForItsLeafByName()
    {
        // An extra leaf 荷叶4 above the start: only one caption shows until the droplet lands on it,
        // then a text starting 注 appears.
        Level.Leaf(Level.Prefab(3), "荷叶4", new Vector3(0, 3, 0));
        PlayerPrefs.SetInt("LevelHint3", 1);
        Level.Play(3);
        Host.Run(5);
        Assert.Equal(1, Said.childCount);
        Host.axes["Vertical"] = 1;
        Assert.True(Host.RunUntil(() => LevelController.instance.PlayerTr.parent.name == "荷叶4", 3));
        Host.Frame();
        Assert.StartsWith("注", Last);
    }

    /// <summary>
    /// Tapping every frame, the second line appears 0.5 to 0.52 after the talk opens, and the talk
    /// closes after 1 to 1.04, giving movement back. A talk opened with no id starts with 做. Once
    /// the game is paused, a tap after 0.5 closes the talk but movement stays off.
    /// </summary>
    [Fact]
    public void TalkStepsOnTapsHalfASecondApartAndGivesMovementBackOnlyWhenNotPaused()
    {
        Level.Play(1);
        Host.Run(4.5f);
        Talk.instance.SetText(0);
        float start = Time.time, second = 0;
        while (Talking && Time.time < start + 2)
        {
            Tap();
            if (second == 0 && TalkText.text.StartsWith("现")) second = Time.time - start;
        }
        Assert.InRange(second, 0.5f, 0.52f);
        Assert.InRange(Time.time - start, 1, 1.04f);
        Assert.True(LevelController.instance.CanMove);
        Talk.instance.SetText();
        Host.Frame();
        Assert.StartsWith("做", TalkText.text);
        Click("Canvas/PauseBtn");
        Host.Run(0.5f);
        Tap();
        Assert.False(Talking || LevelController.instance.CanMove);
    }

    /// <summary>
    /// The finish collider starts off; the first point has no talk and the second, hidden, holds
    /// talk 3. Rolling right opens that talk on 荷叶2 with the arrival sound. A tap half a second
    /// later puts the droplet on 荷叶1 at local (0,0,-1) and turns the finish back on.
    /// </summary>
    [Fact]
    public void GuidePointsLeadToTheLastWhoseDay1FourthStepPlacesTheDropletAndEnablesTheFinish()
    {
        var lotus = Level.Prefab(1);
        lotus.Find("荷叶Finish/Finish").GetComponent<CircleCollider2D>().enabled = false;
        Point(lotus, 3, -1);
        Point(lotus, 3, 3, false);
        Level.Play(1);
        Host.Run(4.5f);
        Host.axes["Horizontal"] = 1;
        Assert.True(Host.RunUntil(() => Talking, 3));
        Assert.StartsWith("这里", TalkText.text);
        Assert.Equal("荷叶2", LevelController.instance.PlayerTr.parent.name);
        Assert.Contains("到达指定位置音效", Host.Played(GameController.instance.GetComponent<AudioSource>()));
        Host.Run(0.5f);
        Tap();
        Assert.Equal("荷叶1", LevelController.instance.PlayerTr.parent.name);
        Assert.Equal(new Vector3(0, 0, -1), LevelController.instance.PlayerTr.localPosition);
        Assert.True(GameObject.FindWithTag("Finish").GetComponent<CircleCollider2D>().enabled);
    }

    /// <summary>
    /// Setting new text 0.2 into typing restarts from its first character with the typing clip;
    /// half a second later the new text is complete and the clip is cleared.
    /// </summary>
    [Fact]
    public void TheTypewriterRestartsOnNewTextAndClearsTheTypingSoundAtTheEnd()
    {
        Level.Play(1);
        Host.Run(4.5f);
        Talk.instance.SetText(0);
        Host.Run(0.2f);
        TalkText.text = "换一句话";
        Host.Frame();
        Assert.Equal("换", TalkText.text);
        Assert.Equal("打字机", Typing.name);
        Host.Run(0.5f);
        Assert.Equal("换一句话", TalkText.text);
        Assert.Null(Typing);
    }
}

/*
 * Builds what the game scripts look up by name, path, tag and component. Install registers prefab
 * assets and hooks scene loading so that each load of Level1 runs Build. Build creates the
 * LevelController with its player, the camera, the hint levels and the Canvas UI, wires buttons to
 * handlers, then calls Wake. Prefab and Leaf make a day's level prefab. Play opens a day through
 * Menu and Level1, one frame each. At is the find-or-make helper the tests also use.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The Level1 scene as its scripts look it up, the prefabs it loads, and a day's level prefab:
/// leaves 荷叶1 (the start), 荷叶2 and 荷叶Finish (with the Finish trigger) in a row, 3 wide each.
/// </summary>
public static class Level
{
    /// <summary>
    /// A component list for UI objects that need only an Image.
    /// </summary>
    public static readonly Type[] ui = { typeof(Image) };

    /// <summary>The object at that path under root, made with the components where it is missing.</summary>
    public static GameObject At(Transform root, string path, params Type[] components)
    {
        Transform t = root;
        // Each slash-separated name is looked up as a direct child and made only when missing, so
        // repeated calls reuse the path. Components are added on every call, though, so At(canvas,
        // "PauseBtn") with no types reuses the button made just before without adding a second
        // Image.
        foreach (var part in path.Split('/')) t = t.Find(part) ?? Make(part, t).transform;
        foreach (var type in components) t.gameObject.AddComponent(type);
        return t.gameObject;
    }

    public static void Install()
    {
        Host.Register("Image/液态", Host.NewSprite("液态", 1, 1));
        Host.Register("Image/气态", Host.NewSprite("气态", 1, 1));
        Host.Asset("EffectPrefabs/Death").AddComponent<SpriteRenderer>();
        Host.Asset("PanelPrefabs/PausePanel");
        Host.Asset("PublicPrefabs/BloomLight").AddComponent<SpriteRenderer>();
        var bloom = Host.Asset("PublicPrefabs/Bloom");
        bloom.AddComponent<Animator>();
        bloom.AddComponent<BloomAnimation>();
        Host.Asset("PublicPrefabs/ScoreText").AddComponent<Text>();
        Host.Asset("PublicPrefabs/eatDewLight2").AddComponent<Image>();
        Host.Asset("PublicPrefabs/eatDewLight3").AddComponent<Image>();
        var story = Host.Asset("PublicPrefabs/StoryText");
        story.AddComponent<Text>();
        story.AddComponent<TypeWrite2>();
        // Registers seven dew prefabs, 水滴1 through 水滴7, each worth 10, with a trigger collider and
        // scaled 0.8.
        for (int i = 1; i <= 7; i++)
        {
            var dew = Host.Asset("Dew/水滴" + i);
            dew.AddComponent<SpriteRenderer>().sprite = Host.NewSprite("水滴", 1, 1);
            dew.AddComponent<CircleCollider2D>().isTrigger = true;
            dew.AddComponent<Dew>().Score = 10;
            dew.transform.localScale = Vector3.one * 0.8f;
        }
        // The result panel's tree is built by path. Hands hint, locks, bud animations and flowers
        // start inactive.
        var result = Host.Asset("PanelPrefabs/ResultPanel").transform;
        result.gameObject.AddComponent<ResultPanel>();
        At(result, "Bg", typeof(Image), typeof(CanvasGroup));
        At(result, "Bg/HandsHint", typeof(CanvasGroup)).SetActive(false);
        At(result, "Bg/Fail/Reason", typeof(Text));
        At(result, "Bg/Fail/SelectLevelBtn", typeof(Button));
        At(result, "Bg/Fail/AgainLevelBtn", typeof(Button));
        At(result, "Bg/Succeed/Level1", typeof(Button));
        At(result, "Bg/Succeed/Level1/NextLevelBtn", typeof(Button));
        At(result, "Bg/Succeed/Level1/NextLevelBtn/Text", typeof(Text));
        At(result, "Bg/Succeed/Level1/LevelName", typeof(Text));
        At(result, "Bg/Succeed/Level2/LevelName", typeof(Text));
        At(result, "Bg/Succeed/Level2/Lock", ui).SetActive(false);
        // Creates three buds each for Level1 and Level2.
        for (int b = 1; b <= 3; b++)
        {
            At(result, "Bg/Succeed/Level1/LevelBg/Bud" + b + "/Bud", ui);
            At(result, "Bg/Succeed/Level1/LevelBg/Bud" + b + "/Animation", ui).SetActive(false);
            At(result, "Bg/Succeed/Level2/LevelBg/Bud" + b + "/Bud", ui);
            At(result, "Bg/Succeed/Level2/LevelBg/Bud" + b + "/Flower", ui).SetActive(false);
        }
        var reward = Host.Asset("PublicPrefabs/RewardHint");
        reward.AddComponent<RewardHint>();
        // Image is made as a direct child. Use and Sure are buttons under Main.
        Make("Image", reward.transform, typeof(Image));
        At(reward.transform, "Main/Use", typeof(Image), typeof(Button));
        At(reward.transform, "Main/Sure", typeof(Image), typeof(Button));
        // Build runs on every load of Level1, so each Play rebuilds the scene. Calling Install
        // twice would add a second handler and build everything twice per load.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Level1") Build(); };
    }

    /// <summary>A day's level prefab, registered; its leaves are under LotusLeaf.</summary>
    public static Transform Prefab(int day)
    {
        // Registered under LevelPrefabs/LevelN, the path Play checks with Resources.Load.
        var level = Host.Asset("LevelPrefabs/Level" + day).transform;
        // The player anchor is at the origin at z -1.
        Make("palyer", level).transform.localPosition = new Vector3(0, 0, -1);
        Make("Bg", level, typeof(SpriteRenderer)).transform.localScale = new Vector3(2, 2, 1);
        var lotus = Make("LotusLeaf", level).transform;
        Leaf(lotus, "荷叶1", new Vector3(0, 0, 0));
        Leaf(lotus, "荷叶2", new Vector3(3, 0, 0));
        // The Finish trigger is a child of 荷叶Finish at x 6, pulled forward to z -0.5 and tagged
        // Finish.
        var finish = Make("Finish", Leaf(lotus, "荷叶Finish", new Vector3(6, 0, 0)).transform, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Pass));
        finish.tag = "Finish";
        finish.GetComponent<CircleCollider2D>().isTrigger = true;
        finish.transform.localPosition = new Vector3(0, 0, -0.5f);
        // Returns LotusLeaf rather than the level root, so callers use its parent for the root.
        return lotus;
    }

    /// <summary>A leaf 3 wide: a sprite, and its trigger child GameObject tagged Leaf on the Leaf layer.</summary>
    public static GameObject Leaf(Transform lotus, string name, Vector3 position)
    {
        // Leaves are 3 wide: the 3 by 3 sprite matches the trigger square from -1.5 to 1.5 below.
        var leaf = Make(name, lotus, typeof(SpriteRenderer));
        leaf.transform.localPosition = position;
        leaf.GetComponent<SpriteRenderer>().sprite = Host.NewSprite(name, 3, 3);
        // global:: is needed because inside this class the name Leaf resolves to this method, not
        // to the component type.
        var area = Make("GameObject", leaf.transform, typeof(PolygonCollider2D), typeof(global::Leaf));
        area.tag = "Leaf";
        // Puts the area on layer 9 with the Leaf tag.
        area.layer = 9;
        area.GetComponent<PolygonCollider2D>().isTrigger = true;
        area.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-1.5f, -1.5f), new Vector2(1.5f, -1.5f), new Vector2(1.5f, 1.5f), new Vector2(-1.5f, 1.5f) };
        return leaf;
    }

    /// <summary>Opens the day in Level1 from the Menu, as the level select does, and plays until it starts.</summary>
    public static void Play(int day)
    {
        // A prefab already registered by Day is kept, so a plain one is only built when nothing is
        // found.
        if (!Resources.Load("LevelPrefabs/Level" + day)) Prefab(day);
        SceneManager.LoadScene("Menu");
        // One frame lets Menu start. GameController.instance is read right after, so that frame
        // must have set it.
        Host.Frame();
        GameController.instance.playingLevel = day;
        SceneManager.LoadScene("Level1");
        // Build runs from the sceneLoaded hook. The extra frame lets the new scene start before
        // the test continues.
        Host.Frame();
    }

    static void Build()
    {
        var controller = Root("LevelController", typeof(LevelController)).GetComponent<LevelController>();
        // The player is scaled 0.3 with a trigger collider and a Rigidbody2D, the body Go reads
        // velocity from.
        var player = Make("Player", controller.transform, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(PlayerMove));
        player.tag = "Player";
        player.transform.localScale = Vector3.one * 0.3f;
        player.GetComponent<CircleCollider2D>().isTrigger = true;
        Make("tuowei1", player.transform, typeof(ParticleRenderer), typeof(EllipsoidParticleEmitter));
        Make("caihong", player.transform, typeof(TrailRenderer));
        var absorb = Make("AbsorbEffect", player.transform, typeof(SpriteRenderer), typeof(Animator), typeof(AbsorbEffect));
        // The absorb effect's animator starts in the Idle state.
        Host.SetAnimatorState(absorb.GetComponent<Animator>(), "Idle");
        // Four star and absorb sprites start with their renderers off.
        foreach (var star in new[] { "PlayerOneStar", "PlayerTwoStar", "PlayerThreeStar", "PlayerAbsorb" })
            Make(star, player.transform, typeof(SpriteRenderer), typeof(PlayerBeginAnimation)).GetComponent<SpriteRenderer>().enabled = false;

        // Seven skins and seven trail textures, indexed 0 to 6.
        controller.playerSkinArray = Enumerable.Range(0, 7).Select(i => Host.NewSprite("skin" + i, 1, 1)).ToArray();
        controller.playerSkinArrayTexture = Enumerable.Range(0, 7).Select(i => new Texture { name = "trail" + i }).ToArray();
        // The vapour bubble starts inactive and tagged PlayerBubble.
        var bubble = Make("汽化气泡1", controller.transform, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(BubbleMove));
        bubble.tag = "PlayerBubble";
        bubble.SetActive(false);
        var exit = Make("PlayerExit", controller.transform, typeof(CircleCollider2D), typeof(PlayerExit));
        exit.tag = "PlayerExit";
        exit.transform.localScale = Vector3.one * 0.3f;
        exit.GetComponent<CircleCollider2D>().isTrigger = true;
        // Empty Hide1 to Hide4 children. The tests' Trigger finds them by name and adds HideFinish
        // to them.
        for (int i = 1; i <= 4; i++) Make("Hide" + i, controller.transform);

        // Tagged MainCamera at z -10, so Camera.main is this one until a hidden pond's camera is
        // switched on.
        var camera = Make("Main Camera", Root("CameraArray").transform, typeof(Camera), typeof(CameraFollow2));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // Creates the 2DGame root, under which HiddenDayTests looks for day instances in
        // LevelPrefabs.
        Make("Rain", Root("2DGame").transform).SetActive(false);
        var hints = Root("AllHintLevel", typeof(AllHintLevel)).transform;
        // Creates HintLevel2, 3, 4, 5 and 14 in that order, each with a playerHint-tagged child.
        // The later At calls reuse them.
        foreach (var day in new[] { 2, 3, 4, 5, 14 })
            At(hints, "HintLevel" + day + "/playerHint", typeof(SpriteRenderer)).tag = "playerHint";
        At(hints, "HintLevel2/LotusLeaf/荷叶Finish/水", typeof(SpriteRenderer));
        At(hints, "HintLevel3/HintLevel3Canvas/Main", typeof(CanvasGroup));
        At(hints, "HintLevel5/LotusLeaf/荷叶6", typeof(SpriteRenderer));
        At(hints, "HintLevel14/LotusLeaf/荷叶6", typeof(SpriteRenderer), typeof(LeafSink));
        // The first five children are exactly those five hint levels, so all of them start
        // inactive.
        for (int i = 0; i < 5; i++) hints.GetChild(i).gameObject.SetActive(false);
        var skill = Root("SkillCanvas", typeof(SkillImage));
        Make("Filled", skill.transform, ui);

        var canvas = Root("Canvas", typeof(AudioSource)).transform;
        var face = At(canvas, "UserFace", typeof(UserFace), typeof(PlayeBtnActive)).GetComponent<UserFace>();
        var score = At(canvas, "UserFace/Score", typeof(Score)).GetComponent<Score>();
        // Thirty levels' scores, each 100.
        score.AllScore = Enumerable.Repeat(100f, 30).ToArray();
        score.OneStarImage = new[] { At(canvas, "UserFace/Score/Star1", ui).GetComponent<Image>() };
        score.TwoStarImage = new[] { At(canvas, "UserFace/Score/Star2", ui).GetComponent<Image>(), At(canvas, "UserFace/Score/Star2b", ui).GetComponent<Image>() };
        score.ThreeStarImage = new[] { At(canvas, "UserFace/Score/Star3", ui).GetComponent<Image>(), At(canvas, "UserFace/Score/Star3b", ui).GetComponent<Image>() };
        // One, two and two star images, all starting empty.
        foreach (var star in score.OneStarImage.Concat(score.TwoStarImage).Concat(score.ThreeStarImage)) star.fillAmount = 0;
        // The Star object's child count is how the tests count paid flower rewards.
        At(canvas, "UserFace/Star", typeof(Image), typeof(AddScore));
        face.countDownTime = At(canvas, "UserFace/CountDownTime", typeof(Text));
        face.skillGo = At(canvas, "Skill", typeof(Image), typeof(Button));
        At(canvas, "Skill/SkillFilled", ui);
        At(canvas, "Skill/Text", typeof(Text));
        At(canvas, "Skill/Particle System", typeof(ParticleSystem));
        // Two skill handlers, called in the order added: the controller's, then SkillImage's.
        face.skillGo.GetComponent<Button>().onClick.AddListener(controller.ChangeForm);
        face.skillGo.GetComponent<Button>().onClick.AddListener(skill.GetComponent<SkillImage>().ChangeForm);
        face.pausePanel = At(canvas, "PausePanel", typeof(PausePanel));
        At(canvas, "PausePanel/Main", typeof(CanvasGroup)).SetActive(false);
        face.skinGo = At(canvas, "SkinBtn", typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(SkinBtnControl));
        At(canvas, "SkinBtn/Message/Count", typeof(Text));
        var skinPanel = At(canvas, "SkinPanel", typeof(CanvasGroup));
        skinPanel.SetActive(false);
        // Skins fills the panel and gets the skin button's Close as its close handler.
        Skins(skinPanel, face.skinGo.GetComponent<SkinBtnControl>().Close);
        face.skinGo.GetComponent<SkinBtnControl>().skinBtn = face.skinGo;
        face.skinGo.GetComponent<SkinBtnControl>().skinPanel = skinPanel;
        face.skinGo.GetComponent<Button>().onClick.AddListener(face.skinGo.GetComponent<SkinBtnControl>().SkinBtnClick);
        // Three objects: the skill button, the skin button and the pause button, which is made
        // here.
        face.GetComponent<PlayeBtnActive>().activeGoList = new[] { face.skillGo, face.skinGo, At(canvas, "PauseBtn", typeof(Image), typeof(Button)) }.ToList();
        At(canvas, "PauseBtn").GetComponent<Button>().onClick.AddListener(face.pausePanel.GetComponent<PausePanel>().ShowOrHide);

        At(canvas, "WeatherEffect/WeatherBg", ui).SetActive(false);
        At(canvas, "WeatherEffect/Cloud1", typeof(Image), typeof(CanvasGroup)).SetActive(false);
        At(canvas, "WeatherEffect/Cloud2", typeof(Image), typeof(CanvasGroup)).SetActive(false);
        var weather = At(canvas, "Weather", typeof(Image), typeof(Weather)).GetComponent<Weather>();
        weather.qing = Host.NewSprite("晴", 1, 1);
        weather.yu = Host.NewSprite("雨", 1, 1);
        weather.yin = Host.NewSprite("阴", 1, 1);
        At(canvas, "LeftTime", typeof(LeftTimeController)).GetComponent<LeftTimeController>().leftTenImage = Host.NewSprite("ten", 1, 1);
        At(canvas, "LeftTime/Main/Text", typeof(Text));
        At(canvas, "LeftTime/Main/Filled", ui);
        At(canvas, "Ready", typeof(Ready));
        At(canvas, "Ready/Main", typeof(CanvasGroup)).SetActive(false);
        face.hintBg = At(canvas, "HintBg", typeof(CanvasGroup), typeof(HintBg));
        // The hint background starts fully transparent.
        face.hintBg.GetComponent<CanvasGroup>().alpha = 0;
        At(canvas, "HintBg/Title", typeof(Text));
        At(canvas, "HintBg/SunImage", ui);
        At(canvas, "HintBg/TimeHint", typeof(TimeHint));
        At(canvas, "HintBg/TimeHint/Main/Text", typeof(Text));
        At(canvas, "HintBg/TimeHint/Main/Filled", ui);
        At(canvas, "HintBg/TimeHint").SetActive(false);
        At(canvas, "Talk", typeof(Talk));
        At(canvas, "Talk/Main/Text", typeof(Text), typeof(Typewriter));
        At(canvas, "Talk/Main").SetActive(false);
        At(canvas, "Talk/RightSlider/Text", typeof(Text));
        At(canvas, "Talk/RightSlider").SetActive(false);
        face.storyGo = At(canvas, "LevelStory", typeof(LevelStory));
        At(canvas, "LevelStory/Hand", ui);
        At(canvas, "PauseHand", ui);
        // Three hidden UI objects. UnLock then gets BgFalse while already inactive.
        foreach (var hidden in new[] { "Hint2", "UnLock", "Bg" }) At(canvas, hidden, ui).SetActive(false);
        At(canvas, "UnLock", typeof(BgFalse));
        At(canvas, "Black/Tip", ui);
        // Black starts inactive. HiddenDayTests waits for GameObject.Find to see it as the sign of
        // a transition.
        At(canvas, "Black", typeof(CanvasGroup)).SetActive(false);

        Root("LevelMaker", typeof(LevelMaker));
        // LevelMaker is made last, then Wake runs.
        Wake();
    }
}

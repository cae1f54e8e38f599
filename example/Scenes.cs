// The host's part of the game's start: the build order, the prefabs that the first scenes load, and,
// as each scene loads, the objects that its scripts look up, under the names and paths they use.
// The engine would read these from the scene files; there are none here, so they are built.
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene's builder makes its objects under inactive roots and calls Wake, which activates all
/// the roots together only after the whole scene exists.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One clip is made per name, in this order, for the AudioControler's audioClipArray in Menu,
    /// so reordering the list changes which index holds which clip.
    /// </summary>
    public static readonly string[] Sounds = { "ExitButton", "Fanhui", "HintSound1", "HintSound2", "Pause", "RainSound",
        "SkillFinish", "Song_02", "UI点击1", "UI点击3", "到达指定位置音效", "功能触发音效", "功能触发音效3", "吃水珠", "打字机",
        "游戏主界面LOGO音效", "游戏失败露珠掉落", "游戏通关", "警报", "通关失败" };

    /// <summary>
    /// Holds the roots that Root made since the last Wake; a builder that skipped Wake would leave
    /// its roots to be activated with the next scene's.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Must run before the first LoadScene, because the builders only hear scenes loaded after they
    /// are registered; calling it twice would extend the build order twice and build each scene
    /// twice.
    /// </summary>
    public static void Install()
    {
        // Index 0 is Splash, the scene Program loads first.
        Host.buildOrder.AddRange(new[] { "Splash", "Menu", "AllLevel", "Level1", "StoryIntroduction" });
        // Layer 8 is the one every AutoMoveFish in Menu is put on.
        Host.layers[8] = "Fish";
        Host.layers[9] = "Leaf";
        // The LoadingScript and its LoadingText and LoadingImage children go on the asset itself,
        // at install; Program reads that text at Canvas/Loading(Clone)/LoadingText.
        var loading = Host.Asset("PublicPrefabs/Loading");
        loading.AddComponent<LoadingScript>();
        Make("LoadingText", loading.transform, typeof(Text));
        Make("LoadingImage", loading.transform, typeof(Image));
        Host.Asset("EffectPrefabs/bowen").AddComponent<SpriteRenderer>();
        Host.Register("Image/NewFish0", Host.NewSprite("NewFish0", 1, 1));
        // Builders are picked by exact scene name; Level1 and StoryIntroduction are in the build
        // order but get no objects here.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Splash") Splash();
            if (scene.name == "Menu") Menu();
            if (scene.name == "AllLevel") AllLevel();
        };
    }

    /// <summary>
    /// Parents with worldPositionStays false, so the object keeps its local values under the
    /// parent; a null parent leaves it at the top level, and unlike Root the object is active at
    /// once.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>A scene root, woken with the others by Wake once the scene is whole.</summary>
    public static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        // Inactive until Wake; every child later made under it is inactive in the hierarchy too.
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        roots.Add(go);
        return go;
    }

    public static void Wake()
    {
        foreach (var root in roots) root.SetActive(true);
        // Clearing keeps the next scene's Wake from touching these roots again.
        roots.Clear();
    }

    static Button Button(string name, Transform parent, Action click = null)
    {
        var button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // The Action is wrapped in a lambda because onClick takes a UnityAction.
        if (click != null) button.onClick.AddListener(() => click());
        return button;
    }

    static void Splash()
    {
        // The SplashImage script sits beside an Image and a CanvasGroup under a single Canvas
        // root.
        Make("SplashImage", Root("Canvas").transform, typeof(Image), typeof(CanvasGroup), typeof(SplashImage));
        Wake();
    }

    static void Menu()
    {
        var game = Root("GameController", typeof(AudioSource), typeof(AudioControler), typeof(GameController));
        // Gives one clip per entry of Sounds, in the same order.
        game.GetComponent<AudioControler>().audioClipArray = Sounds.Select(Host.NewClip).ToArray();
        var camera = Root("Main Camera", typeof(Camera));
        // The MainCamera tag lets a lookup of the main camera find this object.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        var canvas = Root("Canvas").transform;
        Make("Logo", canvas, typeof(Image)).transform.localPosition = new Vector3(0, -40, 0);
        Make("Ripple", canvas, typeof(Image)).SetActive(false);
        var btn = Make("Btn", canvas, typeof(MenuBtnController), typeof(PlayeBtnActive));
        var menu = btn.GetComponent<MenuBtnController>();
        // Four panels in this order, each starting at alpha 0 with a Bg carrying BgFalse; each
        // ReturnBtn passes its own panel to OnReturnBtnClick, and the indices 0 to 3 decide which
        // menu field gets which panel.
        var panels = new[] { "SettingPanel", "SkinPanel", "SharePanel", "MakerPanel" }.Select(name =>
        {
            var panel = Make(name, canvas, typeof(Image), typeof(CanvasGroup));
            panel.GetComponent<CanvasGroup>().alpha = 0;
            Make("Bg", panel.transform, typeof(Image), typeof(BgFalse));
            Button("ReturnBtn", panel.transform, () => menu.OnReturnBtnClick(panel));
            return panel;
        }).ToArray();
        menu.SettingPanel = panels[0];
        menu.SkinPanel = panels[1];
        // The Skins panel is still active here and already has Bg and ReturnBtn, so Skins adds
        // only a Flower under that Bg and one more listener to that button.
        Skins(panels[1]);
        menu.SharePanel = panels[2];
        menu.MakerPanel = panels[3];
        Button("LinkBtn", panels[2].transform, menu.ShareBtnClick2);
        panels[3].AddComponent<MenuMaker>();
        Make("Logo", panels[3].transform, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // The MakerPanel's Logo and Text1 to Text5 all start fully transparent.
        for (int i = 1; i <= 5; i++) Make("Text" + i, panels[3].transform, typeof(Text)).GetComponent<Text>().color = new Color(1, 1, 1, 0);
        // The panels are hidden only after all their wiring is done.
        foreach (var panel in panels) panel.SetActive(false);
        var buttons = new List<GameObject>();
        // Each of the five buttons gets its own ClickEffect, whose OnButtonClick runs on every
        // click; then index 3 gets ShareBtnClick, index 4 gets MakerBtnClick, and PlayBtn goes
        // into activeGoList.
        foreach (var name in new[] { "PlayBtn", "SettingBtn", "SkinBtn", "ShareBtn", "MakerBtn" })
        {
            var button = Button(name, btn.transform);
            var effect = Make("ClickEffect", button.transform, typeof(Image), typeof(ButtonClickEffect)).GetComponent<ButtonClickEffect>();
            button.onClick.AddListener(effect.OnButtonClick);
            buttons.Add(button.gameObject);
        }
        buttons[3].GetComponent<Button>().onClick.AddListener(menu.ShareBtnClick);
        buttons[4].GetComponent<Button>().onClick.AddListener(menu.MakerBtnClick);
        btn.GetComponent<PlayeBtnActive>().activeGoList.Add(buttons[0]);

        var pond = Root("2DGame").transform;
        var bg = Make("Bg", pond, typeof(SpriteRenderer), typeof(BoxCollider), typeof(BgClickEffect));
        bg.tag = "Bg";
        bg.GetComponent<BoxCollider>().isTrigger = true;
        // A trigger box of 17.8 by 10 by 1 around the Bg.
        bg.GetComponent<BoxCollider>().size = new Vector3(17.8f, 10, 1);
        var stone = Make("Stone", pond, typeof(SpriteRenderer), typeof(BoxCollider));
        stone.tag = "Stone";
        stone.GetComponent<BoxCollider>().isTrigger = true;
        stone.transform.localPosition = new Vector3(6, 3, 0);
        // For i = 1, 2 and 3 the fish sit at (-1,-1,-1), (2,0,-1) and (5,1,-1), on layer 8, with
        // 0.6 by 1 boxes.
        for (int i = 1; i <= 3; i++)
        {
            var fish = Make("AutoMoveFish" + i, pond, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody), typeof(BoxCollider), typeof(Fish));
            fish.layer = 8;
            fish.transform.localPosition = new Vector3(-4 + 3 * i, -2 + i, -1);
            fish.GetComponent<BoxCollider>().size = new Vector3(0.6f, 1, 1);
        }
        // Each fish starts at x -9 with y of -2, 0 and 2, heads to x -6 with y of -1, 1 and 3, and
        // is given a time of 3.
        for (int i = 1; i <= 3; i++)
        {
            var fish = Make("AnimationFish" + i, pond, typeof(SpriteRenderer), typeof(FishMoveSingle));
            fish.tag = "AnimationFish";
            fish.transform.localPosition = new Vector3(-9, -4 + 2 * i, -1);
            fish.GetComponent<FishMoveSingle>().destion = new Vector3(-6, -3 + 2 * i, 0);
            fish.GetComponent<FishMoveSingle>().time = 3;
        }
        var sixth = Make("AutoMoveFish (6)", pond, typeof(SpriteRenderer), typeof(FishMoveSingle));
        sixth.transform.localPosition = new Vector3(9, -4, -1);
        sixth.GetComponent<FishMoveSingle>().destion = new Vector3(3, -2, 0);
        sixth.GetComponent<FishMoveSingle>().time = 3;
        // The sixth fish is built inactive at (9,-4,-1), with (3,-2,0) as its destion.
        sixth.SetActive(false);
        Wake();
    }

    /// <summary>
    /// The skins panel's content, on the plain panel of the Menu or of Level1: the skin card and its
    /// browse buttons, the three-flower count, the flower, the introduction, the trails, six markers a
    /// side and a LeanTouch for swipes. Its return button (made where missing) also calls close.
    /// </summary>
    public static SkinPanel Skins(GameObject panel, Action close = null)
    {
        bool active = panel.activeSelf;
        // The panel is held inactive while its content is built and gets its former state back at
        // the end, so nothing added here is woken before the rest exists.
        panel.SetActive(false);
        var t = panel.transform;
        // Find gives null when there is no such child, so ?? falls back to a new Bg on panels that
        // lack one.
        Make("Flower", t.Find("Bg") ?? Make("Bg", t, typeof(Image)).transform, typeof(Image));
        var main = Make("Main", t).transform;
        var middle = Make("Middle", main).transform;
        foreach (var name in new[] { "TitleCount", "DescribetCount", "Describe" }) Make(name, middle, typeof(Text));
        foreach (var name in new[] { "SkinImage", "Index1", "Lock" }) Make(name, middle, typeof(Image));
        var down = Make("Down", main).transform;
        Make("Count", down, typeof(Text));
        // markers[0] holds Left1 to Left6 and markers[1] holds Right1 to Right6, each with Reward,
        // NoReward and Line children named after it, for example RewardLeft3.
        var markers = new[] { "Left", "Right" }.Select(side => Enumerable.Range(1, 6).Select(i =>
        {
            var marker = Make(side + i, down, typeof(Image), typeof(CircleOrNo));
            foreach (var state in new[] { "Reward", "NoReward", "Line" }) Make(state + marker.name, marker.transform, typeof(Image));
            return marker;
        }).ToArray()).ToArray();
        Make("Introduction", t, typeof(Image), typeof(CloseIntroduction)).SetActive(false);
        var skins = panel.AddComponent<SkinPanel>();
        // Six sprites, skin1 to skin6.
        skins.skinImageArray = Enumerable.Range(1, 6).Select(i => Host.NewSprite("skin" + i, 1, 1)).ToArray();
        skins.allLeft = markers[0];
        skins.allRight = markers[1];
        Button("StateButton", middle, skins.UseSkin);
        Button("LeftBtn", main, skins.OnClickLeft);
        Button("RightBtn", main, skins.OnClickRight);
        var trails = Make("Tuowei", t).transform;
        Make("paopao", trails, typeof(Image));
        Button("paopaoClose", trails, skins.OnPaopaoClick);
        Make("caihong", trails, typeof(Image));
        Button("caihongClose", trails, skins.OnCaihongClick);
        Make("caihongLock", trails, typeof(Image)).SetActive(false);
        // Reuses an existing ReturnBtn, so in Menu that button runs OnReturnBtnClick(panel) first
        // and CloseButtonClick after it; close, when given, runs last.
        var back = (t.Find("ReturnBtn") ?? Button("ReturnBtn", t).transform).GetComponent<Button>();
        back.onClick.AddListener(skins.CloseButtonClick);
        if (close != null) back.onClick.AddListener(() => close());
        Make("LeanTouch", t, typeof(LeanTouch));
        panel.SetActive(active);
        return skins;
    }

    static void AllLevel()
    {
        Root("LeanTouch", typeof(LeanTouch));
        var store = Root("OpenIABEventManager", typeof(OpenIABEventManager), typeof(MyAppleIAP));
        var canvas = Root("Canvas", typeof(AudioSource)).transform;
        Button("ReturnBtn", canvas);
        // One hidden BlockImage is shared by the store manager and the level swipe.
        var block = Make("BlockImage", canvas, typeof(Image));
        block.SetActive(false);
        var unlockLevel = Make("UnLockLevel", canvas, typeof(Image), typeof(BgFalse));
        var manager = store.GetComponent<OpenIABEventManager>();
        manager.blockImage = block;
        manager.unLockLevel = unlockLevel;
        // The buy button is wired in the scene to the iPhone store too.
        manager.unLock = Button("BuyBtn", unlockLevel.transform, store.GetComponent<MyAppleIAP>().OnPurchaseClicked);
        // UnLockLevel is hidden only after its BuyBtn exists.
        unlockLevel.SetActive(false);

        var view = Make("ScrollView", canvas, typeof(ScrollRect), typeof(AllLevelSwipe), typeof(AllLevel));
        var swipe = view.GetComponent<AllLevelSwipe>();
        // Seven stops, i / 6 for i = 0 to 6: 0, 0.1667, 0.3333, 0.5, 0.6667, 0.8333 and 1.
        swipe.ScrollBallValue = Enumerable.Range(0, 7).Select(i => i / 6f).ToList();
        swipe.blockImage = block;
        var content = Make("Content", view.transform).transform;
        // The same four bloom frames serve every bud animation.
        var bloom = Enumerable.Range(1, 4).Select(i => Host.NewSprite("bloom" + i, 1, 1)).ToArray();
        var cards = new List<Button>();
        // The 25 cards Level1 to Level25 each get a LevelName text, a hidden Lock, a Button child,
        // a hidden BgLight and a LevelBg holding Bud1 to Bud3.
        for (int n = 1; n <= 25; n++)
        {
            var card = Make("Level" + n, content, typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(LevelBroad));
            Make("LevelName", card.transform, typeof(Text));
            Make("Lock", card.transform, typeof(Image)).SetActive(false);
            Button("Button", card.transform);
            Make("BgLight", card.transform, typeof(Image)).SetActive(false);
            var levelBg = Make("LevelBg", card.transform).transform;
            for (int b = 1; b <= 3; b++)
            {
                var bud = Make("Bud" + b, levelBg).transform;
                Make("Bud", bud, typeof(Image));
                var animation = Make("Animation", bud, typeof(Image), typeof(UGUIAnimationDelay), typeof(UGUISpriteAnimation));
                animation.GetComponent<UGUISpriteAnimation>().Frames = bloom;
                // The animation is both disabled and inactive, so its Update, which plays the
                // bloom frames once and holds the last one, does not run until something turns
                // both on.
                animation.GetComponent<UGUISpriteAnimation>().enabled = false;
                animation.SetActive(false);
            }
            cards.Add(card.GetComponent<Button>());
        }
        // The cards are in creation order, so index 0 is Level1; Program prints them in this
        // order.
        view.GetComponent<AllLevel>().ButtonArray = cards.ToArray();
        view.GetComponent<AllLevel>().jiesuoImage = Host.NewSprite("jiesuo", 1, 1);
        Wake();
    }
}

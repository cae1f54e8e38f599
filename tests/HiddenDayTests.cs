/*
 * Plays the days with hidden content against the fixture in Level. Each test builds the day's
 * prefab with Day, then opens it with Level.Play. It drops HideFinish, Pass or LeafFlower
 * triggers, steers the droplet by setting the Horizontal and Vertical axes in Go, and checks world
 * positions, the current camera, the droplet's parent leaf, saved PlayerPrefs and UI state. Day
 * has to run before Level.Play, because Play only builds a plain prefab when Resources.Load finds
 * none for that day. Ride9 is shared by the tests that start inside day 9's hidden pond.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Level;

/// <summary>Jobs 21 to 23: the hidden ponds of days 9 and 13 and the fish scenes of days 7 and 20.</summary>
public class HiddenDayTests : Play
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this pref is in place before each test
    /// starts.
    /// </summary>
    public HiddenDayTests() { PlayerPrefs.SetString("hintzhongli", "x"); }

    static LevelController C => LevelController.instance;
    static Transform P => C.PlayerTr;
    /// <summary>
    /// Looks up a day's instance under 2DGame/LevelPrefabs. The ?. gives null when the object is
    /// gone, which lets tests assert that a pond was removed.
    /// </summary>
    static Transform F(string path) => GameObject.Find("2DGame/LevelPrefabs" + path)?.transform;
    static Vector3 V(float x, float y) => new Vector3(x, y, 0);
    /// <summary>
    /// Only x and y are compared, since the cast to Vector2 drops z, and the tolerance is 0.05. The
    /// failure message carries the object's name and full position.
    /// </summary>
    static void Near(float x, float y, Transform t) => Assert.True((new Vector2(x, y) - (Vector2)t.position).magnitude < 0.05f, t.name + t.position);

    static GameObject Trigger(Transform parent, string name, Vector3 at, params Type[] types)
    {
        // Prepend puts the collider first, so it exists before the listed components are added.
        // When the name already exists under parent, At reuses that object, as with the HideN
        // children Build makes.
        var go = At(parent, name, types.Prepend(typeof(CircleCollider2D)).ToArray());
        go.GetComponent<Collider2D>().isTrigger = true;
        go.transform.localPosition = at;
        return go;
    }

    /// <summary>The day's prefab: AllFish with three fish, the leaves its fish scene moves, the hidden pond.</summary>
    static void Day(int day)
    {
        // Prefab returns the LotusLeaf transform, so its parent is the level prefab root.
        var lotus = Prefab(day);
        var level = lotus.parent;
        var all = At(level, "AllFish", typeof(AllFish)).transform;
        // Makes three fish tagged AnimationFish at local x 0, 1 and 2 and y -6.
        // HideFinishActsOnceOnItsDays expects all three in AnimationFishList.
        for (int i = 0; i < 3; i++)
        {
            var fish = At(all, "Fish" + i, typeof(SpriteRenderer));
            fish.tag = "AnimationFish";
            fish.transform.localPosition = V(i, -6);
        }
        if (day == 7)
        {
            Leaf(lotus, "荷叶6 (1)", V(6, 3));
            all.localPosition = V(0, 1); // off the origin, so the fish's local and world y differ
        }
        if (day == 20) Leaf(lotus, "荷叶5 (4)", V(12, -1));
        if (day == 13)
        {
            Leaf(lotus, "荷叶8 (1)", V(3, -3));
            // The lotus function returns the pond itself, so 荷叶8 (x 0) and 荷叶9 (x 3) sit directly
            // under HideLevel2, and 荷叶9 gets the Pass.
            var h = Pond(level, "HideLevel2", V(0, -30), typeof(HideLevel2Camera), h2 => h2, "荷叶8", "荷叶9");
            // The flowers land at world x 1 on 荷叶8 and 3 - 0.9 = 2.1 on 荷叶9. A ride from 0 to 3
            // crosses both, which is why Day13HiddenPond expects two "+5".
            foreach (var (leaf, x) in new[] { ("荷叶8", 1f), ("荷叶9", -0.9f) })
                Trigger(h.Find(leaf), "Flower", V(x, 0), typeof(Animator), typeof(LeafFlower)).GetComponent<LeafFlower>().isHideLevel2 = true;
        }
        if (day == 9)
        {
            // Moves the start and the first two leaves down to y -2.49 so they share a row with
            // 荷叶8 (3). 荷叶Finish stays at (6, 0).
            level.Find("palyer").localPosition = new Vector3(0, -2.49f, -1);
            lotus.Find("荷叶1").localPosition = V(0, -2.49f);
            lotus.Find("荷叶2").localPosition = V(3, -2.49f);
            Leaf(lotus, "荷叶8 (3)", V(6, -2.49f));
            Leaf(lotus, "荷叶7 (1)", V(12, -6));
            // Leaves go under HideLevel1/LotusLeaf at local x 0, 3 and 6. The next two lines then
            // pull 荷叶6 (1) to x 2.8 and HideFinish to (4.4, -4.4).
            var h = Pond(level, "HideLevel1", V(40, 0), typeof(HideLevel1Camera), h1 => At(h1, "LotusLeaf").transform, "荷叶1", "荷叶6 (1)", "HideFinish");
            h.Find("LotusLeaf/荷叶6 (1)").localPosition = V(2.8f, 0);
            h.Find("LotusLeaf/HideFinish").localPosition = V(4.4f, -4.4f);
            At(h, "AllFish").transform.localPosition = V(0, 1);
            // The FishInWater fish starts at the same local x 2.8 as 荷叶6 (1).
            At(h, "Fish", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FishInWater)).transform.localPosition = V(2.8f, 0);
            // Registers the prefab whose clone Day9HiddenPond expects under HideLevel1/AllFish.
            Host.Asset("Fish/PathFish").AddComponent<SpriteRenderer>();
        }
    }

    /// <summary>A hidden pond away from the day's leaves (before them, for FindWithTag): its camera, off, and leaves 3 apart, the last with the hidden finish.</summary>
    static Transform Pond(Transform level, string name, Vector3 at, Type follow, Func<Transform, Transform> lotus, params string[] leaves)
    {
        var h = At(level, name).transform;
        h.localPosition = at;
        h.SetAsFirstSibling();
        // The camera is tagged MainCamera, but its follow script is disabled and the object
        // inactive, so Camera.main stays Main Camera until the game turns this one on.
        var cam = At(h, name + "Camera", typeof(Camera), follow);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, -10);
        ((Behaviour)cam.GetComponent(follow)).enabled = false;
        cam.SetActive(false);
        GameObject leaf = null;
        // lotus(h) runs once per leaf. For day 9, At finds the LotusLeaf made on the first call,
        // so every leaf lands under one parent at x 0, 3, 6 and so on. leaf ends as the last one.
        for (int i = 0; i < leaves.Length; i++) leaf = Leaf(lotus(h), leaves[i], V(3 * i, 0));
        // The Pass sits at the last leaf's origin, tagged Finish and marked as the hidden finish.
        var pass = Trigger(leaf.transform, "Pass", V(0, 0), typeof(SpriteRenderer), typeof(Pass));
        pass.tag = "Finish";
        pass.GetComponent<Pass>().isHideLevelFinish = true;
        return h;
    }

    /// <summary>Steers with the arrow keys to the point (x, y) of t, braking as it nears, until done.</summary>
    static void Go(Transform t, float x, float y, Func<bool> done, float seconds = 20)
    {
        var body = P.GetComponent<Rigidbody2D>();
        Host.RunUntil(() =>
        {
            // The error is the wanted offset minus the current velocity, so the push shrinks and
            // reverses as speed builds. For example, 2 to the right at velocity 0.5 gives 1.5,
            // clamped to 1, while 0.3 to the right at velocity 0.5 gives -0.2, a brake. The offset
            // (x, y) is added in world space, not scaled or rotated by t.
            Vector2 e = (Vector2)(t.position + V(x, y) - P.position) - body.velocity;
            Host.axes["Horizontal"] = Mathf.Clamp(e.x, -1, 1);
            Host.axes["Vertical"] = Mathf.Clamp(e.y, -1, 1);
            return done();
        }, seconds);
        // Zeroes both axes so later frames don't keep steering.
        Host.axes["Horizontal"] = Host.axes["Vertical"] = 0;
    }

    /// <summary>Plays day 9 into its hidden finish and until its fish have brought 荷叶7 (1).</summary>
    static Transform Ride9()
    {
        Day(9);
        Level.Play(9);
        // The trigger reuses Build's Hide1 child under the controller, at local (3, -2.49).
        // Steering to x 4 crosses it, and !CanMove marks that the hidden jump began.
        Trigger(C.transform, "Hide1", V(3, -2.49f), typeof(HideFinish));
        Host.RunUntil(() => C.CanMove, 10);
        Go(C.transform, 4, -2.49f, () => !C.CanMove);
        Host.RunUntil(() => C.CanMove, 10);
        // Returns the day's 荷叶7 (1), which the fish carry from its prefab spot (12, -6).
        return F("9/LotusLeaf/荷叶7 (1)");
    }

    static string Story => GameObject.Find("Canvas/LevelStory/StoryText")?.GetComponent<Text>().text;

    [Fact]
    public void Day9HiddenPond()
    {
        var leaf7 = Ride9();
        // The fish have brought the leaf from (12, -6) up to (8.79, -2.49).
        Near(8.79f, -2.49f, leaf7);
        var fish0 = F("9/AllFish/Fish0");
        Near(8.52f, -3.67f, fish0);
        // Steers 1 left of the moved leaf until the Black overlay is found, i.e. the transition
        // started.
        Go(leaf7, -1, 0, () => GameObject.Find("Canvas/Black"));
        Assert.Equal(leaf7, P.parent);
        Host.Run(4);
        Host.RunUntil(() => C.CanMove, 10);
        Near(14.79f, -2.49f, leaf7);
        Near(13.46f, -2.65f, fish0);
        Assert.Equal("HideLevel1Camera", Camera.main.name);
        // The precision argument rounds both values to one decimal place.
        Assert.Equal(3, Camera.main.orthographicSize, 1);
        var pond = F("9/HideLevel1/LotusLeaf");
        // The droplet arrives on the pond's 荷叶1 at the pond's origin (40, 0).
        Near(40, 0, P);
        var fish = F("9/HideLevel1/Fish");
        // Passing x 43 reaches 荷叶6 (1) at 40 + 2.8, where the fish waits. From then on the fish
        // shares the droplet's x.
        Go(pond.Find("荷叶6 (1)"), 0.5f, 0, () => P.position.x > 43);
        Near(P.position.x, 0, fish);
        // 1.6 past 荷叶6 (1) is x 44.4. The droplet stops near 44.3 with the fish hidden.
        Go(pond.Find("荷叶6 (1)"), 1.6f, 0, () => !C.CanMove);
        Near(44.3f, 0, P);
        Assert.False(fish.gameObject.activeSelf);
        Host.Run(1);
        Assert.Equal("把鱼儿送到荷叶边缘", Story);
        Host.RunUntil(() => C.CanMove, 15);
        // HideFinish, placed at world (44.4, -4.4), has risen to y -2.9.
        Near(44.4f, -2.9f, pond.Find("HideFinish"));
        Near(45.04f, -1.68f, F("9/HideLevel1/AllFish/PathFish(Clone)"));
        Go(pond.Find("HideFinish"), 0, 0, () => !C.CanMove);
        Host.RunUntil(() => C.CanMove, 15);
        // After the hidden finish, the droplet is back on the day's 荷叶8 (3) with the main camera.
        // The pond is destroyed, HideLevel1 is saved as 1 and the skill button is usable again.
        Assert.Equal("荷叶8 (3)", P.parent.name);
        Assert.Equal("Main Camera", Camera.main.name);
        Assert.Null(F("9/HideLevel1"));
        Assert.Equal(1, PlayerPrefs.GetInt("HideLevel1"));
        Assert.True(UserFace.instance.skillGo.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Day13HiddenPond()
    {
        Day(13);
        Level.Play(13);
        // Reuses Build's Hide2 child. Steering to x 0.6 brings the droplet, scaled 0.3, onto the
        // trigger at 1.2.
        Trigger(C.transform, "Hide2", V(1.2f, 0), typeof(HideFinish));
        Host.RunUntil(() => C.CanMove, 10);
        Go(C.transform, 0.6f, 0, () => !C.CanMove);
        Host.RunUntil(() => C.CanMove, 10);
        Assert.Equal("HideLevel2Camera", Camera.main.name);
        Assert.Equal("荷叶8", P.parent.name);
        var skill = UserFace.instance.skillGo.GetComponent<Button>();
        // The skill button stays locked while in the hidden pond.
        Assert.False(skill.interactable);
        // Rides to 荷叶9, which holds the pond's Pass, until HideLevel2 is saved.
        Go(F("13/HideLevel2/荷叶9"), 0, 0, () => PlayerPrefs.HasKey("HideLevel2"));
        Host.RunUntil(() => C.CanMove && F("13/HideLevel2") == null, 10);
        var star = GameObject.Find("Canvas/UserFace/Star").transform;
        Assert.Equal(new[] { "+5", "+5" }, Enumerable.Range(0, star.childCount).Select(i => star.GetChild(i).GetComponent<Text>().text));
        Assert.Equal("荷叶8 (1)", P.parent.name);
        Assert.Equal("Main Camera", Camera.main.name);
        Assert.True(skill.interactable);
        Host.Run(3);
        // A second hidden finish where the droplet came back jumps again into the pond, now inactive.
        Trigger(P.parent, "Hide5", P.localPosition, typeof(HideFinish));
        Host.Run(4);
        Assert.Equal("荷叶8", P.parent.name);
        Assert.Equal("HideLevel2Camera", Camera.main.name);
    }

    [Theory]
    [InlineData(7, "荷叶6 (1)", 6, 0.93f, 4.76f, 5.82f)]
    [InlineData(20, "荷叶5 (4)", 7.97f, 5.58f, 9.44f, 4.49f)]
    public void FishScenes(int day, string leaf, float x, float y, float fishX, float fishY)
    {
        Day(day);
        Level.Play(day);
        // Day 7 reuses Build's Hide4 and day 20 reuses Hide3.
        Trigger(C.transform, "Hide" + (day == 7 ? 4 : 3), V(1.2f, 0), typeof(HideFinish));
        Host.RunUntil(() => C.CanMove, 10);
        Go(C.transform, 1, 0, () => AllFish.instance.AnimationFishList.Any());
        if (day == 7)
        {
            var fish0 = F("7/AllFish/Fish0");
            float low = 100;
            // Waits for fish0 to rise past 4.8, then records its lowest world y until control
            // returns. Because AllFish sits at y 1, this checks world rather than local y.
            Go(C.transform, 1, 0, () => fish0.position.y > 4.8f);
            Go(C.transform, 1, 0, () => { low = Math.Min(low, fish0.position.y); return C.CanMove; });
            Assert.Equal(2.75f, low, 2);
        }
        // Keeps pushing right for the full 10 seconds, then checks where the leaf and fish settled
        // and that the camera follows the droplet again.
        Go(C.transform, 1, 0, () => false, 10);
        Near(x, y, F(day + "/LotusLeaf/" + leaf));
        Near(fishX, fishY, F(day + "/AllFish/Fish0"));
        Assert.True(C.CanMove);
        Assert.Equal(P, Camera.main.GetComponent<CameraFollow2>().FollowTarget);
    }

    [Theory]
    [InlineData(8, false)]
    [InlineData(7, true)]
    [InlineData(9, true)]
    [InlineData(13, true)]
    [InlineData(20, true)]
    public void HideFinishActsOnceOnItsDays(int day, bool acts)
    {
        Day(day);
        Level.Play(day);
        // HideX is a new trigger placed on the droplet. Acting days deactivate it, and the test
        // expects three AnimationFish except on day 13, whose jump lands on the pond's 荷叶8.
        var hide = Trigger(C.transform, "HideX", P.position, typeof(HideFinish));
        Host.Run(4);
        Assert.Equal(acts, !hide.activeSelf);
        Assert.Equal(acts && day != 13 ? 3 : 0, AllFish.instance.AnimationFishList.Count);
        Assert.Equal(day == 13 ? "荷叶8" : "荷叶1", P.parent.name);
    }

    [Fact]
    public void TrappedFishTakenOnceAndFreedWhereNoLeafIsUnder()
    {
        var leaf7 = Ride9();
        Go(leaf7, -1, 0, () => GameObject.Find("Canvas/Black"));
        Host.Run(4);
        Host.RunUntil(() => C.CanMove, 10);
        var pond = F("9/HideLevel1/LotusLeaf");
        Go(pond.Find("荷叶6 (1)"), 0.5f, 0, () => P.position.x > 43);
        // Steers back to the pond's 荷叶1 for 4 seconds. The fish stays at the droplet's position.
        Go(pond.Find("荷叶1"), 0, 0, () => false, 4);
        Assert.Equal("荷叶1", P.parent.name);
        Near(P.position.x, P.position.y, F("9/HideLevel1/Fish"));
        Assert.True(C.CanMove);
        // 1.6 left of 荷叶1 is x 38.4, off every leaf. The test expects the droplet near 38.5 and
        // exactly one child under the pond's AllFish.
        Go(pond.Find("荷叶1"), -1.6f, 0, () => !C.CanMove);
        Near(38.5f, 0, P);
        Assert.Equal(1, F("9/HideLevel1/AllFish").childCount);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(13)]
    public void HiddenFinishByDay(int day)
    {
        Day(day);
        Level.Play(day);
        // One Pass marked as the hidden finish gives a different outcome per day. Day 8 shows the
        // result, day 9 sets AllFish.isFinish, and day 13 saves HideLevel2 and moves the droplet
        // to 荷叶8 (1).
        Trigger(C.transform, "PassX", P.position, typeof(SpriteRenderer), typeof(Pass)).GetComponent<Pass>().isHideLevelFinish = true;
        Host.Run(4);
        Assert.Equal(day == 8, C.isShowResult);
        Assert.Equal(day == 9, AllFish.instance.isFinish);
        Assert.Equal(day == 13 ? 1 : 0, PlayerPrefs.GetInt("HideLevel2"));
        Assert.Equal(day == 13 ? "荷叶8 (1)" : "荷叶1", P.parent.name);
    }

    [Theory]
    [InlineData(false, 0, 0)]
    [InlineData(true, 0, 1)]
    [InlineData(false, 1, 1)]
    public void LeafFlowerPaysInTheHiddenPondOrOnceSaved(bool hidden, int saved, int pays)
    {
        PlayerPrefs.SetInt("HideLevel2", saved);
        Level.Play(8);
        // A flower pays one Star child when it is marked for the hidden pond or when HideLevel2 is
        // already saved as 1, and none otherwise.
        Trigger(C.transform, "Flower", P.position, typeof(Animator), typeof(LeafFlower)).GetComponent<LeafFlower>().isHideLevel2 = hidden;
        Host.Run(3);
        Assert.Equal(pays, GameObject.Find("Canvas/UserFace/Star").transform.childCount);
    }

    [Fact]
    public void GuochangOnlyWhileTheDropletLives()
    {
        var leaf7 = Ride9();
        // Steers 1 short of the moved 荷叶7 (1) and expects the droplet dead, with no transition
        // overlay and the main camera kept.
        Go(C.transform, 7.8f, -2.49f, () => false, 10);
        Assert.False(C.isLive);
        Assert.Null(GameObject.Find("Canvas/Black"));
        Assert.Equal("Main Camera", Camera.main.name);
    }
}

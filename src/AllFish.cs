/*
 * Scripts the fish cutscenes of single levels. FishAnimation picks a coroutine by
 * LevelController's playing level (7, 9 or 20), and each coroutine collects the children tagged
 * AnimationFish into one shared list. The fish then swim to fixed local points through
 * SetDestination, while movement and camera following pass between the fish and the player. When
 * the player is alive, level 9 ends in GuoChangAnimation, which fades to black and moves the
 * player into the HideLevel1 scene. HideLevel1Animation later runs the sequence that fades back
 * and puts the player on a level 9 leaf. The fish list is only ever appended to, so its indices
 * follow the order of adding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AllFish : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last AllFish to wake is the one reachable through it.
    /// </summary>
    public static AllFish instance;
    /// <summary>
    /// Not set in this class; Level3Animation waits for it to become true before the fish's last
    /// swim.
    /// </summary>
    public bool isFinish;
    /// <summary>
    /// Fish driven by the coroutines, in the order they were added; the fixed indices used below
    /// need at least three entries, and four in Level3Animation.
    /// </summary>
    public List<GameObject> AnimationFishList = new List<GameObject>();
    /// <summary>
    /// Filled at the end of the level 9 cutscene so the transition can hide these objects together.
    /// </summary>
    List<GameObject> Level9Go = new List<GameObject>();
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Turns the object toward its target and tweens it there in local space over time seconds,
    /// keeping its own z. Vector3.Angle is unsigned (0 to 180), so the sign comes from the x
    /// offset: a target to the right gives a negative, clockwise z rotation. Example: from (0,0) to
    /// (1,1) the angle is 45, which becomes -45.
    /// </summary>
    public void SetDestination(GameObject go, Vector3 position, float time)
    {
        Vector3 newPosition = new Vector3(position.x, position.y, go.transform.localPosition.z);
        float angle = Vector3.Angle(Vector3.up, newPosition - go.transform.localPosition);
        angle = (newPosition.x - go.transform.localPosition.x) > 0 ? -(angle) : angle;
        go.transform.eulerAngles = new Vector3(0, 0, angle);

        LeanTween.moveLocal(go, newPosition, time);
    }

    /// <summary>
    /// The level checks don't overlap, so at most one coroutine starts, and any other level does
    /// nothing. The coroutines are started by name.
    /// </summary>
    public void FishAnimation()
    {
        //level20的动画
        if(LevelController.instance.playingLevel == 20)
        {
            StartCoroutine("Level20Animation");
        }
        if (LevelController.instance.playingLevel == 7)
        {
            StartCoroutine("Level7Animation");
        }
        if(LevelController.instance.playingLevel == 9)
        {
            StartCoroutine("Level9Animation");
        }
    }

    public void HideLevel1Animation()
    {
        // Starts the coroutine that drives the fish of the hidden level.
        StartCoroutine("Level3Animation");
    }

    /// <summary>
    /// Expects the three fish that Level9Animation added to be in the list already, so the fish
    /// spawned here lands at index 3 and becomes the camera target.
    /// </summary>
    IEnumerator Level3Animation()
    {
        // The player is frozen and its velocity zeroed through SendMessage before the camera
        // switches to the new fish.
        LevelController.instance.CanMove = false;
        LevelController.instance.PlayerGo.SendMessage("SetVelocityZero");
        //生成小鱼
        GameObject go = GameObject.Instantiate(Resources.Load("Fish/PathFish") as GameObject,LevelController.instance.PlayerTr.position,Quaternion.identity);
        // Parenting under the hidden level's fish group puts the local targets below into that
        // group's space.
        go.transform.SetParent(GameObject.Find("2DGame/LevelPrefabs9/HideLevel1/AllFish").transform);
        Camera.main.GetComponent<HideLevel1Camera>().followTarget = go.transform;
        AnimationFishList.Add(go);

        // At first only the new fish moves; the 3.5 s wait outlasts its 2 s swim before all four
        // regroup over 5 s.
        SetDestination(AnimationFishList[3], new Vector3(10.57f,0.56f,0), 2f);
        yield return new WaitForSeconds(3.5f);
        SetDestination(AnimationFishList[0], new Vector3(3.94f, -4.38f, 0), 5f);
        SetDestination(AnimationFishList[1], new Vector3(3.39f, -4.09f, 0), 5f);
        SetDestination(AnimationFishList[2], new Vector3(4.58f, -4.52f, 0), 5f);
        SetDestination(AnimationFishList[3], new Vector3(5.04f, -4.18f, 0), 5f);
        yield return new WaitForSeconds(5f);

        // The parent of the object tagged Finish gets a LeafMoveSingle with a 2 s duration and a
        // target 1.5 units higher. The upright fish rise by the same 1.5 over 2 s.
        GameObject finish = GameObject.FindWithTag("Finish").transform.parent.gameObject;
        finish.AddComponent<LeafMoveSingle>();
        finish.GetComponent<LeafMoveSingle>().Duration = 2;
        finish.GetComponent<LeafMoveSingle>().Destination = new Vector3(finish.transform.localPosition.x, finish.transform.localPosition.y + 1.5f, finish.transform.localPosition.z);
        foreach (GameObject go2 in AnimationFishList)
        {
            go2.transform.localEulerAngles = Vector3.zero;
            LeanTween.moveLocalY(go2, go2.transform.localPosition.y + 1.5f, 2f);
        }
        yield return new WaitForSeconds(2f);

        // Control and the camera go back to the player, then the coroutine waits with no time
        // limit for isFinish.
        LevelController.instance.CanMove = true;
        Camera.main.GetComponent<HideLevel1Camera>().followTarget = LevelController.instance.PlayerTr;
        yield return new WaitUntil(() => isFinish == true);

        SetDestination(AnimationFishList[0], new Vector3(5.55f, -2.37f, 0), 1f);
        SetDestination(AnimationFishList[1], new Vector3(5.7f, -1.9f, 0), 1f);
        SetDestination(AnimationFishList[2], new Vector3(5.69f, -1.47f, 0), 1f);
        SetDestination(AnimationFishList[3], new Vector3(5.64f, -1.02f, 0), 1f);

        yield return new WaitForSeconds(1f);
        // The finish object and every fish shift by the same (-10, -2.8) over 5 s, so they keep
        // formation.
        LeanTween.moveLocal(finish, new Vector3(finish.transform.localPosition.x-10f, finish.transform.localPosition.y-2.8f, finish.transform.localPosition.z), 5f);
        foreach (GameObject go2 in AnimationFishList)
        {
            go2.transform.localEulerAngles = new Vector3(0,0,90);
            LeanTween.moveLocal(go2, new Vector3(go2.transform.localPosition.x - 10f, go2.transform.localPosition.y-2.8f, go2.transform.localPosition.z), 5f);
        }
        // 4.5 s is shorter than the 5 s move, so the fade starts while they are still moving.
        yield return new WaitForSeconds(4.5f);

        //淡入 淡出
        PlayerPrefs.SetInt("HideLevel1", 1);
        GameObject hideLevel1 = GameObject.Find("2DGame/LevelPrefabs9/HideLevel1");
        Transform player = LevelController.instance.PlayerTr;
        GameObject camera1 = hideLevel1.transform.Find("HideLevel1Camera").gameObject;
        GameObject black = GameObject.Find("Canvas").transform.Find("Black").gameObject;
        // The first child of Black is hidden for this fade only; guochangAnimation leaves it as it
        // is.
        black.transform.GetChild(0).gameObject.SetActive(false);
        black.SetActive(true);

        // Cameras are swapped and the player is re-parented in the fade-in's completion callback,
        // while the screen is fully black. The skill button regains interaction here after
        // guochangAnimation disabled it.
        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 1f, 1f).setOnComplete(()=> {
            GameObject.Find("CameraArray").transform.Find("Main Camera").gameObject.SetActive(true);
            camera1.SetActive(false);
            player.SetParent(GameObject.Find("2DGame/LevelPrefabs9/LotusLeaf/荷叶8 (3)").transform);
            player.localPosition = new Vector3(1.27f, -1.06f, -1);
            UserFace.instance.skillGo.GetComponent<Button>().interactable = true;
        });

        // 2 s covers the 1 s fade-in plus a 1 s hold before the 1 s fade-out.
        yield return new WaitForSeconds(2f);

        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 0f, 1f).setOnComplete(() =>
        {
            black.SetActive(false);
        });

        LevelController.instance.CanMove = true;

        hideLevel1.SetActive(false);
    }

    /// <summary>
    /// Collects the tagged fish, swims three of them in, then sends them off for 6 s while a lotus
    /// leaf is tweened along with them. The player is not frozen in this sequence.
    /// </summary>
    IEnumerator Level20Animation()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).CompareTag("AnimationFish"))
            {
                AnimationFishList.Add(transform.GetChild(i).gameObject);
            }
        }
        //开始动画
        SetDestination(AnimationFishList[0], new Vector3(15.08f, -1.3f, 0), 3f);
        SetDestination(AnimationFishList[1], new Vector3(13.85f, -1.83f, 0), 3f);
        SetDestination(AnimationFishList[2], new Vector3(14.45f, -1.58f, 0), 3f);

        yield return new WaitForSeconds(3f);

        foreach (GameObject fish in AnimationFishList)
        {
            // This 34 degree pose holds only for the 0.5 s pause, because SetDestination sets a
            // new heading.
            fish.transform.localEulerAngles = new Vector3(0, 0, 34);
        }

        yield return new WaitForSeconds(0.5f);

        SetDestination(AnimationFishList[0], new Vector3(9.44f, 4.49f, 0), 6f);
        SetDestination(AnimationFishList[1], new Vector3(8.21f, 3.96f, 0), 6f);
        SetDestination(AnimationFishList[2], new Vector3(8.81f, 4.21f, 0), 6f);

        // The leaf gets an absolute target that includes z 26 instead of keeping its own z.
        LeanTween.moveLocal(GameObject.Find("2DGame/LevelPrefabs20/LotusLeaf/荷叶5 (4)"), new Vector3(7.97f, 5.58f, 26), 6);

    }
    
    IEnumerator Level7Animation()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).CompareTag("AnimationFish"))
            {
                AnimationFishList.Add(transform.GetChild(i).gameObject);
            }
        }
        // The camera follows the first fish while the player is frozen.
        Camera.main.GetComponent<CameraFollow2>().FollowTarget = AnimationFishList[0].transform;
        LevelController.instance.CanMove = false;
        LevelController.instance.PlayerGo.SendMessage("SetVelocityZero");

        SetDestination(AnimationFishList[0], new Vector3(4.76f, 3.82f, 0), 1.5f);
        SetDestination(AnimationFishList[1], new Vector3(5.4f, 3.76f, 0), 1.5f);
        SetDestination(AnimationFishList[2], new Vector3(5.98f, 3.53f, 0), 1.5f);

        yield return new WaitForSeconds(1.5f);

        // The fish turn to 180 and sink 2.07 units over 3 s with the leaf. Control and the camera
        // go back to the player when the leaf's tween completes.
        foreach(GameObject go in AnimationFishList)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, 180);
            LeanTween.moveLocalY(go, go.transform.localPosition.y - 2.07f, 3f);
        }
        LeanTween.moveLocalY(GameObject.Find("2DGame/LevelPrefabs7/LotusLeaf/荷叶6 (1)"), GameObject.Find("2DGame/LevelPrefabs7/LotusLeaf/荷叶6 (1)").transform.localPosition.y - 2.07f, 3f).setOnComplete(()=> {
            LevelController.instance.CanMove = true;
            Camera.main.GetComponent<CameraFollow2>().FollowTarget = LevelController.instance.PlayerTr;
        });

        yield return new WaitForSeconds(3f);

        // The fish return to their first stopping points raised by 1 unit, over 3 s.
        foreach(GameObject go in AnimationFishList)
        {
            SetDestination(AnimationFishList[0], new Vector3(4.76f, 4.82f, 0), 3f);
            SetDestination(AnimationFishList[1], new Vector3(5.4f, 4.76f, 0), 3f);
            SetDestination(AnimationFishList[2], new Vector3(5.98f, 4.53f, 0), 3f);
        }
        
    }

    /// <summary>
    /// Swims three fish in, turns them to 35 degrees, then brings them up with a lotus leaf. It
    /// then waits for the player to land on that leaf before carrying both off to the right.
    /// </summary>
    IEnumerator Level9Animation()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).CompareTag("AnimationFish"))
            {
                AnimationFishList.Add(transform.GetChild(i).gameObject);
            }
        }
        Camera.main.GetComponent<CameraFollow2>().FollowTarget = AnimationFishList[0].transform;
        LevelController.instance.CanMove = false;
        LevelController.instance.PlayerGo.SendMessage("SetVelocityZero");

        SetDestination(AnimationFishList[0], new Vector3(9.77f, -5.45f, 0), 2.5f);
        SetDestination(AnimationFishList[1], new Vector3(10.22f, -5.34f, 0), 2.5f);
        SetDestination(AnimationFishList[2], new Vector3(10.73f, -5.18f, 0), 2.5f);

        yield return new WaitForSeconds(2.5f);

        foreach (GameObject go in AnimationFishList)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, 35);
        }
        SetDestination(AnimationFishList[0], new Vector3(8.52f, -3.67f, 0), 3f);
        SetDestination(AnimationFishList[1], new Vector3(8.97f, -3.56f, 0), 3f);
        SetDestination(AnimationFishList[2], new Vector3(9.48f, -3.4f, 0), 3f);
        LeanTween.moveLocal(GameObject.Find("2DGame/LevelPrefabs9/LotusLeaf/荷叶7 (1)"), new Vector3(8.79f, -2.49f, 26), 3f);

        yield return new WaitForSeconds(3f);

        LevelController.instance.CanMove = true;
        Camera.main.GetComponent<CameraFollow2>().FollowTarget = LevelController.instance.PlayerTr;

        // Waits with no time limit until the player's parent is the leaf named 荷叶7 (1), meaning
        // the player is standing on it.
        yield return new WaitUntil(() => LevelController.instance.PlayerTr.parent.name == "荷叶7 (1)");

        yield return new WaitForSeconds(0.5f);

        SetDestination(AnimationFishList[0], new Vector3(7.46f, -2.65f, 0), 1f);
        SetDestination(AnimationFishList[1], new Vector3(7.57f, -3.01f, 0), 1f);
        SetDestination(AnimationFishList[2], new Vector3(7.7f, -3.43f, 0), 1f);


        yield return new WaitForSeconds(1f);

        // The player is parented to the leaf, so the fish, the leaf and the player all move 6
        // units right over 4 s.
        foreach(GameObject go in AnimationFishList)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, -90);
            LeanTween.moveLocal(go, new Vector3(go.transform.localPosition.x+6,go.transform.localPosition.y,go.transform.localPosition.z), 4f);
        }
        LeanTween.moveLocalX(GameObject.Find("2DGame/LevelPrefabs9/LotusLeaf/荷叶7 (1)"), GameObject.Find("2DGame/LevelPrefabs9/LotusLeaf/荷叶7 (1)").transform.localPosition.x + 6, 4);
        // The three fish and the leaf are stored so guochangAnimation can hide them once the
        // screen is black.
        Level9Go.Add(AnimationFishList[0]);
        Level9Go.Add(AnimationFishList[1]);
        Level9Go.Add(AnimationFishList[2]);
        Level9Go.Add(GameObject.Find("2DGame/LevelPrefabs9/LotusLeaf/荷叶7 (1)"));
        // 3.7 s is shorter than the 4 s move; the transition runs only if LevelController reports
        // the player alive.
        yield return new WaitForSeconds(3.7f);

        if (LevelController.instance.isLive)
        {
            GuoChangAnimation();
        }
    }

    public void GuoChangAnimation()
    {
        StartCoroutine("guochangAnimation");
    }

    /// <summary>
    /// Switches from level 9 into the hidden level behind a black fade. Disabling the AllFish
    /// component doesn't stop this coroutine, because Unity keeps running coroutines on an active
    /// object.
    /// </summary>
    IEnumerator guochangAnimation()
    {
        GameObject hideLevel1 = GameObject.Find("2DGame/LevelPrefabs9/HideLevel1");
        AllFish.instance.gameObject.GetComponent<AllFish>().enabled = false;
        hideLevel1.gameObject.SetActive(true);

        Transform player = LevelController.instance.PlayerTr;
        GameObject camera1 = hideLevel1.transform.Find("HideLevel1Camera").gameObject;
        GameObject black = GameObject.Find("Canvas").transform.Find("Black").gameObject;
        black.SetActive(true);

        // Under full black, the stored level 9 objects are hidden and the hidden level's camera is
        // turned on while the current main camera is turned off. The player is then placed on the
        // leaf 荷叶1 at local (0, 0, -1).
        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 1f, 1f).setOnComplete(() => {
            foreach (GameObject go in Level9Go)
            {
                go.SetActive(false);
            }
            camera1.SetActive(true);
            Camera.main.gameObject.SetActive(false);
            player.SetParent(hideLevel1.transform.Find("LotusLeaf/荷叶1"));
            player.localPosition = new Vector3(0, 0, -1);
        });

        yield return new WaitForSeconds(2f);

        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 0f, 1f).setOnComplete(() =>
        {
            black.SetActive(false);
        });

        // After the fade-out, the camera shows another leaf for 5 s while the player is frozen and
        // story text plays, then it follows the player again. The skill button stays disabled
        // until Level3Animation turns it back on.
        yield return new WaitForSeconds(1f);
        camera1.GetComponent<HideLevel1Camera>().enabled = true;
        camera1.GetComponent<HideLevel1Camera>().followTarget = hideLevel1.transform.Find("LotusLeaf/荷叶6 (1)");
        LevelController.instance.CanMove = false;
        UserFace.instance.skillGo.GetComponent<Button>().interactable = false;
        LevelStory.instance.HideLevel1Text();
        yield return new WaitForSeconds(5f);
        LevelController.instance.CanMove = true;
        camera1.GetComponent<HideLevel1Camera>().followTarget = player;
    }
}

/*
 * Spawns dew objects at random spots on the leaf this is attached to. AutoBornDew runs from Start,
 * optionally destroys existing dew children, then places zero to two new ones. On time levels,
 * Born also repeats every 15 seconds and RandomCount redraws allDew every 30. currentDew counts
 * spawned dew, with Born refusing to spawn at three or while paused. SecondsBornDew decrements the
 * count and may schedule another Born 15 seconds later.
 */
using UnityEngine;

public class RandomBornDew : MonoBehaviour {
    /// <summary>
    /// Only Born increments this and only SecondsBornDew decrements it.
    /// </summary>
    private float currentDew = 0;
    private float allDew;
    private float tempZ;
    public bool xiaoHuiOld = true;
    void Start () {
        AutoBornDew();
        if (LevelController.instance.isTimeLevel)
        {
            InvokeRepeating("Born", 15, 15);
            InvokeRepeating("RandomCount", 30, 30);
        }
    }
    void RandomCount()
    {
        // The integer overload excludes the upper bound, giving 0, 1 or 2; on level 2 a draw of 0
        // is raised to 1.
        allDew = Random.Range(0, 3);
        if (allDew == 0 && LevelController.instance.playingLevel==2)
        {
            allDew = 1;
        }
    }
    //time类型动态生成水滴
    void Born()
    {
        // Only dew that is spawned takes a slot, so paused or over-cap calls use up none.
        if (currentDew >= 3 || LevelController.instance.isPause)
            return;
        currentDew += 1;
        // Picks one of seven prefabs, numbered 1 to 7, since the upper bound is exclusive.
        int tempRandom = Random.Range(1, 8);
        var prefab = Resources.Load("Dew/水滴" + tempRandom) as GameObject;
        GameObject obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        Vector3 tempVec3 = obj.transform.localScale;
        // Starts at zero size and tweens up to the prefab's own scale over one second.
        obj.transform.localScale = Vector3.zero;
        LeanTween.scale(obj, tempVec3, 1);
        // Score scales with this leaf's x scale: a prefab score of 10 on a leaf scaled 1.5 gives
        // 15.
        obj.GetComponent<Dew>().Score = transform.localScale.x * prefab.GetComponent<Dew>().Score;
        RaycastHit2D leafCheck;
        RaycastHit2D dewCheck;
        do
        {
            // Each attempt moves the dew one hundredth further toward negative z, and tempZ keeps
            // growing across spawns, so every new dew sits at a distinct depth.
            tempZ += 0.01f;
            //在场景共抛生成的水滴坐标
            float tempX = Random.Range(-GetComponent<Renderer>().bounds.size.x / 2, GetComponent<Renderer>().bounds.size.x / 2);
            float tempY = Random.Range(-GetComponent<Renderer>().bounds.size.y / 2, GetComponent<Renderer>().bounds.size.y / 2);
            obj.transform.localPosition = new Vector3(tempX, tempY, -1 - tempZ);
            //关掉碰撞（这里要更新坐标）
            obj.transform.GetComponent<CircleCollider2D>().enabled = false;
            leafCheck = Physics2D.Raycast(obj.transform.position, obj.transform.forward, 100, LayerMask.GetMask("Leaf"));
            dewCheck = Physics2D.Raycast(obj.transform.position, obj.transform.forward, 100);
            if (dewCheck.transform && dewCheck.transform.name.Contains("水滴"))
            {
                Debug.Log(dewCheck.transform.name);
            }
        } while (!leafCheck.transform || leafCheck.transform.name != GetComponentInChildren<PolygonCollider2D>().name || (dewCheck.transform && dewCheck.transform.name.Contains("水滴")));
        //break的条件是发出的碰撞射线碰到此leaf的collider且不碰见别的水滴，循环生成位置条件为碰到其他leaf或水滴，或leaf的estimated碰到水滴
       
        obj.transform.GetComponent<CircleCollider2D>().enabled = true;
    }
    //在lfeaf中事先生成水滴，在水滴碰到玩家时调用，用来给当前水滴数量减一
    public void SecondsBornDew()
    {
        // A replacement is scheduled only while paused or alive; otherwise the slot is just freed.
        currentDew -= 1;
        if (LevelController.instance.isPause || LevelController.instance.isLive)
        {
            Invoke("Born", 15);
        }
    }
    public void AutoBornDew()
    {
        
        if (xiaoHuiOld)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.Contains("水滴"))
                {
                    // Removal goes through LevelController.DestroyGo rather than Destroy directly.
                    LevelController.instance.DestroyGo(transform.GetChild(i).gameObject);
                }
            }
        }
        
        // Zero to two dew at start, and each Born call still respects the cap of three.
        allDew= Random.Range(0, 3);
        for (int i = 0; i < allDew; i++)
        {
            Born();
        }
    }
}

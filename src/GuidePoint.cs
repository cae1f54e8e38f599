/*
 * Chain of guide markers that are siblings under one parent. Reaching a marker activates the next
 * sibling, optionally sets Talk text, plays a sound if the marker has children, and destroys the
 * marker. Arrows (isPoint false) blink without end and hide their sprite after four seconds. The
 * marker named "箭头3" does extra work when entered: it stops the player and enables three children
 * of the current level's LotusLeaf.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GuidePoint : MonoBehaviour
{
    public List<GameObject> AllPoint = new List<GameObject>();
    public int currentPointId;
    /// <summary>
    /// False for arrow markers, which enables the blinking in Start and the four-second timer in
    /// Update.
    /// </summary>
    public bool isPoint = true;//是否是点,如果是箭头默认为false
    public bool fourSecondsDestory = true;
    private float timer;//为箭头计时

    public bool isSetText = false;
    public int SetTextID = 0;
    // Use this for initialization
    void Start()
    {      
        // Every sibling, including this one, is added in order, so indexes in AllPoint match
        // sibling indexes. Each marker builds its own copy of the list.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            AllPoint.Add(transform.parent.GetChild(i).gameObject);
        }
        currentPointId = transform.GetSiblingIndex();   //第N个箭头
        if (!isPoint)
        {           
            // setRepeat(-1) repeats the fade-out without end, and each pass completes with a
            // one-second fade back in.
            LeanTween.alpha(gameObject, 0, 1f).setOnComplete(()=>
            {               
                LeanTween.alpha(gameObject, 1f, 1f);
            }).setRepeat(-1);
        }

    }


    private void Update()
    {       
        if (!isPoint)
        {
            timer += Time.deltaTime;
            // Only the renderer is disabled, so the collider and the chain logic still work after
            // the arrow disappears.
            if (timer>=4&&fourSecondsDestory)
            {
                transform.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // The last sibling has no successor to activate.
            if (currentPointId!=AllPoint.Count-1)
            {           
                AllPoint[currentPointId + 1].SetActive(true);
            }
            
            if (isSetText)
            {
                Talk.instance.SetText(SetTextID);
            }
            // Only markers with child objects play the arrival sound.
            if (transform.childCount!=0)
            {
                AudioControler.instance.PlaySound("到达指定位置音效");
                
            }
            LevelController.instance.DestroyGo(gameObject);
        }
    }

    /// <summary>
    /// 中心点碰撞
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Applies only to the object with this exact name. It enables children 3–5 of LotusLeaf's
        // second child in the level prefab named after playingLevel.
        if (transform.name == "箭头3" && other.CompareTag("Player"))
        {
            Talk.instance.SetText(SetTextID);
            if (currentPointId != AllPoint.Count - 1)
            {
                AllPoint[currentPointId + 1].SetActive(true);
            }
            PlayerMove._instance.SetVelocityZero();
            Debug.Log(GameObject.Find("2DGame/LevelPrefabs"+ LevelController.instance.playingLevel + "/LotusLeaf").transform.GetChild(1).name);
            GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/LotusLeaf").transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
            GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/LotusLeaf").transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
            GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/LotusLeaf").transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
            LevelController.instance.DestroyGo(gameObject);
        }
    }
}

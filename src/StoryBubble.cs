/*
 * Keeps this object on a bubble found under BJ and, after StartBubble, drains a fill image over
 * three seconds of fixed updates before hiding it through EndBubble.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoryBubble : MonoBehaviour {
    Transform PlayerBubbleTr;
    Image filled;
    bool isStart;
    // Use this for initialization
    void Start()
    {

        PlayerBubbleTr = GameObject.Find("BJ").transform.Find("玩家气泡");
        filled = transform.Find("Filled").GetComponent<Image>();
        filled.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        transform.position = PlayerBubbleTr.position;
        if (isStart)
        {
            // Subtracting fixedDeltaTime / 3 per step empties a full fill in three seconds.
            filled.fillAmount -= Time.fixedDeltaTime / 3;
            if (filled.fillAmount <= 0)
            {
                EndBubble();
            }
        }
    }

    public void StartBubble()
    {
        isStart = true;
        filled.fillAmount = 1;
        filled.gameObject.SetActive(true);
    }

    public void EndBubble()
    {
        filled.gameObject.SetActive(false);
        isStart = false;
    }
}

/*
 * Counts a level timer down from allTime once isStartTime is set. It shows whole seconds rounded
 * up and sets a fill amount between 0.073 and 0.935: with 15 s left of 30, the fill is 0.073 + 0.5
 * × 0.862 = 0.504. From 5 s left, the fill sprite becomes leftTenImage. At 0 or below, the text is
 * pinned to 0s and the countdown stops.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倒计时关卡计时脚本
/// </summary>
public class TimeHint : MonoBehaviour
{
    private Text leftTimeText;
    private Image filled;
    public float leftTime;
    private GameObject main;

    public float allTime = 30;
    public bool isStartTime=false;
    public Sprite leftTenImage;

    // Use this for initialization
    void Start()
    {
        main = transform.Find("Main").gameObject;

        leftTimeText = main.transform.Find("Text").GetComponent<Text>();
        filled = main.transform.Find("Filled").GetComponent<Image>();

        leftTimeText.text = allTime + "s";
        leftTime = allTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStartTime)
        {
            return;
        }

        if (leftTime <= 0)
        {
            leftTimeText.text = "0s";
            return;
        }

        if (leftTime <= 5)
        {
            filled.sprite = leftTenImage;
        }

        // leftTime can dip below 0 on the last frame; the next frame's check pins the text.
        leftTime -= Time.deltaTime;
        leftTimeText.text = Mathf.CeilToInt(leftTime) + "s";
        float ratio = leftTime / allTime;
        filled.fillAmount = 0.073f + ratio * 0.862f;
    }
}

/*
 * Labels a level button and drives its selection glow. The level number comes from the name minus
 * its first five characters. Start writes "第N天" plus a weather word into the LevelName text,
 * picked by which array holds N. The three arrays together hold 1 to 25 once each, so any other
 * number keeps its existing text. SetBgBroad starts the pulsing BgLight, and HideBgBroad stops and
 * hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelBroad : MonoBehaviour {
    public string LevelName;
    public int Level;
    //选关页面关卡描述的数组
    int[] yinArray = new int[] { 1, 4, 5, 7, 9, 12, 13, 16, 23, 20 };
    int[] yuArray = new int[] { 2, 6, 10, 17, 18, 21, 22 };
    int[] qingArray = new int[] { 3, 8, 11, 14, 15, 19, 24, 25 };

    private void Awake()
    {
        Level = int.Parse(transform.name.Remove(0, 5));
    }
    private void Start()
    {
        foreach (int i in yinArray)
        {
            if (int.Parse(transform.name.Remove(0, 5)) == i)
            {
                transform.Find("LevelName").GetComponent<Text>().text = "第" + Level + "天：多云";
            }
        }
        foreach (int i in yuArray)
        {
            if (int.Parse(transform.name.Remove(0, 5)) == i)
            {
                transform.Find("LevelName").GetComponent<Text>().text = "第" + Level + "天：雨天";
            }
        }
        foreach (int i in qingArray)
        {
            if (int.Parse(transform.name.Remove(0, 5)) == i)
            {
                transform.Find("LevelName").GetComponent<Text>().text = "第" + Level + "天：晴天";
            }
        }
    }
    //当选中该按钮时，按钮出现动画
    public void SetBgBroad()
    {
        transform.Find("BgLight").gameObject.SetActive(true);
        // Running tweens on BgLight are cancelled first, so selecting the button again does not
        // stack pulses.
        LeanTween.cancel(transform.Find("BgLight").gameObject);
        // BgLight pulses between 0.15 alpha and 150/255 (about 0.59), ping-ponging until
        // HideBgBroad stops and deactivates it.
        LeanTween.alpha(transform.Find("BgLight").GetComponent<RectTransform>(), 0.15f, 0.5f).setOnComplete(
        () =>
        {
            LeanTween.alpha(transform.Find("BgLight").GetComponent<RectTransform>(), 150.0f / 255, 0.5f);
        }
        ).setLoopPingPong();
    }
    //当该按钮没有被选中时，按钮不播放动画
    public void HideBgBroad()
    {
        // Cancelling before deactivation stops the looping tween from still driving the hidden
        // image.
        LeanTween.cancel(transform.Find("BgLight").gameObject);
        transform.Find("BgLight").gameObject.SetActive(false);
    }
}

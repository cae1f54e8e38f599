/*
 * Shows one of three children per circle, each found by a prefix plus the object's own name, so an
 * object named "3" needs Reward3, NoReward3 and Line3. SetActiveThis activates exactly one of
 * them. isOpen is true after SetReward or SetIndex and false after SetLine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CircleOrNo : MonoBehaviour {
    public int currentIndex;
    public GameObject reward;

    public GameObject noReward;

    public GameObject line;

    public bool isOpen;
    private void Awake()
    {
        reward = transform.Find("Reward" + transform.name).gameObject;
        noReward = transform.Find("NoReward" + transform.name).gameObject;
        line = transform.Find("Line" + transform.name).gameObject;
    }
    /// <summary>
    /// 判断圆是否点亮
    /// </summary>
    public void SetReward()
    {
        SetActiveThis(true, false, false);
        isOpen = true;
    }
    /// <summary>
    /// 判断圆是否点亮
    /// </summary>
    public void SetNoReward()
    {
        SetActiveThis(false, true, false);
    }
    /// <summary>
    /// 判断圆是否点亮
    /// </summary>
    public void SetLine()
    {
        SetActiveThis(false, false, true);
        isOpen = false;
    }
    /// <summary>
    /// 设置圆的三种状态的显示
    /// </summary>
    void SetActiveThis(bool value1,bool value2,bool value3)
    {
        reward.SetActive(value1);
        noReward.SetActive(value2);
        line.SetActive(value3);
    }
    /// <summary>
    /// 根据圆的序号设置圆是否点亮
    /// </summary>
    public void SetIndex(int Index)
    {
        // A circle lights when its index is at most SkinPanel.instance.currentProgress: with
        // progress 2, indexes 1 and 2 show Reward and index 3 shows NoReward.
        if (Index <= SkinPanel.instance.currentProgress)
        {
            SetReward();
        }
        else
        {
            SetNoReward();
        }
        isOpen = true;
    }
}

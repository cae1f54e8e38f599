/*
 * Pages the level list with Lean Touch swipes. A mostly horizontal swipe moves currentIdex one
 * page, clamped to 0 through 6, so ScrollBallValue must have entries up to index 6. Each swipe
 * sets targethorizontal from that list, and Update then eases the ScrollRect toward it. SetPage
 * jumps straight to a page without easing, and swipes are ignored while blockImage is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Touch;

public class AllLevelSwipe : MonoBehaviour {
    public List<float> ScrollBallValue = new List<float>();
    ScrollRect rect;
    public int currentIdex;
    float targethorizontal;
    Vector2 swipe;
    public GameObject blockImage;
    private void Awake()
    {
        rect = transform.GetComponent<ScrollRect>();
    }
    void Update()
    {
        // swipe keeps its last value, so easing runs every frame after the first swipe with a
        // nonzero x; before that, the position set directly by SetPage stays.
        if (swipe.x != 0)
        {
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, Time.deltaTime * 7);
        }   
    }
    public void OnFingerSwipe(LeanFinger finger)
    {
        if (blockImage.activeInHierarchy)
        {
            return;
        }
        swipe = finger.SwipeScreenDelta;
        // A swipe counts only when its x outweighs its y: (-50, 20) moves to the next page, while
        // (-10, 30) does nothing.
        if (swipe.x < -Mathf.Abs(swipe.y))
        {
            currentIdex++;
            if (currentIdex>6)
            {
                currentIdex = 6;
            }
            targethorizontal = ScrollBallValue[currentIdex];
            AudioControler.instance.PlaySound("Fanhui");
            Debug.Log("You swiped left!"+swipe.x);
        }
        if (swipe.x > Mathf.Abs(swipe.y))
        {
            Debug.Log("You swiped right!" + swipe.x);
            currentIdex--;
            if (currentIdex<0)
            {
                currentIdex = 0;
            }
            targethorizontal = ScrollBallValue[currentIdex];
            AudioControler.instance.PlaySound("Fanhui");
        }
    }
    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    /// <summary>
    /// 设置当前选择关卡的页数为指定参数
    /// </summary>
    public void SetPage(int value)
    {
        currentIdex = value;
        targethorizontal = ScrollBallValue[value];
        rect.horizontalNormalizedPosition = ScrollBallValue[value];
    }
}

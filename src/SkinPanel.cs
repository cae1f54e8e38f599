/*
 * Runs a six-skin picker. On enable it reads the saved three-star total, counts the skins it
 * unlocks against the thresholds 3, 6, 9, 12 and 15, and opens on the newest of them. Swipes and
 * the arrow buttons move currentShow by one. ShowReward keeps currentShow within 1–6 and redraws
 * the title, sprite, star cost, lock and use button. The circle rows on both sides shift one step,
 * with a flower spin. Using a skin saves it to PlayerPrefs, and two exclusive trail toggles save
 * "泡泡" or "彩虹"; the second stays locked unless PP.LevelUnLock is 3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Lean.Touch;

public class SkinPanel : MonoBehaviour
{
    public static SkinPanel instance;

    //第几关的解锁
    private Text titleText;
    //解锁条件三星的数量
    private Text describeText;
    //展示领取状态
    private Button stateText;
    //皮肤的图片
    private Image skinImage;
    //皮肤的图片可以动态改变
    public Sprite[] skinImageArray;
    //最多三星的数量
    private float currentThreeStarCount;
    //解锁所需的三星数
    private List<int> needThreeStarList = new List<int>();
    //当前使用的皮肤
    private int currentUse = 1;
    //正在显示的皮肤
    private int currentShow = 1;
    //当前解锁的进度
    public int currentProgress = 1;

    public GameObject[] allLeft;
    public GameObject[] allRight;
    public bool isGuiding;
    private GameObject flower;
    private GameObject paopao;
    private GameObject paopaoClose;
    private GameObject caihong;
    private GameObject caihongClose;

    void Awake()
    {
        // Each panel that wakes overwrites instance, so it refers to the most recent one.
        instance = this;
        // These are the costs for skins 2 to 6. Skin 1 is free, so skin n uses entry n - 2.
        needThreeStarList.Add(3);
        needThreeStarList.Add(6);
        needThreeStarList.Add(9);
        needThreeStarList.Add(12);
        needThreeStarList.Add(15);

        titleText = transform.Find("Main/Middle/TitleCount").GetComponent<Text>();
        describeText = transform.Find("Main/Middle/DescribetCount").GetComponent<Text>();
        stateText = transform.Find("Main/Middle/StateButton").GetComponent<Button>();
        skinImage = transform.Find("Main/Middle/SkinImage").GetComponent<Image>();
        flower = transform.Find("Bg/Flower").gameObject;
    }
    void Start()
    {
        // The introduction shows only on the first Start ever, because the flag is saved at once.
        if(PlayerPrefs.GetInt("isIntroduction",0) == 0)
        {
            transform.Find("Introduction").gameObject.SetActive(true);
            PlayerPrefs.SetInt("isIntroduction", 1);
        }
        else
        {
            transform.Find("Introduction").gameObject.SetActive(false);
        }
    }
    void OnEnable()
    {
        TuoWeiInit();
        currentThreeStarCount = PlayerPrefs.GetInt("currentThreeStarCount", 0);
        // The loop stops at the first threshold above the total. For example, 10 stars passes 3, 6
        // and 9 and stops at 12, so currentProgress becomes 2 + 2 = 4. With fewer than 3 stars
        // nothing is assigned and currentProgress keeps its field value.
        foreach (int i in needThreeStarList)
        {
            if (currentThreeStarCount >= i)
            {
                currentProgress = needThreeStarList.IndexOf(i) + 2;
            }
            else
                break;
        }
        transform.Find("Main/Down/Count").GetComponent<Text>().text = currentThreeStarCount + "";
        currentShow = currentProgress;
        currentUse = PlayerPrefs.GetInt("currentUse", 1);

        flower.transform.localEulerAngles = new Vector3(0, 0, 0);
        ShowReward(currentProgress);
        InitCircle(currentProgress);
        // The handler is added here and removed in OnDisable, so reopening the panel never
        // registers it twice and one swipe moves one step.
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }
    void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    //手指滑动回调
    private void OnFingerSwipe(LeanFinger finger)
    {
        if (isGuiding)
        {
            return;
        }
        // A swipe counts only when its horizontal part is larger than its vertical part. A
        // negative x moves to the next skin and a positive x to the previous one.
        Vector2 delta = finger.SwipeScreenDelta;
        //如果是像右滑的话
        if (delta.x < -Mathf.Abs(delta.y))
        {
            // currentShow can pass 6 or drop below 1 here; ShowReward then moves it back.
            currentShow += 1;
            ShowReward(currentShow);
            ShowAnimationLeft(currentShow);
        }
        //如果是左滑的话
        if (delta.x > Mathf.Abs(delta.y))
        {
            currentShow -= 1;
            ShowReward(currentShow);
            ShowAnimationRight(currentShow);
        }
    }
    //按右按钮的回调
    public void OnClickRight()
    {
        currentShow += 1;
        ShowReward(currentShow);
        ShowAnimationLeft(currentShow);
    }
    //按左按钮的回调
    public void OnClickLeft()
    {
        currentShow -= 1;
        ShowReward(currentShow);
        ShowAnimationRight(currentShow);
    }
    //展示领取奖励
    private void ShowReward(int index)
    {
        // An out-of-range index undoes the caller's step and leaves the display unchanged. For
        // example, pressing right on skin 6 makes currentShow 7, and this sets it back to 6.
        if (index > 6)
        {
            currentShow -= 1;
            return;
        }
        if (index < 1)
        {
            currentShow += 1;
            return;
        }
        titleText.text = index + "";
        // skinImageArray needs at least six sprites, one for each skin in order.
        skinImage.sprite = skinImageArray[index - 1];
        if (index == 1)
        {
            transform.Find("Main/Middle/Index1").gameObject.SetActive(true);
            describeText.gameObject.SetActive(false);
            transform.Find("Main/Middle/Describe").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Main/Middle/Index1").gameObject.SetActive(false);
            describeText.gameObject.SetActive(true);
            transform.Find("Main/Middle/Describe").gameObject.SetActive(true);
            describeText.text = needThreeStarList[index - 2] + "";
        }
        //如果解锁了
        if (index <= currentProgress)
        {
            //如果不是正在使用的皮肤的话出现使用按钮，反之隐藏
            if (index != currentUse)
            {
                // An unlocked skin shows the use button only when it is not the one in use. A
                // locked skin shows the lock and hides the button.
                stateText.gameObject.SetActive(true);
            }
            else
                stateText.gameObject.SetActive(false);
            transform.Find("Main/Middle/Lock").gameObject.SetActive(false);
        }
        //如果没有解锁的话。。。出现锁的图标，隐藏使用按钮
        else
        {
            transform.Find("Main/Middle/Lock").gameObject.SetActive(true);
            stateText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The left row gives numbers 1 to index to its first index circles and turns the rest into
    /// lines. The right row numbers its first 6 - index circles counting down from 6. For example,
    /// index 4 gives left 1–4 and right 6 and 5.
    /// </summary>
    private void InitCircle(int index)
    {
        for (int i = 0; i < allLeft.Length; i++)
        {
            if (i < index)//index 1-6
            {
                allLeft[i].GetComponent<CircleOrNo>().SetIndex(i + 1);
            }
            else
            {
                allLeft[i].GetComponent<CircleOrNo>().SetLine();
            }
        }
        for (int i = 0; i < allRight.Length; i++)
        {
            if (i < 6 - index)
            {
                allRight[i].GetComponent<CircleOrNo>().SetIndex(6 - i);
            }
            else
            {
                allRight[i].GetComponent<CircleOrNo>().SetLine();
            }
        }
    }
    private void ShowAnimationLeft(int index)
    {
        int current = 0;
        foreach (GameObject go in allLeft)
        {
            // When all six left circles are open, it returns before the sound and the spin.
            if (go.GetComponent<CircleOrNo>().isOpen)
            {
                current++;
            }
        }
        if (current == 6)
        {
            return;
        }


        AudioControler.instance.PlaySound("Fanhui");

        // The angle is reset before each step, so every step spins the flower from 0 to 90 degrees
        // instead of adding to the earlier turn.
        flower.transform.localEulerAngles = new Vector3(0, 0, 0);
        LeanTween.rotateZ(flower, flower.transform.localEulerAngles.z + 90, 0.3f);

        // This opens the next left circle and turns its mirror on the right into a line. For
        // example, with 4 open, left[4] gets 5 and right[1] becomes a line.
        allLeft[current].GetComponent<CircleOrNo>().SetIndex(current + 1);
        allRight[5 - current].GetComponent<CircleOrNo>().SetLine();
    }
    private void ShowAnimationRight(int index)
    {
        int current = 0;

        foreach (GameObject go in allRight)
        {
            if (go.GetComponent<CircleOrNo>().isOpen)
            {
                current++;
            }
        }
        // The right row holds at most five numbered circles, 6 down to 2, because skin 1 leaves
        // five open.
        if (current == 5)
        {
            return;
        }

        AudioControler.instance.PlaySound("Fanhui");

        flower.transform.localEulerAngles = new Vector3(0, 0, 0);
        LeanTween.rotateZ(flower, flower.transform.localEulerAngles.z - 90, 0.3f);

        // With 2 open, right[2] gets 4 and left[3] becomes a line, which keeps the two rows adding
        // up to six slots.
        allRight[current].GetComponent<CircleOrNo>().SetIndex(6 - current);
        allLeft[5 - current].GetComponent<CircleOrNo>().SetLine();
    }
    //使用皮肤
    public void UseSkin()
    {
        AudioControler.instance.PlaySound("UI点击1");
        // The choice is saved under both "currentUse" and "currentSkin"; OnEnable reads back only
        // "currentUse".
        PlayerPrefs.SetInt("currentUse", currentShow);
        stateText.gameObject.SetActive(false);
        currentUse = currentShow;
        PlayerPrefs.SetInt("currentSkin", currentShow);
        //如果是在限时关卡的时候，可以直接更换精灵
        if (Application.loadedLevelName == "Level1")
        {
            // Only the "Level1" scene updates the running level's skin right away.
            LevelController.instance.SetSkin(currentShow);
        }
    }
    public void CloseButtonClick()
    {

        // Closing works only in "Level1". The game resumes at once, and the panel is deactivated
        // only after its 0.3 s fade ends.
        if (Application.loadedLevelName == "Level1")
        {
            AudioControler.instance.PlaySound("UI点击1");
            LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0, 0.3f).setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
            Debug.Log("GameResume");
            LevelController.instance.GameResume();
        }
    }
    public void OnPaopaoClick()
    {
        // Each choice shows its own active image and the other choice's closed image, then saves
        // its name under "tuowei".
        paopao.SetActive(true);
        paopaoClose.SetActive(false);
        caihong.SetActive(false);
        caihongClose.SetActive(true);
        PlayerPrefs.SetString("tuowei", "泡泡");
    }
    public void OnCaihongClick()
    {
        paopao.SetActive(false);
        paopaoClose.SetActive(true);
        caihong.SetActive(true);
        caihongClose.SetActive(false);
        PlayerPrefs.SetString("tuowei", "彩虹");
    }
    private void TuoWeiInit()
    {
        paopao = transform.Find("Tuowei/paopao").gameObject;
        paopaoClose = transform.Find("Tuowei/paopaoClose").gameObject;
        caihong = transform.Find("Tuowei/caihong").gameObject;
        caihongClose = transform.Find("Tuowei/caihongClose").gameObject;
        // Any saved value other than "泡泡" is shown as the rainbow trail; with nothing saved, the
        // bubble trail is shown.
        if (PlayerPrefs.GetString("tuowei", "泡泡") == "泡泡")
        {
            paopao.SetActive(true);
            paopaoClose.SetActive(false);
            caihong.SetActive(false);
            caihongClose.SetActive(true);
        }
        else
        {
            paopao.SetActive(false);
            paopaoClose.SetActive(true);
            caihong.SetActive(true);
            caihongClose.SetActive(false);
        }
        // When PP.LevelUnLock is not 3, the rainbow trail is forced to its locked, closed look
        // with its button disabled, whatever was saved. The bubble images set above are left as
        // they are.
        if (PP.LevelUnLock != 3)
        {
            transform.Find("Tuowei/caihongLock").gameObject.SetActive(true);
            caihong.SetActive(false);
            caihongClose.SetActive(true);
            caihongClose.GetComponent<Button>().enabled = false;
        }
    }
}

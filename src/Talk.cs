/*
 * Runs scripted tutorial dialogue. Start fills TalkList with groups of lines chosen by
 * playingLevel or by scene name. SetText shows the line at currentNum and currentArrayNum in the
 * Main panel, stops player movement and restarts the Typewriter. While startTalk is set, clicks
 * advance through a group. After a group's last line the panel closes, currentNum moves to the
 * next group, and play resumes unless the level is paused. No group starts on its own; SetText
 * must be called to begin one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Talk : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is available to other components in their Start.
    /// </summary>
    public static Talk instance;
    private GameObject main;
    private Text talkText;

    /// <summary>
    /// Index of the current group in TalkList.
    /// </summary>
    private int currentNum = 0;
    /// <summary>
    /// Index of the line within the current group.
    /// </summary>
    private int currentArrayNum = 0;

    public bool startTalk = false;
    public bool endTalk = false;
    public List<string[]> TalkList = new List<string[]>();
    private float timer = 0;
    private float timer2 = 0;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

        // Level 1 gets six groups, indices 0 to 5. Index 3 matters, because NextTalk acts on group
        // 3 of level 1.
        if (LevelController.instance.playingLevel == 1)
        {
            string[] arrayA = new string[] { "欢迎来到荷露的指引关卡，在这里您将学习到荷露的基础操作玩法！", "现在我们利用手机重力感应控制露珠移动到下一片荷叶！" };
            string[] arrayB = new string[] { "做的好，我们继续控制露珠上下左右移动吧！" };
            string[] arrayС = new string[] { "很好，但是如果我们不慎落入水中就得重新开始游戏了！" };
            string[] arrayD = new string[] { "这里是关卡的终点，控制露珠走到这里任务就完成了！", "下面我们来控制露珠吃水珠吧,吃水珠会增加自己的体积和分数！" };
            string[] arrayE = new string[] { "每关结束后，都会有我们本关的星级判定，花朵数用来开启下一关并且累积成就！" };
            string[] arrayF = new string[] { "如果本关成绩判定小于两朵花，将开启下一关失败!" };
            TalkList.Add(arrayA);
            TalkList.Add(arrayB);
            TalkList.Add(arrayС);
            TalkList.Add(arrayD);
            TalkList.Add(arrayE);
            TalkList.Add(arrayF);
        }
        // This case keys on the scene name, not on playingLevel.
        if (Application.loadedLevelName == "HideLevel1")
        {
            string[] arrayA = new string[] { "快看，鱼儿被困到露珠里了。", "我们去解救它吧，那样会增加鱼儿对我们的好感度，对我们以后的旅行有帮助！" };
            TalkList.Add(arrayA);
        }
        if (LevelController.instance.playingLevel == 10)
        {
        }
        if (LevelController.instance.playingLevel == 21)
        {
            string[] arrayA = new string[] { "在倒计时关卡中，露珠会不断生成，走到传送点可以返回初始位置！", "我们要在规定时间内达到三星，终点会随机出现在一片荷叶上，快去发现它吧！" };
            TalkList.Add(arrayA);
        }
        if (LevelController.instance.playingLevel == 23)
        {
            string[] arrayA = new string[] { "在这类关卡中，你开始将获得最大体积，随着时间的推移，体积会慢慢减小直至死亡！", "但是，吃掉水珠会维持我们的体积!所以快速通关的同时也要注意吃水珠哦！" };
            TalkList.Add(arrayA);
        }

        main = transform.Find("Main").gameObject;

        talkText = main.transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// Shows the current line without moving the indices. NextTalk calls it after advancing
    /// currentArrayNum.
    /// </summary>
    public void SetText()//显示
    {
        if (!main.activeInHierarchy)
        {
            main.SetActive(true);
        }
        // As the last sibling, the dialogue draws above the other UI under the same parent.
        transform.SetAsLastSibling();
        LevelController.instance.CanMove = false;
        talkText.text = TalkList[currentNum][currentArrayNum];
        startTalk = true;
        // Turning the Typewriter off and on makes Unity call its OnDisable and then OnEnable for
        // the new text.
        talkText.GetComponent<Typewriter>().enabled = false;
        talkText.GetComponent<Typewriter>().enabled = true;
    }

    /// <summary>
    /// Starts group id from its first line. An id outside TalkList throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void SetText(int id)//显示
    {
        currentNum = id;
        currentArrayNum = 0;

        if (!main.activeInHierarchy)
        {
            main.SetActive(true);
        }
        transform.SetAsLastSibling();
        LevelController.instance.CanMove = false;
        talkText.text = TalkList[currentNum][currentArrayNum];
        startTalk = true;
        talkText.GetComponent<Typewriter>().enabled = false;
        talkText.GetComponent<Typewriter>().enabled = true;
    }

    void Update()
    {
        if (startTalk)
        {
            timer2 += Time.deltaTime;
            timer += Time.deltaTime;
            if (timer >= 5)
            {
            }
            // timer2 only counts while startTalk is true. A click less than 0.5 s after the
            // previous advance is ignored.
            if (Input.GetMouseButtonDown(0))
            {
                if (timer2 >= 0.5f)
                {
                    NextTalk();
                    timer2 = 0;
                }
            }
        }
    }
    private void NextTalk()
    {
        currentArrayNum++;

        // On level 1, reaching the second line of group 3 moves the player onto the first child of
        // LotusLeaf and enables the Finish collider.
        if (LevelController.instance.playingLevel == 1 && currentNum == 3 && currentArrayNum == 1)
        {
            LevelController.instance.PlayerTr.SetParent(GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/LotusLeaf").transform.GetChild(0));
            LevelController.instance.PlayerTr.transform.localPosition = new Vector3(0, 0, -1);
            GameObject.FindWithTag("Finish").GetComponent<CircleCollider2D>().enabled = true;
        }
        // A group is past its end once the line index exceeds its last entry; a two-line group
        // ends when currentArrayNum reaches 2.
        if (currentArrayNum > TalkList[currentNum].Length - 1)
        {
            currentNum++;
            currentArrayNum = 0;
            startTalk = false;
            endTalk = true;
            timer = 0;
            main.SetActive(false);
            // Camera follow is pointed back at the player when the group closes.
            Camera.main.GetComponent<CameraFollow2>().FollowTarget = LevelController.instance.PlayerTr;
            // If the level is paused, the countdown and movement stay off here.
            if (!LevelController.instance.isPause)
            {
                LeftTimeController.instance.StartTime();
                LevelController.instance.CanMove = true;
            }

            return;
        }
        timer = 0;
        SetText();
    }

    /// <summary>
    /// RightSlider is a separate message strip; showing it does not touch the dialogue state.
    /// </summary>
    public void ShowRightSlider(string value)
    {
        transform.SetAsLastSibling();
        transform.Find("RightSlider").gameObject.SetActive(true);
        transform.Find("RightSlider/Text").GetComponent<Text>().text = value;
    }
    public void HideRightSlider()
    {
        // Find returns null when RightSlider is missing, so hiding is skipped instead of throwing.
        if (transform.Find("RightSlider"))
        {
            transform.Find("RightSlider").gameObject.SetActive(false);
        }
    }
}

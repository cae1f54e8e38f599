/*
 * Tracks the level score as a fraction of a per-level maximum, fills star images, and triggers
 * star animations as the fraction crosses thirds. Start picks the maximum: 10000 on the two hidden
 * levels, else AllScore indexed by playingLevel minus one. AddPrecent adds points, schedules a
 * fill refresh 1.5 seconds later, and when the fraction reaches Section plays the matching star
 * animation on the player and moves Section up. JudgeStar converts the fraction into zero to three
 * stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
    public static Score instance;
    Slider scoreSlider;
    //当前分数百分比
    float currentPrecent=0;
    public float BeginScore=0;
    public float[] AllScore;
    float maxScore;
    /// <summary>
    /// Next threshold: 0.33, then 0.66, then 1.0, and 10 after the third star so no further
    /// animation fires.
    /// </summary>
    float Section = 0.33f;
    public Image[] OneStarImage;
    public Image[] TwoStarImage;
    public Image[] ThreeStarImage;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        if(Application.loadedLevelName == "HideLevel1" || Application.loadedLevelName == "HideLevel2")
        {
            maxScore = 10000;
        }else
        {
            // playingLevel is 1-based here, so AllScore needs at least that many entries.
            maxScore = AllScore[LevelController.instance.playingLevel - 1];
        }
        
        currentPrecent = BeginScore / maxScore;
    }
    void InvokeAddScore1()
    {
        // Stretches one third of the range to a full fill: a fraction of 0.2 gives 0.666.
        OneStarImage[0].GetComponent<Image>().fillAmount = currentPrecent * 3.33f;
    }
    void InvokeAddScore2()
    {
        // A fraction of 0.5 gives (0.5 - 0.33) * 3.33, about 0.566.
        TwoStarImage[0].GetComponent<Image>().fillAmount = (currentPrecent - 0.33f) * 3.33f;
        TwoStarImage[1].GetComponent<Image>().fillAmount = (currentPrecent - 0.33f) * 3.33f;
    }
    void InvokeAddScore3()
    {
        ThreeStarImage[0].GetComponent<Image>().fillAmount = (currentPrecent - 0.66f) * 3.33f;
        ThreeStarImage[1].GetComponent<Image>().fillAmount = (currentPrecent - 0.66f) * 3.33f;
    }
    /// <summary>
    /// 加分
    /// </summary>
    /// <param name="Score"></param>
    public void AddPrecent(float Score)
    {
        BeginScore += Score;
        Debug.Log("分数增加到:" + BeginScore);
        currentPrecent = BeginScore / maxScore;
        if (Section==0.33f){
            // The refresh is chosen by Section before this call advances it, so the star just
            // completed still gets its final fill; the invoked method reads currentPrecent when it
            // runs.
            Invoke("InvokeAddScore1",1.5f);
        }
         if (Section==0.66f){
            Invoke("InvokeAddScore2",1.5f);
        }
        if (Section == 1f){
            Invoke("InvokeAddScore3",1.5f);
        }
        // Only one threshold is handled per call: an add that jumps past two thresholds plays only
        // the next animation, and the other waits for a later call.
        if (currentPrecent >= Section)
        {
            
            if (Section == 0.33f)
            {
                LevelController.instance.PlayerTr.Find("PlayerOneStar").GetComponent<PlayerBeginAnimation>().ShowOneStarAnimation();
                Section = 0.66f;
            }
            else if (Section == 0.66f)
            {
                LevelController.instance.PlayerTr.Find("PlayerTwoStar").GetComponent<PlayerBeginAnimation>().ShowTwoStarAnimation();
                Section = 1.0f;
            }
            else if (Section == 1f)
            {
                LevelController.instance.PlayerTr.Find("PlayerThreeStar").GetComponent<PlayerBeginAnimation>().ShowThreeStarAnimation();
                Section = 10f;
            }
        }
    }
    /// <summary>
    /// 判断星数
    /// </summary>
    /// <returns></returns>
    public int JudgeStar()
    {
        // Example: a fraction of 0.7 returns 2; anything below 0.33 returns 0.
        if (currentPrecent >= 0.33f && currentPrecent < 0.66f)
        {
            return 1;
        }
        else if (currentPrecent >= 0.66f && currentPrecent < 1f)
        {
            return 2;
        }
        else if (currentPrecent >= 1f)
        {
            return 3;
        }
        else
            return 0;
    }
}

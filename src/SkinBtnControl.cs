/*
 * Manages the skin button's reward hints, driven by the three-star count saved in PlayerPrefs.
 * Rewards sit at 3, 6, 9, 12 and 15 three-star levels, and HintReward holds the next milestone to
 * announce, defaulting to 3. On Start, reaching that milestone blinks the button, raises
 * HintReward by 3 and increments the saved message badge count. JudgeThreeStar spawns a RewardHint
 * prefab for the same match without advancing HintReward. SkinBtnClick pauses and opens the skin
 * panel; Close resumes and clears the badge.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkinBtnControl : MonoBehaviour
{
    public static SkinBtnControl instance;
    public GameObject skinBtn;
    int currentThreeStarCount;
    public GameObject skinPanel;
    public bool isShowReward = false;
    int[] needThreeStarList = new int[5] { 3, 6, 9, 12, 15 };
    int messageCount = 0;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // A saved count above zero shows the badge; otherwise CloseMessage also resets the saved
        // value to 0.
        messageCount = PlayerPrefs.GetInt("MessageCount", 0);
        if (messageCount > 0)
        {
            ShowMessage();
        }
        else
        {
            CloseMessage();
        }
        currentThreeStarCount = PlayerPrefs.GetInt("currentThreeStarCount", 0);
        for (int i = 0; i < needThreeStarList.Length; i++)
        {
            // Both values must equal the same milestone: a count of 6 with HintReward 6 matches
            // index 1, and HintReward becomes 9 so this hint is not repeated.
            if (currentThreeStarCount == needThreeStarList[i] && PlayerPrefs.GetInt("HintReward", 3) == needThreeStarList[i])
            {
                // Blinks the button by tweening its CanvasGroup alpha with repeating 0.6-second
                // fades.
                LeanTween.alphaCanvas(skinBtn.GetComponent<CanvasGroup>(), 0, 0.6f).setOnComplete(
                    () =>
                    {
                        LeanTween.alphaCanvas(skinBtn.GetComponent<CanvasGroup>(), 1, 0.6f);
                    }).setRepeat(10).setOnComplete(
                    () =>
                    {
                        skinBtn.GetComponent<CanvasGroup>().alpha = 1;
                }
                );
                PlayerPrefs.SetInt("HintReward", needThreeStarList[i] + 3);
                messageCount += 1;
                PlayerPrefs.SetInt("MessageCount", messageCount);
                ShowMessage();
            }
        }
    }

    void ShowMessage()
    {
        transform.Find("Message").gameObject.SetActive(true);
        transform.Find("Message/Count").GetComponent<Text>().text = messageCount + string.Empty;
    }

    /// <summary>
    /// Clears both the shown badge and the saved count.
    /// </summary>
    void CloseMessage()
    {
        transform.Find("Message").gameObject.SetActive(false);
        transform.Find("Message/Count").GetComponent<Text>().text = 0 + string.Empty;
        messageCount = 0;
        PlayerPrefs.SetInt("MessageCount", 0);
    }

    public void Close()
    {
        LevelController.instance.GameResume();
        if (transform.Find("Message").gameObject.activeInHierarchy)
        {
            CloseMessage();

        }
    }
    public void SkinBtnClick()
    {
        LevelController.instance.GamePause();
        AudioControler.instance.PlaySound("UI点击1");
        skinPanel.SetActive(true);
        LeanTween.alphaCanvas(skinPanel.GetComponent<CanvasGroup>(), 1, 0.3f);
    }
    public void JudgeThreeStar()
    {
        currentThreeStarCount = PlayerPrefs.GetInt("currentThreeStarCount", 0);
        for (int i = 0; i < needThreeStarList.Length; i++)
        {
            if (currentThreeStarCount == needThreeStarList[i] && PlayerPrefs.GetInt("HintReward", 3) == needThreeStarList[i])
            {
                GameObject rewardHint = Instantiate<GameObject>(Resources.Load<GameObject>("PublicPrefabs/RewardHint"));
                // currentShow is the 1-based milestone index: a count of 9 gives 3.
                rewardHint.GetComponent<RewardHint>().currentShow = i + 1;
            }
        }
    }
    public void OnClickCloseMessage()
    {
        // Hides the badge only; the saved count is kept, so the badge returns on the next Start.
        transform.Find("Message").gameObject.SetActive(false);
    }
}

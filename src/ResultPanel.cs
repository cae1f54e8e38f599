/*
 * Builds the end-of-level screen. Start fades in the root Bg on failure, slides the panel in,
 * wires the buttons and calls ShowResult. ShowResult shows either the Fail branch with deadReason
 * or the Succeed branch. On success, the star count from Score animates buds on the current-level
 * card (Level1), and the stars saved for the next level fill the next card (Level2), which stays
 * locked when none are saved. The next button advances a level when two or more stars were earned
 * and reloads otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ResultPanel : MonoBehaviour
{
    private Button selectLevelBtn;
    private Button nextLevelBtn;
    private Button againLevelBtn;
    private GameObject bg;
    public float RightSliderShowTimer = 0;
    /// <summary>
    /// Must be set before Start, which uses it to choose between the Fail and Succeed branches.
    /// </summary>
    public bool isLive = false;
    public bool isShow = false;
    public string deadReason;
    static UnityAction cr = null;

    // Use this for initialization
    void Start()
    {
        if(!isLive)
        {
            transform.root.Find("Bg").gameObject.SetActive(true);
            LeanTween.alpha(transform.root.Find("Bg").GetComponent<RectTransform>(),1,0.3f);
        }
        // Slides the panel to local x 0 over 0.8 s.
        LeanTween.moveLocalX(gameObject, 0, 0.8f);

        selectLevelBtn = transform.Find("Bg/Fail/SelectLevelBtn").GetComponent<Button>();
        againLevelBtn = transform.Find("Bg/Fail/AgainLevelBtn").GetComponent<Button>();
        nextLevelBtn = transform.Find("Bg/Succeed/Level1/NextLevelBtn").GetComponent<Button>();

        againLevelBtn.onClick.AddListener(() => { AgainLevelBtnClick(); });
        selectLevelBtn.onClick.AddListener(() => { SelectLevelBtnClick(); });
        nextLevelBtn.onClick.AddListener(() => { NextLevelBtnClick2(); });
        bg = transform.Find("Bg").gameObject;
        // Clicking the current-level card itself goes back to the AllLevel scene.
        transform.Find("Bg/Succeed/Level1").GetComponent<Button>().onClick.AddListener(() =>
        {
            LevelController.instance.ShowLoadingScene("AllLevel");
        });

        ShowResult();
    }

    public void ShowResult()
    {
        GameObject handsGo = transform.Find("Bg/HandsHint").gameObject;
        // Reads LevelController's isLive, not this panel's field. The PlayerPrefs key is written
        // at once, so the hands hint shows only on the first success.
        if (!PlayerPrefs.HasKey("HandsHintTime") && LevelController.instance.isLive)
        {
            PlayerPrefs.SetString("HandsHintTime", "hasValue");
            handsGo.SetActive(true);
            // With no loop count, the ping-pong keeps fading the hint between alpha 0 and 1 every
            // 0.6 s while it is shown.
            LeanTween.alphaCanvas(handsGo.GetComponent<CanvasGroup>(), 0, 0.6f).setOnComplete(() =>
            {
                LeanTween.alphaCanvas(handsGo.GetComponent<CanvasGroup>(), 1, 0.6f);
            }).setLoopPingPong();
        }
        else
        {
            handsGo.SetActive(false);
        }
        bg = transform.Find("Bg").gameObject;
        bg.SetActive(true);
        // Alpha is reset to 0 first, so the fade always starts from invisible, even if ShowResult
        // runs again.
        bg.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.alphaCanvas(bg.GetComponent<CanvasGroup>(), 1, 0.3f);
        transform.Find("Bg/Fail").gameObject.SetActive(!isLive);
        if (!isLive)
        {
            transform.Find("Bg/Fail/Reason").GetComponent<Text>().text = deadReason;
        }
        transform.Find("Bg/Succeed").gameObject.SetActive(isLive);

        // A failed run stops here; stars and the next-level card apply only to success.
        if (!isLive)
        {
            return;
        }
        // The cases below cover 0 to 3 stars. Any other value leaves mes empty and plays no sound.
        int star = Score.instance.JudgeStar();
        string mes = string.Empty;
        // With 0 or 1 star the next button is relabelled, and NextLevelBtnClick will reload
        // instead of advancing. With 2 stars, Bud1 opens now and Bud2 after 1.5 s. With 3 stars,
        // Bud3 follows 1.5 s later.
        switch (star)
        {
            case 0:
                AudioControler.instance.PlaySound("通关失败");
                mes = "未完成"; transform.root.Find("Bg").gameObject.SetActive(true);
                UIUtility.FindDeepChild<Text>(nextLevelBtn.gameObject, "Text").text = "重玩本关";

                LeanTween.alpha(transform.root.Find("Bg").GetComponent<RectTransform>(), 1, 1);
                break;
            case 1:
                mes = "未完成";
                SetStar("Bud1");
                AudioControler.instance.PlaySound("通关失败");
                UIUtility.FindDeepChild<Text>(nextLevelBtn.gameObject, "Text").text = "重玩本关";

                break;
            case 2:
                mes = "完成";
                SetStar("Bud1");

                StartCoroutine(Flowerstart(false));
                AudioControler.instance.PlaySound("Song_02");
                break;
            case 3:
                mes = "完成";
                SetStar("Bud1");
                StartCoroutine(Flowerstart(true));
                AudioControler.instance.PlaySound("Song_02");

                // Only a three-star result notifies SkinBtnControl.
                SkinBtnControl.instance.JudgeThreeStar();
                break;
        }
        // Key for the next level's saved stars: at playingLevel 4 it reads LevelStar5. A missing
        // key gives 0.
        int unlockStar = PlayerPrefs.GetInt("LevelStar" + (LevelController.instance.playingLevel + 1), 0);
        // Each saved star turns one bud of the next card into a flower. For example, 2 saved stars
        // open Bud1 and Bud2.
        switch (unlockStar)
        {
            case 0:
                break;
            case 1:
                SetFlower("Bud1");
                break;
            case 2:
                SetFlower("Bud1");
                SetFlower("Bud2");
                break;
            case 3:
                SetFlower("Bud1");
                SetFlower("Bud2");
                SetFlower("Bud3");
                break;
        }
        // With no saved stars the next card shows its Lock. NextLevelBtnClick later fades this
        // Lock to alpha 0.
        if (unlockStar == 0)
        {
            transform.Find("Bg/Succeed/Level2/Lock").gameObject.SetActive(true);
        }
        transform.Find("Bg/Succeed/Level1/LevelName").GetComponent<Text>().text = mes;
        transform.Find("Bg/Succeed/Level2/LevelName").GetComponent<Text>().text = GameController.instance.GetNum(LevelController.instance.playingLevel + 1);

    }

    /// <summary>
    /// Buds open 1.5 s apart. The second wait runs even when no third bud follows.
    /// </summary>
    IEnumerator Flowerstart(bool isThree)
    {
        yield return new WaitForSeconds(1.5f);
        SetStar("Bud2");
        yield return new WaitForSeconds(1.5f);
        if (isThree)
        {
            SetStar("Bud3");
        }
    }

    /// <summary>
    /// Swaps a bud on the current-level card for its Animation child. SetFlower does the same on
    /// the next card with its Flower child.
    /// </summary>
    private void SetStar(string bud)
    {
        transform.Find("Bg/Succeed/Level1/LevelBg/" + bud + "/Animation").gameObject.SetActive(true);
        transform.Find("Bg/Succeed/Level1/LevelBg/" + bud + "/Bud").gameObject.SetActive(false);
    }

    private void SetFlower(string bud)
    {
        transform.Find("Bg/Succeed/Level2/LevelBg/" + bud + "/Flower").gameObject.SetActive(true);
        transform.Find("Bg/Succeed/Level2/LevelBg/" + bud + "/Bud").gameObject.SetActive(false);

    }

    private void QuitBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击3");
        Application.Quit();
    }

    private void SelectLevelBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击3");
        LevelController.instance.ShowLoadingScene("AllLevel");
    }

    private void NextLevelBtnClick2()
    {
        // Hiding the button right after starting the coroutine stops a second click from starting
        // it again.
        StartCoroutine("NextLevelBtnClick");
        nextLevelBtn.gameObject.SetActive(false);
    }

    private IEnumerator NextLevelBtnClick()
    {
        AudioControler.instance.PlaySound("游戏主界面LOGO音效");

        // Stars are recomputed here. The threshold of 2 matches ShowResult, which relabels the
        // button for 0 or 1 star.
        int Star = Score.instance.JudgeStar();
        if (Star >= 2)
        {
            transform.Find("Bg/HandsHint").gameObject.SetActive(false);
            GameController.instance.playingLevel++;
            AsyncOperation ao = SceneManager.LoadSceneAsync("Level1");
            // The scene loads in the background but is held back from activating until the card
            // animation below has run, 2 s in all (0.5 + 0.5 + 1).
            ao.allowSceneActivation = false;
            LeanTween.moveLocalX(transform.Find("Bg/Succeed/Level1").gameObject, -850, 0.5f);
            yield return new WaitForSeconds(0.5f);
            LeanTween.moveLocalX(transform.Find("Bg/Succeed/Level2").gameObject, 0, 0.5f).setEaseOutBack();
            yield return new WaitForSeconds(0.5f);
            LeanTween.alpha(transform.Find("Bg/Succeed/Level2/Lock").GetComponent<RectTransform>(), 0, 0.7f);
            yield return new WaitForSeconds(1);
            // From level 7 on, activation is allowed only when PP.LevelUnLock is 3. Otherwise
            // LevelUnLock is set to 2 and AllLevel is loaded directly.
            if (GameController.instance.playingLevel >= 7)
            {
                if (PP.LevelUnLock == 3)
                {
                    ao.allowSceneActivation = true;
                }
                else
                {
                    PP.LevelUnLock = 2;
                    SceneManager.LoadScene("AllLevel");
                }
            }
            else
            {
                ao.allowSceneActivation = true;
            }
        }
        else
        {
            // With fewer than two stars, the Level1 scene is reloaded through the loading screen.
            LevelController.instance.ShowLoadingScene("Level1");
        }
    }

    private void AgainLevelBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击3");
        // The scene name is built from the level number; playingLevel 3 loads Level3.
        LevelController.instance.ShowLoadingScene("Level" + LevelController.instance.playingLevel);
        
    }
}

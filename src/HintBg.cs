/*
 * One-time hint panel per level. Show checks a PlayerPrefs flag: if the hint was already seen,
 * movement and the timer resume straight away. Otherwise the hint is marked as seen, movement and
 * clicks through are blocked, and InvokeShow fades the panel in after 0.5 s and starts a
 * level-specific coroutine. That coroutine animates the shared playerHint object and ends by
 * calling Hide. Hide runs only while isShow is true; it fades the panel out and resumes play
 * unless the game is paused. Update forces Hide whenever the game pauses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class HintBg : MonoBehaviour {

    public bool isShow;//是否显示

    private GameObject playerHint;


    private Text titleText;

	// Use this for initialization
	void Start () {
        // Found once by tag and shared by every level animation below.
        playerHint = GameObject.FindWithTag("playerHint");
        titleText = transform.Find("Title").GetComponent<Text>();
        
    }

    public void Show()
    {      
        // A value of 1 under "LevelHint" plus the level number means this hint was already shown.
        // In that case only movement and the countdown are restored.
        if (PlayerPrefs.GetInt("LevelHint" + LevelController.instance.playingLevel, 0) == 1)
        {
            if (!LevelController.instance.isPause)
            {
                LevelController.instance.CanMove = true;
                LeftTimeController.instance.StartTime();
              

            }
            return;
            
        }
        // The flag is saved before the animation plays, so a hint closed early still counts as
        // seen.
        PlayerPrefs.SetInt("LevelHint" + LevelController.instance.playingLevel, 1);
        isShow = true;
        LevelController.instance.CanMove = false;
        transform.GetComponent<CanvasGroup>().blocksRaycasts = true;
        // Started by name so that Hide can stop it with StopCoroutine("InvokeShow"). Level
        // coroutines started later are not stopped, which is why they check isShow.
        StartCoroutine("InvokeShow");
    }

    IEnumerator InvokeShow()
    {
        yield return new WaitForSeconds(0.4f);       
        AudioControler.instance.PlaySound("HintSound1");
        yield return new WaitForSeconds(0.1f);
        // Alpha is reset to 0 so the fade always starts from invisible.
        transform.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.5f);
        HintAnimation();
    }

    public void Hide()
    {
        if (!isShow)
        {
            return;
        }
        isShow = false;
        StopCoroutine("InvokeShow");
        AudioControler.instance.PlaySound("ExitButton");
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0, 0.5f);
        transform.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // While paused, movement and the timer stay stopped after hiding.
        if (!LevelController.instance.isPause)
        {
            LevelController.instance.CanMove = true;
            LeftTimeController.instance.StartTime();
        }
    }

    private void Update()
    {
        // Hide returns early once isShow is false, so calling it every paused frame only acts
        // once.
        if (LevelController.instance.isPause)
        {
            Hide();
        }
    }

    /// <summary>
    /// Only levels 1–5, 14, 15 and 19 start a coroutine; level 19 uses HintAnimationLevel23. In any
    /// other level nothing here calls Hide.
    /// </summary>
    public void HintAnimation()
    {
        if (LevelController.instance.playingLevel == 1)
        {
            titleText.text = "新天气 • 多云";
            StartCoroutine("HintAnimationLevel1");
        }
        if (LevelController.instance.playingLevel == 2)
        {
            transform.Find("TimeHint").gameObject.SetActive(true);
            transform.Find("TimeHint").GetComponent<TimeHint>().isStartTime = true;
            titleText.text = "新天气 • 雨天";
            StartCoroutine("HintAnimationLevel2");
        }
        if (LevelController.instance.playingLevel == 3)
        {
            titleText.text = "新天气 • 晴天";
            LeanTween.alpha(transform.Find("SunImage").GetComponent<RectTransform>(), 1f, 1.5f);
            StartCoroutine("HintAnimationLevel3");
        }
        if (LevelController.instance.playingLevel == 4)
        {          
            StartCoroutine("HintAnimationLevel4");
        }
        if (LevelController.instance.playingLevel == 5)
        {
            StartCoroutine("HintAnimationLevel5");
        }
        if (LevelController.instance.playingLevel == 14)
        {
            StartCoroutine("HintAnimationLevel14");
        }
        if (LevelController.instance.playingLevel == 15)
        {
            StartCoroutine("HintAnimationLevel15");
        }
        if (LevelController.instance.playingLevel == 19)
        {
            StartCoroutine("HintAnimationLevel23");
        }
    }

    /// <summary>
    /// Waits a total of 4 s before closing.
    /// </summary>
    IEnumerator HintAnimationLevel1()
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(0.5f);        
        
        yield return new WaitForSeconds(2.5f);
        if (isShow)
        {
            Hide();
        }
    }

    /// <summary>
    /// The hint moves for 4 s, then shrinks and fades; the panel closes at 1 + 4 + 0.4 + 0.5 + 2.5
    /// = 8.4 s.
    /// </summary>
    IEnumerator HintAnimationLevel2()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocal(playerHint, new Vector3(2.88f, -0.45f, 0), 4f);       

        yield return new WaitForSeconds(4f);
        LeanTween.scale(playerHint.gameObject, Vector3.one * 0.2f, 0.5f).setOnComplete(() =>
        {          
            LeanTween.alpha(playerHint.gameObject, 0, 0.3f);
        });
        LeanTween.scale(GameObject.Find("AllHintLevel/HintLevel2/LotusLeaf/荷叶Finish/水"), Vector3.one * 0.9f, 0.8f);
        yield return new WaitForSeconds(0.4f);
        
        if (isShow)
        {
            AudioControler.instance.PlaySound("HintSound2");
        }
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(2.5f);
        if (isShow)
        {
            Hide();
        }
    }

    /// <summary>
    /// The hint shrinks over 6 s, then fades; the level canvas fades in at 7.5 s and the panel
    /// closes at 10 s.
    /// </summary>
    IEnumerator HintAnimationLevel3()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.scale(playerHint, Vector3.one * 0.2f, 6f);        
        yield return new WaitForSeconds(6f);
        LeanTween.alpha(playerHint, 0, 0.3f);
        if (isShow)
        {
            AudioControler.instance.PlaySound("通关失败");
        }
        yield return new WaitForSeconds(0.5f);
        LeanTween.alphaCanvas(AllHintLevel.instance.GetHintLevel(3).Find("HintLevel3Canvas/Main").gameObject.GetComponent<CanvasGroup>(), 1f, 0.5f);
        yield return new WaitForSeconds(2.5f);
        if (isShow)
        {
            Hide();
        }
    }

    /// <summary>
    /// The second move starts at 6 s and ends at 11 s with the sound; the panel closes at 12.5 s.
    /// </summary>
    IEnumerator HintAnimationLevel4()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocalX(playerHint, -2.6f, 1f);
        yield return new WaitForSeconds(5f);
        LeanTween.moveLocalX(playerHint, 4f, 5f).setOnComplete(()=> 
        {
            if (isShow)
            {
                AudioControler.instance.PlaySound("HintSound2");
            }            
        });
        yield return new WaitForSeconds(6f+0.5f);
        if (isShow)
        {
            Hide();
        }        
    }

    /// <summary>
    /// During the middle move the hint is parented to "荷叶6" so it travels with that leaf. It is
    /// then moved back under HintLevel5. Its moveLocalX targets are in the current parent's space.
    /// The panel closes at 10 s.
    /// </summary>
    IEnumerator HintAnimationLevel5()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocalX(playerHint, -2.6f, 1f);      
        yield return new WaitForSeconds(3f);
        LeanTween.moveLocalX(playerHint, -1.6f, 0.5f).setOnComplete(()=> 
        {
            playerHint.transform.SetParent(GameObject.Find("AllHintLevel/HintLevel5/LotusLeaf/荷叶6").transform);         
        });
        yield return new WaitForSeconds(0.5f);
        LeanTween.moveLocalX(playerHint, 2f, 2f);
        yield return new WaitForSeconds(2f);
        playerHint.transform.SetParent(GameObject.Find("AllHintLevel/HintLevel5").transform);
        LeanTween.moveLocalX(playerHint, 4f, 2f).setOnComplete(() =>
        {
            if (isShow)
            {
                AudioControler.instance.PlaySound("HintSound2");
            }
        });
        yield return new WaitForSeconds(2+1.5f);
        if (isShow)
        {
            Hide();
        }
    }

    /// <summary>
    /// Sinks the leaf immediately and closes after 5 s.
    /// </summary>
    IEnumerator HintAnimationLevel14()
    {
        GameObject.Find("AllHintLevel/HintLevel14/LotusLeaf/荷叶6").GetComponent<LeafSink>().Sink();
        yield return new WaitForSeconds(5f);
        if (isShow)
        {
            Hide();
        }
    }

    /// <summary>
    /// The leaf sinks at 2.7 s, the second move ends with the sound at 5.9 s, and the panel closes
    /// at 10.22 s.
    /// </summary>
    IEnumerator HintAnimationLevel15()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocalX(playerHint, -2.35f, 1.7f);
        yield return new WaitForSeconds(1.7f);
        GameObject.Find("AllHintLevel/HintLevel15/LotusLeaf/荷叶6").GetComponent<LeafSink>().Sink();
        LeanTween.moveLocalX(playerHint, 1.9f, 3.2f).setOnComplete(()=> 
        {
            if (isShow)
            {
                AudioControler.instance.PlaySound("HintSound2");
            }
        });
        yield return new WaitForSeconds(7.52f);
        if (isShow)
        {
            Hide();
        }
    }

    /// <summary>
    /// Unlike the other levels, the sound here plays whether or not the panel is still shown.
    /// Closing then waits for Talk.endTalk plus 1.5 s.
    /// </summary>
    IEnumerator HintAnimationLevel23()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocal(playerHint, new Vector3(4.61f, -0.32f, 0), 7f);
        LeanTween.scale(playerHint, Vector3.one * 0.15f, 7f);
        yield return new WaitForSeconds(7f);
        AudioControler.instance.PlaySound("HintSound2");
        if (isShow)
        {
            Talk.instance.SetText();
        }        
        yield return new WaitUntil(()=>Talk.instance.endTalk);
        yield return new WaitForSeconds(1.5f);
        if (isShow)
        {
            Hide();
        }
    }
}

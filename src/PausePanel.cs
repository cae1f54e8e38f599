/*
 * Runs a pause overlay. ShowPause fades in the child Main and calls LevelController.GamePause.
 * HidePause fades Main out, calls GameResume and sets Time.timeScale back to 1. isShow records
 * which of the two ran last, so ShowOrHide can flip between them. Showing is refused while the
 * skin reward or the level result is up; hiding is refused only while the reward is up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    private Button againBtn;
    private Button selectBtn;
    private GameObject bg;
    private Button arrowBtn;
    private Button soundBtn;
    /// <summary>
    /// Set true only in ShowPause and false only in HidePause. A refused show or hide leaves it
    /// unchanged.
    /// </summary>
    private bool isShow = false;

    // Use this for initialization
    void Start()
    {
    }

    public void ShowOrHide()
    {
        if (isShow)
        {
            HidePause();
        }
        else
        {
            ShowPause();
        }
    }

    public void ShowPause()
    {

        if (SkinBtnControl.instance.isShowReward || LevelController.instance.isShowResult)
        {
            return;
        }
        Debug.Log("sdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsdsd");
        AudioControler.instance.PlaySound("Pause");
        isShow = true;
        MainAnimation(true);
        LevelController.instance.GamePause();
    }

    private void MainAnimation(bool isOpen)
    {
        GameObject main = transform.Find("Main").gameObject;
        if (isOpen)
        {
            main.SetActive(true);
            LeanTween.alphaCanvas(main.GetComponent<CanvasGroup>(), 1, 0.3f);
        }
        else
        {
            // Main stays active until the 0.3 s fade finishes, and only then is switched off.
            LeanTween.alphaCanvas(main.GetComponent<CanvasGroup>(), 0, 0.3f).setOnComplete(() =>
            {
                main.SetActive(false);
            });
        }
    }

    public void HidePause()
    {
        if (SkinBtnControl.instance.isShowReward)
        {
            return;
        }
        MainAnimation(false);
        LevelController.instance.GameResume();
        // The time scale is reset here as well as through GameResume.
        Time.timeScale = 1;
        AudioControler.instance.PlaySound("Fanhui");
        isShow = false;
    }

    public void OnHomeBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击3");
        LevelController.instance.ShowLoadingScene("AllLevel");
    }

    void Update()
    {
        // Escape calls ShowPause, not ShowOrHide, so it never closes the panel. A second press
        // while shown replays the sound and calls GamePause again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowPause();
        }
    }


}

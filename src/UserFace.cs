/*
 * UI hub reached through the static instance. It toggles the skill and skin buttons, hides story
 * children, shows the hint background, and runs the moves into and out of HideLevel2 inside
 * LevelPrefabs13. Both moves fade the Black canvas to opaque, swap the active camera and reparent
 * the player while the screen is black, then fade back. Entering disables the skill button and
 * hands the player to HideLevel2Camera. Leaving re-enables the button and deactivates the hidden
 * area.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UserFace: MonoBehaviour
{
    public static UserFace instance;
    public GameObject skillGo;
    public GameObject skinGo;
    public GameObject storyGo;
    public GameObject hintBg;
    public GameObject pausePanel;
    public GameObject countDownTime;
    public GameObject skillCanvas;
    // Use this for initialization

    void Awake()
    {

        instance = this;
    }
    void Start()
    {

    }

    public void SetSkillButton(bool value)
    {
        skillGo.SetActive(value);
    }

    public void SetSkinButton(bool value)
    {
        skinGo.SetActive(value);
    }

    /// <summary>
    /// Deactivates every direct child of storyGo; storyGo itself stays active.
    /// </summary>
    public void SetStory(bool value)
    {
        for (int i = 0;i < storyGo.transform.childCount;i++)
        {
            GameObject go = storyGo.transform.GetChild(i).gameObject;
            if (go)
            {
                go.SetActive(false);
            }
        }
    }

    public void ShowHintBg()
    {
        hintBg.GetComponent<HintBg>().Show();
    }

    public void JumpToHideLevel2()
    {
        StartCoroutine("jumpToHideLevel2");
    }

    IEnumerator jumpToHideLevel2()
    {
        // HideLevel2 is reached through Transform.Find on its parent, because GameObject.Find does
        // not find inactive objects.
        GameObject hideLevel1 = GameObject.Find("2DGame/LevelPrefabs13").transform.Find("HideLevel2").gameObject;
        hideLevel1.gameObject.SetActive(true);
        var player = LevelController.instance.PlayerTr;
        GameObject camera1 = hideLevel1.transform.Find("HideLevel2Camera").gameObject;
        GameObject black = GameObject.Find("Canvas").transform.Find("Black").gameObject;
        black.SetActive(true);
        // The camera and player swap in the completion callback, once the screen is fully black
        // after 1 s.
        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 1, 1).setOnComplete(() =>
        {
            camera1.SetActive(true);
            // Deactivates the camera that Camera.main returns, leaving camera1 to render.
            Camera.main.gameObject.SetActive(false);
            player.SetParent(hideLevel1.transform.Find("荷叶8"));
            player.localPosition = new Vector3(0, 0, -1);
        });
        // The 2 s wait covers the 1 s fade-in plus about 1 s fully black before the fade-out.
        yield return new WaitForSeconds(2);
        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 0, 1).setOnComplete(() =>
        {
            black.SetActive(false);
        });
        // Player control and the follow camera start only after the fade-out has finished.
        yield return new WaitForSeconds(1);
        camera1.GetComponent<HideLevel2Camera>().enabled = true;
        camera1.GetComponent<HideLevel2Camera>().followTarget = player;
        LevelController.instance.CanMove = true;
        skillGo.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(5);
    }

    public void HideLevel2JumpTo()
    {
        StartCoroutine("hideLevel2JumpTo");
    }

    IEnumerator hideLevel2JumpTo()
    {
        // GameObject.Find needs HideLevel2 to be active, as jumpToHideLevel2 leaves it, since Find
        // skips inactive objects.
        GameObject hideLevel1 = GameObject.Find("2DGame/LevelPrefabs13/HideLevel2");
        var player = LevelController.instance.PlayerTr;
        GameObject camera1 = hideLevel1.transform.Find("HideLevel2Camera").gameObject;
        GameObject black = GameObject.Find("Canvas").transform.Find("Black").gameObject;
        // Hides the first child of Black for this transition.
        black.transform.GetChild(0).gameObject.SetActive(false);
        black.SetActive(true);
        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 1, 1).setOnComplete(() =>
        {
            // Main Camera is found under CameraArray, because GameObject.Find cannot reach it
            // while it is inactive.
            GameObject.Find("CameraArray").transform.Find("Main Camera").gameObject.SetActive(true);
            camera1.SetActive(false);
            player.SetParent(GameObject.Find("2DGame/LevelPrefabs13/LotusLeaf/荷叶8 (1)").transform);
            player.localPosition = new Vector3(0, -0.83f, -1);
        });
        // Alpha is set to 1 at once, so the screen is black without waiting for the fade. The swap
        // still happens in the tween's callback.
        black.GetComponent<CanvasGroup>().alpha = 1;
        yield return new WaitForSeconds(2);
        LeanTween.alphaCanvas(black.GetComponent<CanvasGroup>(), 0, 1).setOnComplete(() =>
        {
            black.SetActive(false);
        });
        // Control and the skill button return as the fade-out begins. The hidden area is switched
        // off after the player has been moved out of it.
        LevelController.instance.CanMove = true;
        skillGo.GetComponent<Button>().interactable = true;
        hideLevel1.SetActive(false);
    }
}

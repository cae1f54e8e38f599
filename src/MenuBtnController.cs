/*
 * Drives the main menu. Start finds PlayBtn, SettingBtn and SkinBtn under this object, wires their
 * clicks and starts the intro coroutine. Each panel opener plays the click sound, activates its
 * panel, sends SetActiveThis(false) to this object and fades the panel's CanvasGroup to 1 over 0.3
 * s. OnReturnBtnClick fades a panel back out and sends SetActiveThis(true). Play reverses the menu
 * fish, spawns a ripple and loads the level list. On Android, the Escape key asks to quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuBtnController : MonoBehaviour {

    Button playBtn;
    Button exitBtn;
    Button soundBtn;
    AudioSource audioSource;

    public GameObject SharePanel;
    public GameObject MakerPanel;
    public GameObject SettingPanel;
    public GameObject SkinPanel;
    Button settingBtn;
    Button skinBtn;

    void Start ()
    {
        playBtn = transform.Find("PlayBtn").GetComponent<Button>();
        // The coroutine is started by its string name, so renaming BeginAnimation breaks this call
        // without a compile error.
        StartCoroutine("BeginAnimation");
        // 设置按钮
        settingBtn = transform.Find("SettingBtn").GetComponent<Button>();
        settingBtn.onClick.AddListener(() => 
        {
            SettingBtnClick();
        });
        // 皮肤按钮
        skinBtn = transform.Find("SkinBtn").GetComponent<Button>();
        audioSource = GameController.instance.gameObject.GetComponent<AudioSource>();

        // 游戏界面面板显示
        playBtn.onClick.AddListener(() => 
        {
            PlayBtnClick();
        });
        // 皮肤面板显示
        skinBtn.onClick.AddListener(() =>
        {
            SkinBtnClick();
        });
    }
    /// <summary>
    /// Logo与波纹的开场动画
    /// </summary>
    IEnumerator BeginAnimation()
    {
        // The logo is made fully transparent first, so the 2 s tween fades it from 0 to 1.
        GameObject.Find("Logo").transform.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        LeanTween.alpha(GameObject.Find("Logo").GetComponent<Image>().rectTransform, 1, 2.0f);    // logo

            yield return new WaitForSeconds(1.0f);
            LeanTween.moveLocalY(GameObject.Find("Logo").gameObject, -60, 1).setOnComplete(
      () =>
      {
          LeanTween.moveLocalY(GameObject.Find("Logo").gameObject, -40, 1);
      }).setLoopType(LeanTweenType.pingPong);
      

        // The Ripple object is activated one second into the animation, while the logo fade is
        // still running.
        transform.parent.Find("Ripple").gameObject.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        // This loop never exits on its own: it spawns the bowen effect at (0, -3, 0) every 4 s for
        // as long as the coroutine runs.
        while (true)
        {
            Instantiate<GameObject>(Resources.Load("EffectPrefabs/bowen") as GameObject, new Vector3(0, -3f, 0), Quaternion.identity);
            yield return new WaitForSeconds(4.0f);

        }
    }


    /// <summary>
    /// 游戏界面显示
    /// </summary>
    void PlayBtnClick()
    {
        // Each child of 2DGame tagged AnimationFish must carry FishMoveSingle; their direction is
        // reversed before the scene change starts.
        for (int i = 0; i < GameObject.Find("2DGame").transform.childCount; i++)
        {
            if (GameObject.Find("2DGame").transform.GetChild(i).CompareTag("AnimationFish"))
            {
                GameObject.Find("2DGame").transform.GetChild(i).GetComponent<FishMoveSingle>().AgainstDirection();
            }
        }
        GameObject.Find("2DGame").transform.Find("AutoMoveFish (6)").gameObject.SetActive(true);
        Instantiate<GameObject>(Resources.Load("EffectPrefabs/bowen") as GameObject, new Vector3(0, -3f, 0), Quaternion.identity);
        AudioControler.instance.PlaySound("游戏主界面LOGO音效");
        GameController.instance.LoadingScene("AllLevel");
    }
    void ExitBtnClick()
    {
        Debug.Log("退出游戏");
        Application.Quit();
    }
    public void ShareBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击1");
        SharePanel.SetActive(true);
        // SendMessage reaches only components on this same GameObject, so the SetActiveThis
        // receiver has to live there.
        gameObject.SendMessage("SetActiveThis", false);
        LeanTween.alphaCanvas(SharePanel.GetComponent<CanvasGroup>(), 1, 0.3f);
    }
    public void MakerBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击1");
        MakerPanel.SetActive(true);
        gameObject.SendMessage("SetActiveThis", false);
        LeanTween.alphaCanvas(MakerPanel.GetComponent<CanvasGroup>(), 1, 0.3f);
    }
    /// <summary>
    /// 打开网页，taptap官网
    /// </summary>
    public void ShareBtnClick2()
    {
        AudioControler.instance.PlaySound("UI点击1");
        // Opens an external web page through the system handler.
        Application.OpenURL("https://www.taptap.com/app/<APP_ID>");
    }
    /// <summary>
    /// 设置按钮的点击事件
    /// </summary>
    public void SettingBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击1");
        this.SettingPanel.SetActive(true);
        gameObject.SendMessage("SetActiveThis", false);
        LeanTween.alphaCanvas(this.SettingPanel.GetComponent<CanvasGroup>(), 1, 0.3f);
    }
    /// <summary>
    /// 皮肤按钮的点击事件
    /// </summary>
    public void SkinBtnClick()
    {
        AudioControler.instance.PlaySound("UI点击1");
        this.SkinPanel.SetActive(true);
        gameObject.SendMessage("SetActiveThis", false);
        LeanTween.alphaCanvas(this.SkinPanel.GetComponent<CanvasGroup>(), 1, 0.3f);
    }
    /// <summary>
    /// 关闭面板显示
    /// </summary>
    public void OnReturnBtnClick(GameObject canvasGroup)
    {
        AudioControler.instance.PlaySound("UI点击1");
        LeanTween.alphaCanvas(canvasGroup.GetComponent<CanvasGroup>(), 0, 0.3f).setOnComplete(
        () =>
        {
            canvasGroup.SetActive(false);
        });
        // The menu buttons come back at once while the panel is still fading; the panel is
        // deactivated only when the 0.3 s fade ends.
        gameObject.SendMessage("SetActiveThis", true);
    }
    //进入游戏后 按下返回键显示退出后界面
    void Update () {
        // Escape is checked only on Android, where the back key maps to it, and MobilePlugin then
        // shows the quit confirmation.
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            MobilePlugin.getInstance().ShowExitConfirm("退出游戏", "是否退出游戏", "确定", "取消");
        }
    }
}

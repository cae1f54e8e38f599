/*
 * Shows a tutorial panel once. Show pauses the game and fades Main in only when the "hintzhongli"
 * key is absent, and it writes the key so later calls just clear isShow. OnCloseClick resumes the
 * game and fades Main out before deactivating it. instance is set in Awake, but main is found in
 * Start, so Show needs Start to have run.
 */
using UnityEngine;

public class Ready : MonoBehaviour {
    public static Ready instance;
    GameObject main;
    public bool isShow=true;
	// Use this for initialization.
	void Awake () {
        instance = this;
	}
	
	void Start () {
        main = transform.Find("Main").gameObject;
	}
    public void Show()
    {
        // 确保这个新手教程不会一直显示
        if (!PlayerPrefs.HasKey("hintzhongli"))
        {
            PlayerPrefs.SetString("hintzhongli", "hasValue");
            MainAnimation(true);
            LevelController.instance.GamePause();
        }
        else
        {
            isShow = false;
        }
    }
    public void OnCloseClick()
    {
        LevelController.instance.GameResume();
        isShow = false;
        MainAnimation(false);
    }
    void MainAnimation(bool value)
    {
        if (value)
        {
            main.SetActive(true);
            LeanTween.alphaCanvas(main.GetComponent<CanvasGroup>(), 1, 0.3f);
        }
        else
        {
            LeanTween.alphaCanvas(main.GetComponent<CanvasGroup>(), 0, 0.3f).setOnComplete(
            () =>
            {
                main.SetActive(false);
            });
        }
    }
}

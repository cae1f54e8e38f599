/*
 * Builds the level-select screen: it applies the saved volume, wires the return button to the Menu
 * scene, then walks ButtonArray once. Each button's level number is its name minus the first five
 * characters, so "Level12" gives 12. Every button gets a click handler that moves the glow, stores
 * the level and opens a scene. Buttons past the saved "Level" progress are locked, and unlocked
 * ones show the star count saved under "LevelStar<n>".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class AllLevel : MonoBehaviour {
    public Button[] ButtonArray = new Button[0];
    GameObject HaveLightButton;
    public List<Button> LevelList = new List<Button>();
    public Sprite jiesuoImage;
    void Start ()
    {
        // 提取关卡面板音量
        GameObject.Find("Canvas").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume", 1);
        GameObject.Find("Canvas/ReturnBtn").GetComponent<Button>().onClick.AddListener(() => 
        {
            SceneManager.LoadScene("Menu");
            AudioControler.instance.PlaySound("UI点击1");
        });
        foreach (var item in ButtonArray)
        {
            string levelName = item.name;
            GameObject go = item.gameObject;
            // 添加对现在游戏高亮的选项
            if (item.name == "Level" + GameController.instance.playingLevel)
            {
                item.GetComponent<LevelBroad>().SetBgBroad();
                // HaveLightButton holds the glowing button for the click handlers. The page set
                // below is playingLevel / 4.1 truncated, which gives four levels per page: level 4
                // gives 0.97, so page 0, and level 5 gives 1.22, so page 1.
                HaveLightButton = item.gameObject;
                // 设置页数统一
                this.GetComponentInChildren<AllLevelSwipe>().SetPage((int)(GameController.instance.playingLevel / 4.1f));
                
            }
            // 添加按钮监听，当按钮被点击判断并加载将要打开的游戏
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                go.GetComponent<LevelBroad>().SetBgBroad();
                // The old glow is turned off only when another button was clicked; clicking the
                // lit one again just restarts its pulse.
                if (HaveLightButton.name != item.name)
                {
                    HaveLightButton.GetComponent<LevelBroad>().HideBgBroad();
                }
                HaveLightButton = go;
                GameController.instance.playingLevel = int.Parse(levelName.Remove(0, 5));
                AudioControler.instance.PlaySound("游戏主界面LOGO音效");
                // 判断按钮被点击时，进入指定的关卡
                if (int.Parse(levelName.Remove(0, 5)) == 1)
                {
                    // 引导玩家点击了第一个关卡时播放引导动画
                    if (!PlayerPrefs.HasKey("guanqa1zhiyin"))
                    {
                        // With no "guanqa1zhiyin" key, level 1 opens StoryIntroduction once and
                        // writes the key, so later clicks on it go to Level1.
                        GameController.instance.LoadingScene("StoryIntroduction");
                        PlayerPrefs.SetString("guanqa1zhiyin", "hasValue");
                    }else
                    {
                        GameController.instance.LoadingScene("Level1");
                    }

                }
                else if(int.Parse(levelName.Remove(0, 5)) >= 7 && PP.LevelUnLock != 3)
                {
                    // Levels 7 and above show the UnLockLevel panel instead of loading, unless
                    // PP.LevelUnLock is exactly 3.
                    GameObject.Find("Canvas").transform.Find("UnLockLevel").gameObject.SetActive(true);
                }else
                {
                    // Every other playable level also opens the Level1 scene; only the stored
                    // playingLevel tells them apart.
                    GameController.instance.LoadingScene("Level1");
                }
            });
            // 判断该物体关卡是否有 星 存在，如果有则将星显示出来
            if (int.Parse(levelName.Remove(0, 5)) > PlayerPrefs.GetInt("Level", 1))
            {
                // A level locks when its number exceeds the saved "Level" (default 1): with
                // "Level" at 3, Level4 onward are disabled, show Lock, use jiesuoImage and fade to
                // 0.6 alpha.
                item.interactable = false;
                item.transform.Find("Lock").gameObject.SetActive(true);
                item.transform.Find("Button").GetComponent<Image>().sprite = jiesuoImage;
                if (int.Parse(levelName.Remove(0, 5)) > 25)
                {
                    item.transform.Find("Button").GetComponent<Button>().enabled = false;
                }
                item.GetComponent<CanvasGroup>().alpha = 0.6f;
            }
            else if (PlayerPrefs.GetInt("LevelStar" + int.Parse(levelName.Remove(0, 5)), 0) == 1)
            {
                // Only unlocked levels reach the star checks; a stored 0 or any value outside 1 to
                // 3 shows no stars.
                OneStar(item.transform);
            }
            else if (PlayerPrefs.GetInt("LevelStar" + int.Parse(levelName.Remove(0, 5)), 0) == 2)
            {
                TwoStar(item.transform);
            }
            else if (PlayerPrefs.GetInt("LevelStar" + int.Parse(levelName.Remove(0, 5)), 0) == 3)
            {
                ThreeStar(item.transform);
            }

        }
	}
    /// <summary>
    /// 当关卡中有一个星时，每一关的界面播放一个星的动画
    /// </summary>
    void OneStar(Transform ts)
    {
        ts.Find("LevelBg/Bud1/Bud").gameObject.SetActive(false);
        ts.Find("LevelBg/Bud1/Animation").gameObject.SetActive(true);
        ts.Find("LevelBg/Bud1/Animation").GetComponent<UGUIAnimationDelay>().DelayTime = 2;
    }

    /// <summary>
    /// 当关卡中有两个星时，每一关的界面播放第二个星的动画
    /// </summary>
    void TwoStar(Transform ts)
    {
        // 显示第一个星，下同
        OneStar(ts);
        ts.Find("LevelBg/Bud2/Bud").gameObject.SetActive(false);
        ts.Find("LevelBg/Bud2/Animation").gameObject.SetActive(true);
        ts.Find("LevelBg/Bud2/Animation").GetComponent<UGUIAnimationDelay>().DelayTime = 2;
    }
    /// <summary>
    /// 当关卡中有三个星时，每一关的界面播放三个星的动画
    /// </summary>
    void ThreeStar(Transform ts)
    {
        // The counts build on each other: ThreeStar runs TwoStar, which runs OneStar, so three
        // stars light slots 1, 2 and 3.
        TwoStar(ts);
        ts.Find("LevelBg/Bud3/Bud").gameObject.SetActive(false);
        ts.Find("LevelBg/Bud3/Animation").gameObject.SetActive(true);
        ts.Find("LevelBg/Bud3/Animation").GetComponent<UGUIAnimationDelay>().DelayTime = 2;
    }
}

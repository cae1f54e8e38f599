/*
 * Keeps one controller that survives scene loads, exposed through the static instance. It reads
 * the unlocked level from PlayerPrefs and starts a TalkingDataGA session keyed to the device id.
 * It also builds a caption for each day from three weather arrays, spawns the loading prefab for
 * scene changes, and goes back to "Menu" when Escape is pressed in "AllLevel".
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

    public static GameController instance;

    private GameObject loadingGameObject;

    private float count;
    private float timer;

    //当前解锁关卡
    public int currentLevel; 
    public int HideLevelStar;     //这个变量存储的是到达隐藏关卡时的三星数量
    public int playingLevel = 2;   //默认从第2关开始
    public List<string> NumList = new List<string>();    //条纹关卡
    public HideLevel2 hideLevel2 = new HideLevel2();

    public TDGAAccount account;

    /// <summary>
    /// Together the three arrays cover each day from 1 to 25 exactly once; a number repeated across
    /// them would make the Add calls in Start throw on the duplicate key.
    /// </summary>
    private int[] yinArray = new int[] { 1,4,5,7,9,12,13,16,23,20 };   //阴天关卡
    private int[] yuArray = new int[] { 2,6,10,17,18,21,22 };           //雨天关卡
    private int[] qingArray = new int[] { 3,8,11,14,15,19,24,25 };           //晴天关卡

    public Dictionary<int, string> levelNameText = new Dictionary<int, string>();

    void Awake()
    {
        // The first instance is kept across scene loads. Later copies are deactivated and go with
        // their scene.
        if (instance == null) instance = this;
        else
        {
            gameObject.SetActive(false);
        }
        if (instance == this) DontDestroyOnLoad(gameObject);

        // With no save the level is 1, and playingLevel is overwritten with it, so its initializer
        // of 2 never takes effect.
        currentLevel = PlayerPrefs.GetInt("Level", 1);
        playingLevel = currentLevel;
    }
    void Start()
    {
        loadingGameObject = Resources.Load("PublicPrefabs/Loading") as GameObject;

        //初始化TalkingDataGA
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "渠道ID");
        //TDGAAccount帐号接口
        account = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
        account.SetLevel(PlayerPrefs.GetInt("Level", 1));      //在游戏开始后，调用 TalkingDataGA.setLevel() 接口用于设置玩家关卡

        // A copy deactivated in Awake never reaches Start, so only the kept instance fills this
        // table.
        foreach (int i in yinArray)
        {
            levelNameText.Add(i, "第" + i + "天：多云");
        }
        foreach (int i in yuArray)
        {
            levelNameText.Add(i, "第" + i + "天：雨天");
        }
        foreach (int i in qingArray)
        {
            levelNameText.Add(i, "第" + i + "天：晴天");
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.loadedLevelName == "AllLevel")
            {
                Application.LoadLevel("Menu");
            }
        }
    }

    //加载场景调用
    public void LoadingScene(string name)
    {
        // Each call makes a new loading prefab copy, whose LoadingScript starts the async load and
        // activates the scene when its bar fills.
        GameObject loading = Instantiate(loadingGameObject);
        loading.GetComponent<LoadingScript>().LoadingScene(name);
    }

    //当前关卡更新
    public void CurrentLevelUpdate()
    {
        currentLevel = PlayerPrefs.GetInt("Level", 1);
    }
    
    //获取当前关卡等级信息
    public string GetNum(int id)
    {
        // An id outside 1–25, such as 26, throws KeyNotFoundException.
        return levelNameText[id];
    }
    void OnDestroy()
    {
        // Only the kept instance ends the session.
        if (instance != this) return;
        Debug.Log("退出游戏");
        TalkingDataGA.OnEnd();
        Debug.Log("onDestroy");
    }

}
public class HideLevel2
{
    public float HideLevelStar;
    public float HideLevelScore;
    public float PlayerLocalScale;
    public bool IsOut;
}

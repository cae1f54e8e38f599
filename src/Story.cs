/*
 * Plays the opening story as one timed coroutine. The title fades in and out and the black cover
 * fades away. Captions type in from the statement list, water drops grow in, the camera zooms and
 * pans, and the player hops between drops. Move then swaps the player for a bubble, carries it
 * across, swaps back, and shrinks the player away. TiaoZhuan then preloads "Level1" and shows it
 * once the cover is black again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class Story : MonoBehaviour {

    public static Story instance;

    public GameObject Black;

    private GameObject UpTextGo;
    private GameObject DownTextGo;
    private GameObject NewTextGo;
    private float timer;
    private bool startTalk;
    private Transform PlayerTr;
    private Transform PlayerBubbleTr;
    public bool isWrite;
    public Transform Stone;

    private int currentNum;
    private GameObject storyText;
    private List<string> statement = new List<string>();

    void Awake()
    {
        instance = this;
        // GenerateStoryText takes these in order by currentNum; a call after the last entry would
        // throw ArgumentOutOfRangeException.
        statement.Add("清晨，池塘的荷叶上");
        statement.Add("凝聚出一颗颗晶莹的露珠");
        statement.Add("一颗苏醒过来的露珠在追寻着。。");
        statement.Add("发现了旁边荷叶上受伤的水精灵");
        statement.Add("露珠汇集到了水精灵周围");
        statement.Add("水精灵在露水的滋润下获得生机");
    }
    void Start()
    {
        // The scene needs "BJ/Water/玩家" and an object tagged PlayerBubble. The bubble stays hidden
        // until Move swaps it in.
        PlayerTr = GameObject.Find("BJ/Water").transform.Find("玩家");
        PlayerBubbleTr = GameObject.FindWithTag("PlayerBubble").transform;
        PlayerBubbleTr.gameObject.SetActive(false);
        storyText = Resources.Load("PublicPrefabs/StoryText") as GameObject;
        StartCoroutine("LevelStory1");
    }

    IEnumerator LevelStory1()
    {
        LeanTween.alphaText(GameObject.Find("Canvas/Title").GetComponent<RectTransform>(), 1, 1);
        yield return new WaitForSeconds(1.5f);
        LeanTween.alphaText(GameObject.Find("Canvas/Title").GetComponent<RectTransform>(), 0, 1.5f);
        yield return new WaitForSeconds(1.5f);
        LeanTween.alpha(Black.GetComponent<RectTransform>(), 0, 1);

        yield return new WaitForSeconds(1);
        //剧本第一幕开始

        GenerateStoryText(statement[currentNum]);
        yield return new WaitForSeconds(3);
        GenerateStoryText(statement[currentNum]);

        Transform water = GameObject.Find("BJ/Water").transform;
        // Every child of Water, including the player object 玩家, drops to scale zero and grows back
        // after its own random delay.
        for (int i = 0; i < water.childCount; i++)
        {
            StartCoroutine("DelayGenerate", water.GetChild(i).gameObject);
        }
        yield return new WaitForSeconds(3);
        LeanTween.alpha(PlayerTr.Find("起点动态").gameObject, 1, 1.5f);
        PlayerTr.Find("起点动态").GetComponentInChildren<AutoRotate>().enabled = true;
        // StoryCamera now zooms the camera in until its orthographic size is about 3.
        Camera.main.GetComponent<StoryCamera>().isShrink = true;



        yield return new WaitForSeconds(2);
        // The camera eases toward the finish leaf for one second and then back to the player.
        Camera.main.GetComponent<StoryCamera>().followTarget = GameObject.Find("BJ/Bg/荷叶Finish").transform;
        yield return new WaitForSeconds(1);
        Camera.main.GetComponent<StoryCamera>().followTarget = PlayerTr;

        yield return new WaitForSeconds(0.8f);
        GenerateStoryText(statement[currentNum]);
        LeanTween.move(PlayerTr.gameObject, GameObject.Find("BJ/Water/水滴3").transform.position, 1.3f);
        yield return new WaitForSeconds(1.3f);

        LeanTween.move(PlayerTr.gameObject, GameObject.Find("BJ/Water/水滴4").transform.position, 1.3f);

        yield return new WaitForSeconds(1.3f);

        LeanTween.move(PlayerTr.gameObject, GameObject.Find("BJ/Water/水滴3 (1)").transform.position, 1.3f);
        // Move runs alongside this coroutine. Its 2 s wait starts with this 1.3 s hop, so the
        // bubble swap comes 0.7 s after the hop ends.
        StartCoroutine(Move());

        yield return new WaitForSeconds(7);


        yield return new WaitForSeconds(2);
    }

    IEnumerator DelayGenerate(GameObject go)
    {
        // The original scale is kept before zeroing so that the tween returns the object to its
        // authored size.
        Vector3 temp = go.transform.localScale;
        go.transform.localScale = Vector3.zero;
        go.SetActive(true);
        float timer = Random.Range(0, 1.5f);
        yield return new WaitForSeconds(timer);
        LeanTween.scale(go, temp, 1.5f);
    }

    void GenerateStoryText(string value)
    {
        AudioControler.instance.PlaySound("Pause");
        // The prefab's world position is reused as the local position under this object, so every
        // caption starts at the same spot.
        NewTextGo = Instantiate(storyText, storyText.transform.position, Quaternion.identity);
        NewTextGo.GetComponent<UnityEngine.UI.Text>().text = value;
        NewTextGo.transform.SetParent(transform);
        NewTextGo.transform.localPosition = storyText.transform.position;
        NewTextGo.transform.localScale = Vector3.one;
        // Instantiate has already run TypeWrite2.OnEnable, which caches the Text. SetContent
        // copies the line assigned above and clears it, so the assignment must come first.
        NewTextGo.GetComponent<TypeWrite2>().SetContent();
        if (currentNum == 0)
        {
            DownTextGo = NewTextGo;
        }
        else
        {
            // Each caption after the first pushes the lower line up to 50 above the prefab's y and
            // hides the upper line, so at most two remain visible.
            LeanTween.moveLocalY(DownTextGo, storyText.transform.position.y + 50, 0.5f);
            if (UpTextGo)
            {
                UpTextGo.SetActive(false);
            }
            UpTextGo = DownTextGo;
            DownTextGo = NewTextGo;
        }
        currentNum++;
    }

    void Update()
    {



    }

	public void TiaoZhuan()
	{
		// Loading starts now, but activation waits for the one-second fade to black.
		AsyncOperation  ao = SceneManager.LoadSceneAsync("Level1");
		ao.allowSceneActivation = false;

		LeanTween.alpha(Black.GetComponent<RectTransform>(),1,1f).setOnComplete(()=>{
			ao.allowSceneActivation = true;
		});
	}
    IEnumerator Move()
    {
        yield return new WaitForSeconds(2);
        PlayerBubbleTr.position = PlayerTr.position;//隐藏的那个泡泡的位置跟角色的一致
        PlayerBubbleTr.localScale = PlayerTr.localScale;//隐藏的那个的大小跟现在角色的大小一致
        PlayerTr.gameObject.SetActive(false);
        PlayerBubbleTr.gameObject.SetActive(true);//把隐藏的那个打开，玩家关闭
        Camera.main.GetComponent<StoryCamera>().followTarget = PlayerBubbleTr;//相机跟踪泡泡移动
        //回弹效果 
        LeanTween.scale(PlayerBubbleTr.gameObject, PlayerTr.localScale, 0.3f);
        GameObject.Find("SkillCanvas").GetComponent<StoryBubble>().StartBubble();
        //等他回弹结束之后往指定位置移动
        yield return new WaitForSeconds(0.3f);
        // The bubble moves to a fixed local spot over 3 s, which matches the 3 s wait below.
        LeanTween.moveLocal(PlayerBubbleTr.gameObject, new Vector3(2.765f, 0.817f, 0), 3);
        //移动结束之后开始放自己的技能，贸他爆炸。并且角色出现
        yield return new WaitForSeconds(3f);
        PlayerTr.position = PlayerBubbleTr.position;
        PlayerTr.gameObject.SetActive(true);//玩家出现
        //把刚才的泡泡进行变小，然后隐藏
        LeanTween.scale(PlayerBubbleTr.gameObject, (Vector3.one) * (PlayerBubbleTr.localScale.x - 0.1f), 0.3f).setOnComplete(() =>
        {
            PlayerBubbleTr.gameObject.SetActive(false);
        });
        //等泡泡消失之后向指定位置移动
        yield return new WaitForSeconds(0.3f);
        LeanTween.moveLocalX(PlayerTr.gameObject, 3, 0.8f);
        // The player fades out only after it has shrunk to 0.2.
        LeanTween.scale(PlayerTr.gameObject, (Vector3.one) * 0.2f, 0.8f).setOnComplete(() =>
        {
            LeanTween.alpha(PlayerTr.gameObject, 0, 0.3f);
        });
        //贸和水往大了放大一点，然后进行变大到水面特的时候，开始进入第二关
        LeanTween.scale(GameObject.Find("BJ/Bg/荷叶Finish/水"), (Vector3.one) * 0.7f, 0.8f);
        yield return new WaitForSeconds(0.8f);
        // This runs as the 0.8 s tweens end, and the black fade inside TiaoZhuan adds another
        // second before "Level1" appears.
        TiaoZhuan();

    }

}

/*
 * Reveals a Text one character every fSpeed seconds, but only after SetContent is called, which
 * Story does once the caption is assigned. SetContent saves the text, clears it and starts Typing.
 * Update restarts the reveal whenever the shown text is no longer part of the saved content.
 */
using UnityEngine;
using UnityEngine.UI;

public class TypeWrite2 : MonoBehaviour {

    private Text Showtext;                  //引用text
    private string sContent;                //存储text的内容
    private int curPos;                     //判断text的长度
    public bool isPlayWriteSound = true;
    public float fSpeed = 0.1f;             //打字时间

    void OnEnable()
    {
        Showtext = GetComponent<Text>();
    }

    void Start()
    {
        if (isPlayWriteSound)
        {
            if (!AudioControler.instance.GetComponent<AudioSource>().isPlaying)
            {
                AudioControler.instance.PlaySound("打字机");
            }
        }
    }

    //设置打字时显示默认字体
    public void SetContent()
    {
        curPos = 0;//拿到数据然后等于0表示从头开始
        sContent = Showtext.text;//把数据表示出来
        Showtext.text = string.Empty;//数据为空，让他一开始不显示
        // The text is set to opaque white so it shows even when the prefab began transparent.
        transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);//颜色设置
        InvokeRepeating("Typing", 0, fSpeed);//显示打字过程
    }

    void Update()
    {
        // Every prefix, including the empty string, is contained in sContent. Only outside text
        // that is not part of it restarts typing, with that text as the new content.
        if (!sContent.Contains(Showtext.text))//判断条件，用来实现打字机的效果
        {
            Debug.Log("typing");
            CancelInvoke("Typing");//取消打字机的显示
            SetContent();
        }
    }
    //显示文字时候的样式控制
    void Typing()
    {
        //判断条件
        if (sContent.Length - 1 <= curPos)
        {
            // The reveal stops on the tick that adds the last character. For "abc" the ticks add a
            // and b, then at curPos 2 they cancel and add c.
            CancelInvoke("Typing");//取消打字机的显示
            AudioControler.instance.StopOneClip();
        }
        // Mathf.Min(1, length) keeps the piece to one character.
        Showtext.text += sContent.Substring(curPos, Mathf.Min(1, sContent.Length));//打字机显示过程，。。。
        curPos++;//判断当前显示时候长度
    }
}

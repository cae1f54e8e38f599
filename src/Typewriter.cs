/*
 * Does the same reveal as TypeWrite2 but starts it on every enable. It plays the typing sound and
 * takes whatever text the component holds at that moment. The sound clip is stopped after the
 * final character.
 */
using UnityEngine;
using UnityEngine.UI;

public class Typewriter : MonoBehaviour {

    private Text Showtext;                  //引用text
    private string sContent;                //存储text的内容
    private int curPos;                     //判断text的长度
    public float fSpeed = 0.1f;             //打字时间

    void OnEnable()
    {
        Showtext = GetComponent<Text>();
        AudioControler.instance.PlaySound("打字机");
        SetContent();
    }

    //设置打字时显示默认字体
    void SetContent()
    {
        curPos = 0;//拿到数据然后等于0表示从头开始
        sContent = Showtext.text;//把数据表示出来
        Showtext.text = string.Empty;//数据为空，让他一开始不显示
        InvokeRepeating("Typing", 0, fSpeed);//显示打字过程
    }

    void Update()
    {
        // An assignment from elsewhere that is not part of the saved content cancels the current
        // reveal and starts over from that new text.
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
            CancelInvoke("Typing");//取消打字机的显示
            AudioControler.instance.StopOneClip();
        }
        Showtext.text += sContent.Substring(curPos, Mathf.Min(1, sContent.Length));//打字机显示过程，。。。
        curPos++;//判断当前显示时候长度
    }
}

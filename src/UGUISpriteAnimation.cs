/*
 * Shows the entries of Frames on the sibling Image at FrameRate frames per second, counting from
 * the first Update, and holds the last frame; an empty Frames array leaves the image untouched.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画：按帧率依次换上Frames中的图片，播完停在最后一张
/// </summary>
public class UGUISpriteAnimation : MonoBehaviour {

    public Sprite[] Frames = new Sprite[0];
    public float FrameRate = 10;    //每秒帧数

    private Image image;
    private float timer;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        if (Frames.Length == 0)
        {
            return;
        }
        timer += Time.deltaTime;
        int frame = (int)(timer * FrameRate);
        if (frame > Frames.Length - 1)
        {
            frame = Frames.Length - 1;
        }
        image.sprite = Frames[frame];
    }
}

/*
 * Waits timer seconds after Start, fades this UI element to alpha 0 over 0.5 s, then destroys its
 * GameObject.
 */
using UnityEngine;

public class StoryTextDestory : MonoBehaviour
{

    public float timer = 5f;
    // Use this for initialization
    void Start()
    {
        Invoke("XiaoShi", timer);
    }

    private void XiaoShi()
    {
        LeanTween.alpha(GetComponent<RectTransform>(), 0, 0.5f).setOnComplete(() =>
            {
                Destroy(gameObject);
            });
    }
}

/*
 * Pops an Image on click. It starts transparent and scaled to zero; each click scales it to full
 * size with an overshoot, fades it out over 0.3 s, then collapses it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickEffect : MonoBehaviour
{
    public void Start()
    {
        transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        transform.localScale = Vector3.zero;
    }
    public void OnButtonClick()
    {
        // Cancelling the running tweens lets a quick second click restart the pop without the
        // earlier fade interfering.
        LeanTween.cancel(gameObject);
        transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        LeanTween.scale(gameObject, Vector3.one,0.3f).setEaseOutBack().setOnComplete(() =>
        {
            LeanTween.alpha(transform.GetComponent<RectTransform>(),0,0.3f).setOnComplete(() =>
            {
                transform.localScale = Vector3.zero;
            });
        });

    }
}

/*
 * Three seconds after each drag on this object ends, fades its child "Text" to transparent over
 * 0.3 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SliderTextVanish : MonoBehaviour, IEndDragHandler
{

    public void OnEndDrag(PointerEventData eventData)
    {
        Invoke("Vanish", 3f);
    }
    void Vanish()
    {
        LeanTween.alpha(transform.Find("Text").GetComponent<RectTransform>(), 0, 0.3f);
    }
}

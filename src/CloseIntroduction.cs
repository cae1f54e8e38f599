/*
 * Marks SkinPanel as guiding from Start until this intro image is clicked, when the flag is
 * cleared and the image hides itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CloseIntroduction : MonoBehaviour, IPointerClickHandler {
	// Use this for initialization
	void Start () {
        SkinPanel.instance.isGuiding = true;
    }
    /// <summary>
    /// 当点击图片时，图片被关闭，不在显示在面板上
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        AudioControler.instance.PlaySound("UI点击1");
        SkinPanel.instance.isGuiding = false;
        gameObject.SetActive(false);
    }
}

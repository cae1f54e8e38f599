/*
 * Handles clicks on a backdrop. "UnLock" reloads AllLevel and "UnLockLevel" just hides itself. Any
 * other backdrop fades PlayBtn back in while its parent CanvasGroup fades out over 0.3 s, and the
 * parent is deactivated once that fade ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BgFalse : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData)
    {
        AudioControler.instance.PlaySound("UI点击1");
        if (transform.name == "UnLock")
        {
            SceneManager.LoadScene("AllLevel");
        }
        if (transform.name == "UnLockLevel")
        {
            gameObject.SetActive(false);
            return;
        }
        // The fade branch runs only when the scene root has a Btn/PlayBtn child.
        if(transform.root.Find("Btn/PlayBtn"))
        {
            LeanTween.alpha(transform.root.Find("Btn/PlayBtn").GetComponent<RectTransform>(), 1.0f, 0.3f);
            LeanTween.alphaCanvas(transform.parent.GetComponent<CanvasGroup>(), 0, 0.3f).setOnComplete(
            () =>
            {
                transform.parent.gameObject.SetActive(false);
            });
        }
        
    }
}

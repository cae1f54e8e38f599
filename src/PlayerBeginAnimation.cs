/*
 * Spins the sprite object it sits on with LeanTween rotations around Z and shows or hides a
 * SpriteRenderer around each spin. Start runs an optional one-off intro spin or an endless hint
 * spin, chosen by the two inspector flags. The Show methods are called from outside, and Score
 * calls the star ones when a threshold is crossed. Each Show method re-enables the renderer,
 * spins, and hides it again on completion. The star methods also play a sound and raise the static
 * OnPlayerLevelUp event before spinning.
 */
using UnityEngine;
public class PlayerBeginAnimation : MonoBehaviour {
    /// <summary>
    /// 升级事件
    /// </summary>
    public static event System.Action OnPlayerLevelUp;
    /// <summary>
    /// When set, Start spins the object 500 degrees over 3.5 seconds once and then hides its
    /// sprite.
    /// </summary>
    public bool beginAnimation;
    public bool hintBeginAnimation;
    void Start () {
        if (beginAnimation){
            LeanTween.rotateZ(gameObject,transform.localEulerAngles.z+500,3.5f).setOnComplete(
            ()=>{
                transform.GetComponent<SpriteRenderer>().enabled=false;
            }
        );
        }
        if (hintBeginAnimation){
            // setRepeat(-1) loops the 720-degree spin without end, and with no completion handler
            // the sprite stays visible.
            LeanTween.rotateZ(gameObject,transform.localEulerAngles.z+720,3.5f).setRepeat(-1);
        }
    }
    /// <summary>
    /// A short 40-degree, half-second flash; the renderer is hidden again when the tween completes.
    /// </summary>
    public void ShowAbsorbAnimation() {
        transform.GetComponent<SpriteRenderer>().enabled = true;
        LeanTween.rotateZ(gameObject, transform.localEulerAngles.z + 40, 0.5f).setOnComplete(
            () => {
                transform.GetComponent<SpriteRenderer>().enabled = false;
            }
        );
    }
    public void ShowOneStarAnimation(){
        AudioControler.instance.PlaySound("功能触发音效");
        // The null check skips the raise when no listener is subscribed.
        if (OnPlayerLevelUp != null) OnPlayerLevelUp();
        // Unlike the two- and three-star versions, this uses GetComponentInChildren, so the
        // renderer shown may belong to a child when this object has none of its own.
        transform.GetComponentInChildren<SpriteRenderer>().enabled=true;
        LeanTween.rotateZ(gameObject,transform.localEulerAngles.z+1080,2).setOnComplete(
            ()=>{
                transform.GetComponentInChildren<SpriteRenderer>().enabled=false;
            }
        );
    }
    public void ShowTwoStarAnimation(){
        AudioControler.instance.PlaySound("功能触发音效");
        if (OnPlayerLevelUp != null) OnPlayerLevelUp();
        transform.GetComponent<SpriteRenderer>().enabled=true;
        // Three full turns over two seconds.
        LeanTween.rotateZ(gameObject,transform.localEulerAngles.z+1080,2).setOnComplete(
            ()=>{
                transform.GetComponent<SpriteRenderer>().enabled=false;
            }
        );
    }
    public void ShowThreeStarAnimation(){
        AudioControler.instance.PlaySound("功能触发音效");
        if (OnPlayerLevelUp != null) OnPlayerLevelUp();
        transform.GetComponent<SpriteRenderer>().enabled=true;
        LeanTween.rotateZ(gameObject,transform.localEulerAngles.z+1080,2).setOnComplete(
            ()=>{
                transform.GetComponent<SpriteRenderer>().enabled=false;
            }
        );
    }

    void ShowResult()
    {
        LevelController.instance.ShowResultPanel();
    }
}

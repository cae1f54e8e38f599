/*
 * Enables the UGUISpriteAnimation on this object once DelayTime seconds, two by default, have
 * passed.
 */
using UnityEngine;

public class UGUIAnimationDelay : MonoBehaviour {

    private float timer;

    public float DelayTime = 2;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= DelayTime)
        {
            transform.GetComponent<UGUISpriteAnimation>().enabled = true;
        }
    }
}

/*
 * Spins the object 15 degrees further about Z every 0.3 seconds with a tween, and hides it after
 * five seconds unless it is named "汽化气泡1".
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {

    private float timer;

    void Start()
    {
        InvokeRepeating("XuanZhuan",0,0.3f);
    }

    private void XuanZhuan()
    {
        LeanTween.rotateZ(gameObject, transform.localEulerAngles.z + 15, 0.3f);
    }

    void Update()
    {
        //如果是汽化气泡的话。就不进行下面的逻辑
        if (transform.name == "汽化气泡1")
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= 5)
        {
            gameObject.SetActive(false);
        }
    }

}

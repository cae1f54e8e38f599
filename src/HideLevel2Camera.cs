/*
 * Camera that zooms its orthographic size toward 3 at three units per second. Each frame it moves
 * 5% of the way to the target, with x clamped to minX…maxX; e.g. camera 5, target 10 gives 5.25
 * before clamping.
 */
using UnityEngine;
public class HideLevel2Camera : MonoBehaviour
{
    /// <summary>
    /// 跟随的目标  
    /// </summary>
    public Transform followTarget;

    public float maxX = 5.81f;

    public float minX = -6.12f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Camera>().orthographicSize > 3)
        {
            GetComponent<Camera>().orthographicSize -= Time.deltaTime * 3f;
        }

        if (followTarget)
        {
            transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(transform.position.x, followTarget.position.x, 0.05f), minX, maxX), Mathf.Lerp(transform.position.y, followTarget.position.y, 0.05f), transform.position.z);
        }
    }
}

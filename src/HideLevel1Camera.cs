using UnityEngine;
public class HideLevel1Camera : MonoBehaviour
{
    /// <summary>
    /// 跟随的目标  
    /// </summary>
    public Transform followTarget;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Zooms in at 3 units per second until the orthographic size reaches 3.
        if (GetComponent<Camera>().orthographicSize > 3)
        {
            GetComponent<Camera>().orthographicSize -= Time.deltaTime * 3f;
        }

        if (followTarget)
        {
            // Closes 5% of the gap each frame, so the follow speed depends on frame rate.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, followTarget.position.x, 0.05f), Mathf.Lerp(transform.position.y, followTarget.position.y, 0.05f), transform.position.z);
        }
    }
}

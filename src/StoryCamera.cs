/*
 * Each frame, while isShrink is set, reduces the orthographic size by 3 per second until it
 * reaches 3.
 */
using UnityEngine;

public class StoryCamera : MonoBehaviour {

    public bool isShrink;
    public Transform followTarget;

    void Start()
    {

    }
    void Update()
    {
        if (isShrink && GetComponent<Camera>().orthographicSize > 3)
        {
            GetComponent<Camera>().orthographicSize -= Time.deltaTime * 3;
        }
        if (followTarget)
        {
            // Each frame x and y close 5% of the remaining gap, so the camera slows as it nears
            // the target; z is kept.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, followTarget.position.x, 0.05f), Mathf.Lerp(transform.position.y, followTarget.position.y, 0.05f), transform.position.z);
        }
    }
}

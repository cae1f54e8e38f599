// Stand-in for the iTween plug-in: ShakeScale, the one call that the game makes, shakes the scale
// by up to the amount for the time, then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 original, amount;
    float time, passed;

    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        var shake = target.AddComponent<iTween>();
        shake.original = target.transform.localScale;
        shake.amount = amount;
        shake.time = time;
    }

    void Update()
    {
        passed += Time.deltaTime;
        if (passed >= time)
        {
            transform.localScale = original;
            Destroy(this);
            return;
        }
        float left = 1 - passed / time;
        transform.localScale = original + Vector3.Scale(amount, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * left;
    }
}

/*
 * Turns a fish to face a point and tweens it there, first toward destion and later, on
 * AgainstDirection, in half the time.
 */
using UnityEngine;

public class FishMoveSingle : MonoBehaviour
{
	public Vector3 destion;

	public float time;

	private Vector3 previous;

	private void Start()
	{
		previous = base.transform.localPosition;
		float num = Random.Range(0.3f, 0.51f);
		base.transform.localScale = new Vector3(num, num, num);
		SetDestination(base.gameObject, destion, time);
	}

	public void AgainstDirection()
	{
		SetDestination(base.gameObject, new Vector3(previous.x * 2f, previous.y * 2f, previous.z * 2f), time / 2f);
	}

	private void SetDestination(GameObject go, Vector3 position, float time)
	{
		Vector3 vector = new Vector3(position.x, position.y, go.transform.position.z);
		float num = Vector3.Angle(Vector3.up, vector - go.transform.position);
		// The angle from up is unsigned, so it is negated for targets to the right. A target
		// straight right gives 90, then z -90, which turns up to face right.
		num = ((!(vector.x - go.transform.position.x > 0f)) ? num : (0f - num));
		go.transform.eulerAngles = new Vector3(0f, 0f, num);
		LeanTween.move(go, vector, time);
	}
}

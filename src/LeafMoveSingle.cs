/*
 * Tweens the leaf once to local Destination over Duration at start.
 */
using UnityEngine;

public class LeafMoveSingle : MonoBehaviour
{
	public Vector3 Destination;

	public float Duration;

	private void Start()
	{
		LeanTween.moveLocal(base.gameObject, Destination, Duration);
	}
}

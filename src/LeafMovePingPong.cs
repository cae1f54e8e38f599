/*
 * Loops a leaf between local to and from, pausing FromStay and ToStay at each end.
 */
using System.Collections;
using UnityEngine;

public class LeafMovePingPong : MonoBehaviour
{
	public Vector3 from;

	public Vector3 to;

	public float Duration;

	public float FromStay;

	public float ToStay;

	private void Start()
	{
		StartCoroutine("Move");
	}

	private IEnumerator Move()
	{
		while (true)
		{
			yield return new WaitForSeconds(FromStay);
			LeanTween.moveLocal(base.gameObject, to, Duration);
			// One cycle lasts FromStay + ToStay + 2 × Duration, so 1, 1 and 2 give 6 s.
			yield return new WaitForSeconds(Duration);
			yield return new WaitForSeconds(ToStay);
			LeanTween.moveLocal(base.gameObject, from, Duration);
			yield return new WaitForSeconds(Duration);
		}
	}
}

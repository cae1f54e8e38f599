/*
 * Moves a leaf along a looping spline and can also spin it. When the leaf carries the player near
 * the path's end, it ends the round with the result panel.
 */
using UnityEngine;

public class LeafMovePath : MonoBehaviour
{
	public Vector3[] PathPoint;

	public float Duration;

	public Transform[] pathTr;

	[HideInInspector]
	public bool isHavePlayer;

	public bool isRotate = true;

	public int repeatCount = -1;

	private void Start()
	{
		if (PathPoint.Length == 0)
		{
			PathPoint = new Vector3[pathTr.Length];
			for (int i = 0; i < pathTr.Length; i++)
			{
				PathPoint[i] = pathTr[i].localPosition;
			}
		}
		LeanTween.moveSplineLocal(base.gameObject, PathPoint, Duration).setRepeat(repeatCount);
		if (isRotate)
		{
			LeanTween.rotateAround(base.gameObject, Vector3.forward, -180f, Duration).setRepeat(-1);
		}
	}

	private void Update()
	{
		// LeanTween splines treat the first and last points as control points, so PathPoint[Length
		// - 2] is the last point reached. This needs at least two points.
		if (isHavePlayer && Vector3.Distance(base.transform.position, PathPoint[PathPoint.Length - 2]) < 1f)
		{
			if ((bool)base.transform.Find("Player"))
			{
				if (!LevelController.instance.isLive)
				{
					return;
				}
				Debug.Log(LevelController.instance.isLive);
				LevelController.instance.isLive = false;
				LevelController.instance.ShowResultPanel();
			}
			isHavePlayer = false;
		}
	}
}

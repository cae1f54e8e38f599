/*
 * Spawns a floating "+N" score label under this object and drifts it upward; callers reach it
 * through the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddScore : MonoBehaviour
{
	public static AddScore instance;

	private void Awake()
	{
		instance = this;
	}

	public void AddScoreUserFace(int value)
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("PublicPrefabs/ScoreText") as GameObject);
		gameObject.transform.SetParent(base.transform);
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(66f, 50f, 0f);
		// Values below one display as "+1".
		if (value < 1)
		{
			value = 1;
		}
		gameObject.GetComponent<Text>().text = "+" + value;
		LeanTween.moveLocalY(gameObject, 80f, 1f);
	}
}

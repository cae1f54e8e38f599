/*
 * Frames the level at start. The camera bounds come from the background's scale, and the camera
 * snaps to the clamped player position. BeginAnimation, skipped on level 26, shows the level
 * number, pans to the finish leaf and back, then shows a hint or starts play. Update then eases
 * the camera toward the player once movement is allowed, and toward FollowTarget when it is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraFollow2 : MonoBehaviour
{
	private Transform player;

	private Text levelName;

	public Transform FollowTarget;

	public LeanTweenType leanTweenType;

	private Vector3 playerTemp;

	public float XScreenMin = -9.18f;

	public float XScreenMax = 9.18f;

	public float YScreenMin = -5.18f;

	public float YScreenMax = 5.18f;

	public bool isFollowPlayer = true;

	private int[] hintLevelArray = new int[5] { 2, 3, 4, 5, 14 };

	private void Start()
	{
		player = LevelController.instance.PlayerTr;
		levelName = UserFace.instance.countDownTime.GetComponent<Text>();
		if ((bool)GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/Bg"))
		{
			// Bounds grow with background scale: scale.x 1 gives ±4.25, and scale.x 2 gives -4.25
			// - 9.5 = -13.75 to 13.75. The y bounds work the same way with 2.25 and 5.5.
			XScreenMin = -4.25f - 9.5f * (GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/Bg").transform.localScale.x - 1f);
			XScreenMax = 4.25f + 9.5f * (GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/Bg").transform.localScale.x - 1f);
			YScreenMin = -2.25f - 5.5f * (GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/Bg").transform.localScale.y - 1f);
			YScreenMax = 2.25f + 5.5f * (GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/Bg").transform.localScale.y - 1f);
		}
		playerTemp = new Vector3(Mathf.Clamp(player.position.x, XScreenMin, XScreenMax), Mathf.Clamp(player.position.y, YScreenMin, YScreenMax), base.transform.position.z);
		base.transform.position = playerTemp;
		Vector3 targetPos = player.position;
		if (!isFollowPlayer)
		{
			targetPos = FollowTarget.position;
		}
		if (LevelController.instance.playingLevel != 26)
		{
			StartCoroutine("BeginAnimation", targetPos);
		}
	}

	private IEnumerator BeginAnimation(Vector3 targetPos)
	{
		levelName.text = "第 " + LevelController.instance.playingLevel + " 天";
		yield return new WaitForSeconds(0.5f);
		LeanTween.alpha(levelName.rectTransform, 0f, 1f);
		yield return new WaitForSeconds(1f);
		Transform finish = GameObject.Find("2DGame/LevelPrefabs" + LevelController.instance.playingLevel + "/LotusLeaf/荷叶Finish").transform;
		Vector3 finishTemp = new Vector3(Mathf.Clamp(finish.position.x, XScreenMin, XScreenMax), Mathf.Clamp(finish.position.y, YScreenMin, YScreenMax), base.transform.position.z);
		// The pan runs at 10 units per second. A 20-unit gap takes 2 s out, then the camera holds
		// 1.5 s and returns in 2 × 0.7 = 1.4 s.
		float distance = Vector3.Distance(finishTemp, playerTemp);
		float timer = distance / 10f;
		LeanTween.move(base.gameObject, finishTemp, timer);
		yield return new WaitForSeconds(timer);
		yield return new WaitForSeconds(1.5f);
		LeanTween.move(base.gameObject, playerTemp, timer * 0.7f);
		GameObject.Find("Canvas").transform.Find("Hint2").gameObject.SetActive(value: true);
		// Waits only half the pan time, 1 s in that example, so play can begin while the return
		// tween is still moving.
		yield return new WaitForSeconds(timer * 0.5f);
		if (FollowTarget == null)
		{
			FollowTarget = player;
		}
		if (!LevelController.instance.isPause)
		{
			int[] array = hintLevelArray;
			// Levels listed in hintLevelArray show the hint background. For any other level the
			// loop reaches the last entry unmatched, which enables movement and starts the level
			// timer. Nothing starts while paused.
			foreach (int num in array)
			{
				if (num == LevelController.instance.playingLevel)
				{
					UserFace.instance.ShowHintBg();
					break;
				}
				if (num == hintLevelArray[hintLevelArray.Length - 1])
				{
					LevelController.instance.CanMove = true;
					LeftTimeController.instance.StartTime();
				}
			}
		}
		Ready.instance.Show();
	}

	private void Update()
	{
		if (LevelController.instance.CanMove)
		{
			base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, player.position.x, 0.05f), XScreenMin, XScreenMax), Mathf.Clamp(Mathf.Lerp(base.transform.position.y, player.position.y, 0.05f), YScreenMin, YScreenMax), base.transform.position.z);
		}
		// Both easing steps can run in the same frame. With FollowTarget on the bubble, 5% then
		// 20% of the gap leaves 0.95 × 0.8 = 0.76, so 24% closes per frame, not counting the
		// player step.
		if ((bool)FollowTarget)
		{
			base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, FollowTarget.position.x, 0.05f), XScreenMin, XScreenMax), Mathf.Clamp(Mathf.Lerp(base.transform.position.y, FollowTarget.position.y, 0.05f), YScreenMin, YScreenMax), base.transform.position.z);
			if (FollowTarget == LevelController.instance.PlayerBubbleTr)
			{
				base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, FollowTarget.position.x, 0.2f), XScreenMin, XScreenMax), Mathf.Clamp(Mathf.Lerp(base.transform.position.y, FollowTarget.position.y, 0.2f), YScreenMin, YScreenMax), base.transform.position.z);
			}
		}
	}
}

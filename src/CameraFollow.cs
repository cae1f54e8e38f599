/*
 * Plays a level-start camera intro and then follows the player. With isTest set, Update counts
 * countDownTimer down on screen and, near the end, zooms to size 3 and eases toward targetPos;
 * without it the camera jumps to that end state at once. After the intro the camera eases toward
 * the player while the player is alive and isMoving is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraFollow : MonoBehaviour
{
	public Vector3 targetPos;

	public Transform targetTr;

	private Vector3 targetPos2;

	public Transform FollowTarget;

	private Vector3 offest;

	private bool isComplete;

	private Text countDownTime;

	public bool isTest;

	private Camera mainCamera;

	public bool isMoving;

	public float smoothing = 0.05f;

	public float countDownTimer = 3.25f;

	public float XScreenMin = -9.18f;

	public float XScreenMax = 9.18f;

	public float YScreenMin = -5.18f;

	public float YScreenMax = 5.18f;

	private void Start()
	{
		FollowTarget = LevelController.instance.PlayerTr;
		if ((bool)targetTr)
		{
			targetPos = new Vector3(targetTr.position.x, targetTr.position.y, base.transform.localPosition.z);
		}
		else
		{
			targetPos = new Vector3(targetPos.x, targetPos.y, base.transform.localPosition.z);
		}
		countDownTime = GameObject.Find("Canvas/UserFace/CountDownTime").GetComponent<Text>();
		mainCamera = base.transform.GetComponent<Camera>();
		offest = new Vector3(0f, 0f, -45f);
	}

	private void Update()
	{
		if (!isComplete)
		{
			if (isTest)
			{
				if (countDownTimer >= -0.5f)
				{
					countDownTimer -= Time.deltaTime;
					// The cast truncates toward zero, so 3.25 shows 3, and both 0.9 and -0.4 show
					// 0.
					countDownTime.text = "" + (int)countDownTimer;
				}
				else
				{
					isComplete = true;
					// The intro ends once the timer passes -0.5. The HideLevel1 scene starts its
					// Talk dialogue here instead of enabling movement.
					if (SceneManager.GetActiveScene().name == "HideLevel1")
					{
						GameObject.Find("Canvas/Talk").SendMessage("StartTalk");
					}
					else
					{
						LevelController.instance.CanMove = true;
					}
				}
				if (countDownTimer <= 1f)
				{
					countDownTime.gameObject.SetActive(value: false);
					if (mainCamera.orthographicSize > 3f)
					{
						// Zooming runs at 3 units per second down to size 3, and only then does
						// the camera pan.
						mainCamera.orthographicSize -= Time.deltaTime * 3f;
					}
					else
					{
						base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, targetPos.x, smoothing), XScreenMin, XScreenMax), Mathf.Clamp(Mathf.Lerp(base.transform.position.y, targetPos.y, smoothing), YScreenMin, YScreenMax), base.transform.position.z);
					}
				}
			}
			else
			{
				mainCamera.orthographicSize = 3f;
				base.transform.position = targetPos;
				isComplete = true;
				LevelController.instance.CanMove = true;
			}
		}
		if (isComplete && LevelController.instance.isLive && !isMoving)
		{
			targetPos2 = FollowTarget.position + offest;
			// At the default smoothing each frame closes 5% of the gap, so x 0 heading for 10
			// becomes 0.5, then clamps to the screen bounds. The offset's z is unused because the
			// camera keeps its own z.
			base.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(base.transform.position.x, targetPos2.x, smoothing), XScreenMin, XScreenMax), Mathf.Clamp(Mathf.Lerp(base.transform.position.y, targetPos2.y, smoothing), YScreenMin, YScreenMax), base.transform.position.z);
		}
	}

	public void Moving(Vector3 targetPos)
	{
		targetPos = new Vector3(targetPos.x, targetPos.y, base.transform.position.z);
		LeanTween.move(base.gameObject, targetPos, 1f).setOnComplete((System.Action)delegate
		{
			isMoving = false;
		});
	}
}

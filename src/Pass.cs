/*
 * Goal trigger. Entering it marks the player alive, and each frame the player stays inside either
 * ends a hidden section or finishes the level. On level 9 or 13 with isHideLevelFinish set, it
 * fades out and ends the hidden run, either by setting the fish flag or by saving HideLevel2 and
 * jumping. In every other case the player shrinks and fades and ShowResultPanel runs, and that
 * method's guard stops repeated frames from saving twice.
 */
using UnityEngine;

public class Pass : MonoBehaviour {

	Transform PlayerTr;
	public bool isHideLevelFinish;

	void Start()
	{
		PlayerTr = LevelController.instance.PlayerTr;
		
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			LevelController.instance.isLive = true;
		}
	}


	void OnTriggerStay2D(Collider2D other)
	{
		if(other.CompareTag("Player")) {
			if(LevelController.instance.playingLevel == 9 && isHideLevelFinish) {
				LeanTween.alpha(gameObject, 0, 0.3f);
				if(transform.name == "PassLevel9") {
					
				}
				else {
					AllFish.instance.isFinish = true;
				}
				LevelController.instance.CanMove = false;
			} else if(LevelController.instance.playingLevel == 13 && isHideLevelFinish) {
				LeanTween.alpha(gameObject, 0, 0.3f);
				PlayerPrefs.SetInt("HideLevel2", 1);
				UserFace.instance.HideLevel2JumpTo();
			} else {
				LevelController.instance.isLive = true;
				
				PlayerTr.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				LeanTween.scale(PlayerTr.gameObject, Vector3.one*0.2f,0.5f).setOnComplete(()=>{
						LeanTween.alpha(PlayerTr.gameObject, 0, 0.3f);
				});
				PlayerTr.transform.Find("tuowei1").gameObject.SetActive(false);
				
				LeanTween.scale(gameObject, Vector3.one*0.9f,0.8f);
				LevelController.instance.ShowResultPanel();
			}
			// Sent on every frame the player stays inside, whichever branch ran.
			LevelController.instance.PlayerGo.SendMessage("SetVelocityZero");
		}
	}
}

/*
 * Runs one level's session as a scene-wide singleton. On wake it finds the player, reads the saved
 * progress and skin, and applies that skin's sprite, collider offsets, trail and pickup effect.
 * Start loads the pause, result and loading prefabs and, outside the two hidden-level scenes,
 * shows only the hidden-area object tied to the playing level. During play, ChangeForm and
 * ChangeToWater swap the player between its water body and a bubble, and a missed landing leads to
 * PlayerDead. A death or a finish ends in ShowResultPanel, which pauses, saves stars and unlock
 * progress once, then runs PassAnimation to show the result panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, and other scripts reach this controller through it; a later Awake on
	/// another instance would replace it.
	/// </summary>
	public static LevelController instance;
	/// <summary>
	/// Highest unlocked level, from the PlayerPrefs key "Level". playingLevel is the level being
	/// played, taken from GameController, and progress advances only when the two are equal.
	/// </summary>
	public int currentLevel;
	public int playingLevel;
	/// <summary>
	/// Set by PlayerDead and passed to a newly built result panel.
	/// </summary>
	public string deadReason;
	[HideInInspector]
	public Transform PlayerTr;
	[HideInInspector]
	public GameObject PlayerGo;
	[HideInInspector]
	public Transform PlayerBubbleTr;
	public bool CanMove;
	public bool isPause;
	/// <summary>
	/// True while the player is a bubble; it blocks ChangeForm until ChangeToWater clears it.
	/// </summary>
	public bool isAir;
	GameObject PausePanelGameObject;
	GameObject ResultPanelGameObject;
	GameObject loadingGameObject;
	public string CurrentSceneName;
	public bool isTimeLevel;
	public bool isShrinkLevel;
	public Sprite[] playerSkinArray;
	public Texture[] playerSkinArrayTexture;
	public string eatDewEffectPath;
	/// <summary>
	/// Guard that lets ShowResultPanel save results and start PassAnimation at most once.
	/// LevelStory also waits on it.
	/// </summary>
	public bool isShowResult;
	/// <summary>
	/// Cleared only when PlayerDead's shrink tween completes, and set back to true by Pass.
	/// ShowResultPanel reads it to decide whether to save progress.
	/// </summary>
	public bool isLive = true;
	/// <summary>
	/// Objects hidden by DestroyGo and waiting to be destroyed as a batch.
	/// </summary>
	public List<GameObject> WillDestroyList = new List<GameObject>();
	/// <summary>
	/// Maps a level number to its hidden-area object; filled in Start.
	/// </summary>
	Dictionary<int, GameObject> levelHideDic = new Dictionary<int, GameObject>();

	/// <summary>
	/// Raised by ChangeForm just before the water body is deactivated.
	/// </summary>
	public static event Action OnChangeToBubble;

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// An object tagged Player must exist when this runs, or FindWithTag returns null and these
		// lines throw.
		PlayerTr = GameObject.FindWithTag("Player").transform;
		PlayerGo = GameObject.FindWithTag("Player");
		PlayerBubbleTr = transform.Find("汽化气泡1");
		instance = this;
		currentLevel = PlayerPrefs.GetInt("Level", 1);
		// GameController.instance is read here, so GameController must be set up before this
		// Awake.
		playingLevel = GameController.instance.playingLevel;
		// The default skin is index 1, which is used directly as an array index, so
		// playerSkinArray needs at least two entries.
		int currentSkin = PlayerPrefs.GetInt("currentSkin", 1);
		SetSkin(currentSkin);
	}

	/// <summary>
	/// Worked cases: index 1 gives offset 0.09, trail texture [1] and eatDewLight2; index 2 gives
	/// 0.03 and eatDewLight2; index 5 gives 0.03, texture [5] and eatDewLight3. The saved "tuowei"
	/// value then enables either the tuowei1 or the caihong child and hides the other.
	/// </summary>
	public void SetSkin(int currentSkinIndex)
	{
		PlayerTr.GetComponent<SpriteRenderer>().sprite = playerSkinArray[currentSkinIndex];
		if(currentSkinIndex == 1)
		{
			PlayerTr.GetComponent<CircleCollider2D>().offset = new Vector2(0f, 0.09f);
			PlayerTr.Find("tuowei1").GetComponent<ParticleRenderer>().materials[0].mainTexture = playerSkinArrayTexture[1];
			// The PlayerExit collider is kept at the same offset as the player's own collider.
			GameObject.FindWithTag("PlayerExit").GetComponent<CircleCollider2D>().offset = new Vector2(0f, 0.09f);
			eatDewEffectPath = "eatDewLight2";
		}
		else
		{
			PlayerTr.GetComponent<CircleCollider2D>().offset = new Vector2(0f, 0.03f);
			GameObject.FindWithTag("PlayerExit").GetComponent<CircleCollider2D>().offset = new Vector2(0f, 0.03f);
			PlayerTr.Find("tuowei1").GetComponent<ParticleRenderer>().materials[0].mainTexture = playerSkinArrayTexture[currentSkinIndex];
			if(currentSkinIndex > 3)
			{
				eatDewEffectPath = "eatDewLight3";
			}
			else
			{
				eatDewEffectPath = "eatDewLight2";
			}
		}
		if(PlayerPrefs.GetString("tuowei", "泡泡").Equals("彩虹"))
		{
			PlayerTr.Find("tuowei1").gameObject.SetActive(false);
			PlayerTr.Find("caihong").gameObject.SetActive(true);
		}
		else
		{
			PlayerTr.Find("tuowei1").gameObject.SetActive(true);
			PlayerTr.Find("caihong").gameObject.SetActive(false);
		}
	}

	void Start()
	{
		GameObject.Find("Canvas").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume", 1f);
		// Speed is 100 plus 100 times the saved sensitivity; the default 0.5 gives 150.
		PlayerMove._instance.G_fMoveSpeed = 100f + 100f * PlayerPrefs.GetFloat("Sensitivity", 0.5f);
		PausePanelGameObject = Resources.Load("PanelPrefabs/PausePanel") as GameObject;
		ResultPanelGameObject = Resources.Load("PanelPrefabs/ResultPanel") as GameObject;
		loadingGameObject = Resources.Load("PublicPrefabs/Loading") as GameObject;
		CurrentSceneName = SceneManager.GetActiveScene().name;
		// The hidden-level scenes stop here, which leaves levelHideDic empty.
		if(CurrentSceneName == "HideLevel1" || CurrentSceneName == "HideLevel2")
		{
			return;
		}
		levelHideDic.Add(9, transform.Find("Hide1").gameObject);
		levelHideDic.Add(13, transform.Find("Hide2").gameObject);
		levelHideDic.Add(20, transform.Find("Hide3").gameObject);
		levelHideDic.Add(7, transform.Find("Hide4").gameObject);
		// Every hidden-area object is switched off, then only the one keyed by playingLevel is
		// switched back on; for example, playingLevel 13 shows Hide2.
		foreach(KeyValuePair<int, GameObject> pair in levelHideDic)
		{
			pair.Value.SetActive(false);
			if(playingLevel == pair.Key)
			{
				pair.Value.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Only a live player saves: the best star count for the level is raised, and two or more stars
	/// on the frontier level unlocks the next one.
	/// </summary>
	public void ShowResultPanel()
	{
		// Runs on every call, including repeat calls that the guard below then stops.
		UserFace.instance.SetStory(false);
		if(isShowResult)
		{
			return;
		}
		isShowResult = true;
		GamePause();
		if(isLive)
		{
			if(PlayerPrefs.GetInt("LevelStar" + playingLevel, 0) < Score.instance.JudgeStar())
			{
				PlayerPrefs.SetInt("LevelStar" + playingLevel, Score.instance.JudgeStar());
				// Counted only when the saved best first rises to 3, so replaying a three-star
				// level adds nothing.
				if(Score.instance.JudgeStar() == 3)
				{
					int threeStarCount = PlayerPrefs.GetInt("currentThreeStarCount", 0);
					PlayerPrefs.SetInt("currentThreeStarCount", threeStarCount + 1);
				}
			}
			// Example: with currentLevel 5, finishing level 5 with 2 stars saves Level 6 both
			// locally and in the account; finishing level 4 changes nothing.
			if(playingLevel == currentLevel && Score.instance.JudgeStar() >= 2)
			{
				PlayerPrefs.SetInt("Level", currentLevel + 1);
				PlayerPrefs.Save();
				GameController.instance.account.SetLevel(currentLevel + 1);
				currentLevel++;
			}
		}
		StartCoroutine("PassAnimation");
	}

	/// <summary>
	/// On a live finish with at least one star, plays the bloom at the camera's x and y and waits
	/// 3.5 s. It then either builds the result panel off screen at x 1280 or refreshes the panel
	/// that already exists.
	/// </summary>
	IEnumerator PassAnimation()
	{
		if(isLive && Score.instance.JudgeStar() >= 1)
		{
			AudioControler.instance.PlaySound("游戏通关");
			GameObject bloom = Instantiate(Resources.Load("PublicPrefabs/Bloom") as GameObject);
			Vector3 pos = Camera.main.transform.position;
			bloom.transform.position = new Vector3(pos.x, pos.y, 0f);
			bloom.GetComponent<BloomAnimation>().PlayAnimation(Score.instance.JudgeStar());
			yield return new WaitForSeconds(3.5f);
		}
		if(!GameObject.Find("Canvas/ResultPanel"))
		{
			GameObject resultPanel = Instantiate(ResultPanelGameObject);
			resultPanel.transform.SetParent(GameObject.Find("Canvas").transform);
			resultPanel.transform.localScale = Vector3.one;
			resultPanel.name = ResultPanelGameObject.name;
			resultPanel.transform.localPosition = new Vector3(1280f, 0f, 0f);
			resultPanel.GetComponent<ResultPanel>().deadReason = deadReason;
			resultPanel.GetComponent<ResultPanel>().isLive = isLive;
			resultPanel.GetComponent<ResultPanel>().isShow = true;
		}
		else
		{
			GameObject.Find("Canvas/ResultPanel").GetComponent<ResultPanel>().isLive = isLive;
			GameObject.Find("Canvas/ResultPanel").GetComponent<ResultPanel>().isShow = true;
			GameObject.Find("Canvas/ResultPanel").GetComponent<ResultPanel>().ShowResult();
		}
	}

	/// <summary>
	/// Pauses first, so input and music stop while the loading prefab loads the named scene.
	/// </summary>
	public void ShowLoadingScene(string name)
	{
		GamePause();
		GameObject loading = Instantiate(loadingGameObject);
		loading.GetComponent<LoadingScript>().LoadingScene(name);
	}

	public void AddPrecent(float precent)
	{
		Score.instance.AddPrecent(precent);
	}

	/// <summary>
	/// Stops input and music; the player's velocity is zeroed by message only while the water body
	/// is active.
	/// </summary>
	public void GamePause()
	{
		UserFace.instance.SendMessage("SetActiveThisActive", false);
		CanMove = false;
		isPause = true;
		GameObject.Find("Canvas").GetComponent<AudioSource>().Pause();
		if(PlayerGo.activeInHierarchy)
		{
			PlayerGo.SendMessage("SetVelocityZero");
		}
	}

	/// <summary>
	/// Reverses GamePause and also restarts the level timer.
	/// </summary>
	public void GameResume()
	{
		UserFace.instance.SendMessage("SetActiveThisActive", true);
		LeftTimeController.instance.StartTime();
		GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
		CanMove = true;
		isPause = false;
	}

	public void SetActiveButton(bool task, bool pause, bool skill1, bool skill2)
	{
		GameObject.Find("Canvas/PausePanel/Bg/ArrowBtn").GetComponent<Button>().interactable = pause;
	}

	/// <summary>
	/// Each object is hidden at once; when nine have gathered, all are destroyed together and the
	/// list is cleared.
	/// </summary>
	public void DestroyGo(GameObject go)
	{
		go.SetActive(false);
		WillDestroyList.Add(go);
		if(WillDestroyList.Count >= 9)
		{
			for(int i = 0; i < WillDestroyList.Count; i++)
			{
				Destroy(WillDestroyList[i]);
				if(i == WillDestroyList.Count - 1)
				{
					WillDestroyList.Clear();
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when the player is dead, movement is locked, or the player is already a bubble.
	/// The bubble starts 0.1 below the player's world scale and tweens up to it over 0.3 s; for
	/// example, a scale of 0.5 under a parent at 1.2 gives 0.6, starting from 0.5.
	/// </summary>
	public void ChangeForm()
	{
		if(!isLive)
		{
			return;
		}
		if(!CanMove || isAir)
		{
			return;
		}
		if(PlayerGo.activeInHierarchy)
		{
			AudioControler.instance.PlaySound("UI点击3");
			isAir = true;
			PlayerBubbleTr.position = PlayerTr.position;
			Vector3 playerScale = PlayerTr.localScale;
			float scale = playerScale.x * PlayerTr.parent.localScale.x;
			PlayerBubbleTr.localScale = new Vector3(scale - 0.1f, scale - 0.1f, scale - 0.1f);
			if(OnChangeToBubble != null)
			{
				OnChangeToBubble();
			}
			PlayerGo.SetActive(false);
			// Reparenting to the controller detaches the hidden body from its leaf, so it no
			// longer follows the leaf's transform.
			PlayerTr.SetParent(transform);
			PlayerBubbleTr.gameObject.SetActive(true);
			Camera.main.GetComponent<CameraFollow2>().FollowTarget = PlayerBubbleTr;
			LeanTween.scale(PlayerBubbleTr.gameObject, Vector3.one * scale, 0.3f);
			UserFace.instance.skillGo.GetComponent<Image>().sprite = Resources.Load("Image/液态", typeof(Sprite)) as Sprite;
		}
	}

	/// <summary>
	/// Ignored while the water body is active. Otherwise the body reappears at the bubble's
	/// position, then a raycast on the Leaf layer decides the outcome: a hit reparents it to the
	/// leaf's parent, and a miss calls PlayerDead(0).
	/// </summary>
	public void ChangeToWater()
	{
		if(PlayerGo.activeInHierarchy)
		{
			return;
		}
		isAir = false;
		UserFace.instance.skillGo.GetComponent<Image>().sprite = Resources.Load("Image/气态", typeof(Sprite)) as Sprite;
		PlayerTr.position = PlayerBubbleTr.position;
		PlayerGo.SetActive(true);
		PlayerBubbleTr.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		LeanTween.scale(PlayerBubbleTr.gameObject, Vector3.one * (PlayerBubbleTr.localScale.x - 0.1f), 0.3f).setOnComplete(()=>{
			PlayerBubbleTr.gameObject.SetActive(false);
		});
		Camera.main.GetComponent<CameraFollow2>().FollowTarget = PlayerTr;
		RaycastHit2D hit = Physics2D.Raycast(PlayerTr.transform.position, PlayerTr.transform.forward, 100f, LayerMask.GetMask("Leaf"));
		if(hit.transform)
		{
			Debug.Log(hit.transform.name);
			PlayerTr.SetParent(hit.transform.parent);
			// Keeps z strictly between 2 and 1 units below the parent's z; for example, a parent
			// at z 10 clamps the body to 8.1 through 8.9.
			float minZ = PlayerTr.parent.position.z - 2f;
			float maxZ = PlayerTr.parent.position.z - 1f;
			PlayerTr.transform.position = new Vector3(PlayerTr.transform.position.x, PlayerTr.transform.position.y, Mathf.Clamp(PlayerTr.transform.position.z, minZ + 0.1f, maxZ - 0.1f));
			AudioControler.instance.PlaySound("吃水珠");
		}
		else
		{
			PlayerDead(0);
		}
	}

	/// <summary>
	/// value selects the sound and deadReason, with 0 coming from ChangeToWater; any other value
	/// keeps the previous reason. The body fades and shrinks over 0.3 s to 0.3, or to 0.15 if its
	/// world scale is already below 0.3. isLive is cleared and the result shown only when the
	/// shrink completes.
	/// </summary>
	public void PlayerDead(int value)
	{
		switch(value)
		{
		case 0:
			AudioControler.instance.PlaySound("游戏失败露珠掉落");
			deadReason = "露珠掉入水中";
			break;
		case 1:
			AudioControler.instance.PlaySound("通关失败");
			deadReason = "大雨来了，被冲到了荷塘里";
			break;
		case 2:
			AudioControler.instance.PlaySound("通关失败");
			deadReason = "露珠被太阳晒干";
			break;
		case 3:
			AudioControler.instance.PlaySound("通关失败");
			deadReason = "被瓢虫破坏";
			break;
		default:
			break;
		}
		CanMove = false;
		PlayerTr.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		PlayerTr.transform.Find("tuowei1").gameObject.SetActive(false);
		LeanTween.alpha(PlayerTr.gameObject, 0f, 0.3f).setOnComplete(()=>{
			PlayerTr.GetComponent<SpriteRenderer>().enabled = false;
		});
		float endScale = 0.3f;
		if(PlayerTr.localScale.x * PlayerTr.parent.localScale.x < 0.3f)
		{
			endScale = 0.15f;
		}
		LeanTween.scale(PlayerTr.gameObject, Vector3.one * endScale, 0.3f).setOnComplete(()=>{
			isLive = false;
			ShowResultPanel();
		});
		// Detached so the leaf no longer carries the dying body.
		PlayerTr.SetParent(transform);
	}
}

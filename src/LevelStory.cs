/*
 * Shows one-time tutorial text for certain levels. Start picks a story coroutine by the playing
 * level and writes a per-level PlayerPrefs key, so each story runs once per save. The coroutines
 * wait on time, on the name of the player's parent leaf, on the result flag, or on the water body
 * going inactive, then call SetText. SetText hides the previous line and builds a new typewriter
 * text under this object. SkillHint also pulses a hand pointer, and HideLevel1Text starts a
 * separate fish-rescue sequence when called from outside.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LevelStory : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake so other scripts can start HideLevel1Text.
	/// </summary>
	public static LevelStory instance;
	GameObject storyText;
	GameObject story1;
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		storyText = Resources.Load("PublicPrefabs/StoryText") as GameObject;
		// The key is written as soon as the coroutine starts, so leaving partway through still
		// marks the story as seen.
		if(LevelController.instance.playingLevel == 1 && !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story1");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 2 && !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story2");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 3 && !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story3");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 4&& !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story4");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 5&& !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story5");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 6&& !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story6");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 10&& !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story10");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
		if(LevelController.instance.playingLevel == 14&& !PlayerPrefs.HasKey("guanqashuoming"+LevelController.instance.playingLevel))
		{
			StartCoroutine("Story14");
			PlayerPrefs.SetString("guanqashuoming"+LevelController.instance.playingLevel,"hasValue");
		}
	}

	/// <summary>
	/// The previous text is only deactivated here. The prefab's world position is reused as the
	/// local position under this object, and each new text gets a StoryTextDestory component.
	/// </summary>
	void SetText(string value ,bool isPlayWriteSound)
	{
		if(story1)
		{
			story1.SetActive(false);
		}
		
		story1 = Instantiate(storyText, storyText.transform.position,Quaternion.identity);
		story1.name = storyText.name;
		story1.GetComponent<Text>().text = value;
		
		story1.transform.SetParent(transform);
		story1.transform.localPosition = storyText.transform.position;
		story1.transform.localScale = Vector3.one;
		story1.GetComponent<TypeWrite2>().SetContent();
		story1.GetComponent<TypeWrite2>().isPlayWriteSound = isPlayWriteSound;
		story1.AddComponent<StoryTextDestory>();
	}
	/// <summary>
	/// Same as the overload above, but leaves TypeWrite2's sound flag at the prefab's value.
	/// </summary>
	void SetText(string value)
	{
		if(story1)
		{
			story1.SetActive(false);
		}
		
		story1 = Instantiate(storyText, storyText.transform.position,Quaternion.identity);
		story1.name = storyText.name;
		story1.GetComponent<Text>().text = value;
		
		story1.transform.SetParent(transform);
		story1.transform.localPosition = storyText.transform.position;
		story1.transform.localScale = Vector3.one;
		story1.GetComponent<TypeWrite2>().SetContent();
		story1.AddComponent<StoryTextDestory>();
	}

	IEnumerator Story1()
	{
		yield return new WaitForSeconds(2);

		// Holds the first line until Ready's intro is no longer showing.
		yield return new WaitWhile(()=>Ready.instance.isShow);
		SetText("多云是最好的天气了！");

		yield return new WaitForSeconds(5);
		SetText("我需要收集更多的露珠");

		// These waits compare against leaf names inside the level prefab, so renaming a leaf stops
		// the story at this point.
		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.parent.name=="荷叶6");
		SetText("汇入终点");

		// Becomes true when ShowResultPanel runs, after either a win or a loss.
		yield return new WaitUntil(()=>LevelController.instance.isShowResult);
		SetText("花朵代表今天任务的完成程度",false);
	}
	IEnumerator Story2()
	{
		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.parent.name=="荷叶2(Clone)");
		SetText("雨天会有时间限制");

		yield return new WaitForSeconds(3);
		SetText("收集足够的露珠再去下一片荷叶");

		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.parent.name=="荷叶2(Clone)4");
		StartCoroutine("SkillHint","技能可以飞行一段时间，回到上一片荷叶");
	}
	IEnumerator Story3()
	{
		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.parent.name=="荷叶4");
		SetText("注意，晴天时露珠会慢慢蒸发缩小直至死亡！");
	}
	IEnumerator Story4()
	{
		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.parent.name=="荷叶5(Clone)");
		SetText("感觉操作太灵敏或者迟钝？");


		yield return new WaitForSeconds(3);
		SetText("可以在暂停界面调节灵敏度");

		// Pulses the pause-button hand in and out in a ping-pong loop of 8 passes.
		LeanTween.alpha(GameObject.Find("Canvas/PauseHand").GetComponent<RectTransform>(),1,0.75f).setOnComplete(()=>{
			LeanTween.alpha(GameObject.Find("Canvas/PauseHand").GetComponent<RectTransform>(),0,0.75f);
		}).setLoopPingPong(8);
	}
	IEnumerator Story5()
	{
		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.parent.name=="荷叶2");
		StartCoroutine("SkillHint","点击切换为空气形态\n空气形态可以飞过湖面");
	}
	IEnumerator Story6()	
	{
		yield return new WaitForSeconds(7);
		StartCoroutine("SkillHint","点击切换为空气形态\n空气形态可以飞过湖面");
	}
	IEnumerator Story10()
	{
		yield return new WaitForSeconds(3);
		SetText("隐藏关过后，湖中的鱼儿渐渐变多了！");
	}
	/// <summary>
	/// The hand keeps pulsing until PlayerGo goes inactive, which ChangeForm does on switching to a
	/// bubble; a closing tip follows 3 s later.
	/// </summary>
	IEnumerator SkillHint(string value)
	{
		SetText(value);
		var handRect = transform.Find("Hand").GetComponent<RectTransform>();
		LeanTween.alpha(handRect, 1, 0.75f).setOnComplete(()=>{
			LeanTween.alpha(handRect,0,0.75f);
		}).setLoopPingPong();

		yield return new WaitUntil(()=>!LevelController.instance.PlayerGo.activeInHierarchy);
		handRect.gameObject.SetActive(false);
		yield return new WaitForSeconds(3);
		SetText("合理利用空气形态会达到意想不到的效果");
	}
	IEnumerator Story14()
	{
		yield return new WaitForSeconds(1);
	}

	public void HideLevel1Text()
	{
		StartCoroutine("hideLevel1Text");
	}
	IEnumerator hideLevel1Text()
	{
		SetText("有鱼儿受困了，尝试拯救它并将其送回池塘");
	
		yield return new WaitForSeconds(3);
		SetText("去鱼儿那里解救它！");
		// Checks each frame until a FishInPlayer is attached to the player, then repeats the hint
		// after 10 s if the fish is still attached.
		yield return new WaitUntil(()=>LevelController.instance.PlayerTr.GetComponent<FishInPlayer>());
		SetText("把鱼儿送到荷叶边缘");
		yield return new WaitForSeconds(10);
		if(LevelController.instance.PlayerTr.GetComponent<FishInPlayer>())
		{
			SetText("把鱼儿送到荷叶边缘");
		}
	}
}

/*
 * Builds the level from the prefab numbered by GameController's playing level: it instantiates the
 * prefab under 2DGame and moves the player to the prefab's start marker, parented to the first
 * child of its LotusLeaf. When no prefab exists for that number, the canvas's UnLock object is
 * shown instead. PlayerTr comes from LevelController, so that controller's Awake must run first.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelMaker : MonoBehaviour {

	public int playingLevel;
	public Transform player;
	public Transform pass;
	public Transform bg;
	string levelContent;

	//leaf
	public List<Transform> LeafList = new List<Transform>();
	//fish
	public List<Transform> FishList = new List<Transform>();
	//stone
	public List<Transform> StoneList = new List<Transform>();
	//flower
	public List<Transform> FlowerList = new List<Transform>();


	void Awake()
	{
		playingLevel = GameController.instance.playingLevel;

		SetLevel(playingLevel);
	}

	void SetLevel(int level)
	{
		TextAsset jsonFile = (TextAsset) Resources.Load("Level/Level" + level);

		if(!Resources.Load("LevelPrefabs/Level" + playingLevel))
		{
			GameObject.Find("Canvas").transform.Find("UnLock").gameObject.SetActive(true);
			return; 
		}
		GameObject go = Instantiate(Resources.Load("LevelPrefabs/Level" + level) as GameObject);
		go.transform.SetParent(GameObject.Find("2DGame").transform);
		go.transform.localPosition = Vector3.zero;
		go.name = "LevelPrefabs"+level;
		LevelController.instance.PlayerTr.localPosition = GameObject.Find("2DGame/LevelPrefabs" + level + "/palyer").transform.localPosition;
		LevelController.instance.PlayerTr.SetParent(GameObject.Find("2DGame/LevelPrefabs" + level + "/LotusLeaf").transform.GetChild(0));
	}
}

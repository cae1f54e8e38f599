/*
 * Maps numbered children to hint objects and shows the one for the level being played.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllHintLevel : MonoBehaviour
{
	public static AllHintLevel instance;

	public Dictionary<int, GameObject> HintDic = new Dictionary<int, GameObject>();

	private void Start()
	{
		instance = this;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			// Drops the first nine name characters and parses the rest; a non-numeric rest or a
			// repeated number throws.
			HintDic.Add(int.Parse(base.transform.GetChild(i).name.Remove(0, 9)), base.transform.GetChild(i).gameObject);
		}
		foreach (KeyValuePair<int, GameObject> item in HintDic)
		{
			if (item.Key == LevelController.instance.playingLevel)
			{
				item.Value.SetActive(value: true);
			}
		}
	}

	public Transform GetHintLevel(int value)
	{
		return HintDic[value].transform;
	}
}

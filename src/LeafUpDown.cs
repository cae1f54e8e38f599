/*
 * Tilts a leaf one second after a call and reorders local z depths between it and its neighbouring
 * siblings. Reversal untilts it and then swaps or restores the depths recorded in Start.
 */
using System.Collections;
using UnityEngine;

public class LeafUpDown : MonoBehaviour
{
	private Transform player;

	private GameObject Nextgo;

	private GameObject Previousgo;

	private float NextgoPosZ;

	private float PreviousgoPosZ;

	private float TransPosZ;

	public bool LeftToRight = true;

	private void Start()
	{
		// Needs a sibling on each side; if this is the first or last child, GetChild fails.
		Nextgo = base.transform.parent.GetChild(base.transform.GetSiblingIndex() + 1).gameObject;
		Previousgo = base.transform.parent.GetChild(base.transform.GetSiblingIndex() - 1).gameObject;
		NextgoPosZ = Nextgo.transform.localPosition.z;
		PreviousgoPosZ = Previousgo.transform.localPosition.z;
		TransPosZ = base.transform.localPosition.z;
		player = LevelController.instance.PlayerTr;
	}

	public void UpDown()
	{
		// LeftToRight flips the mapping. With it set, a player at x <= 0 gets RightUpDown and one
		// at x > 0 gets LeftUpDown; with it cleared, the two swap.
		if (player.localPosition.x <= 0f)
		{
			if (LeftToRight)
			{
				StartCoroutine("RightUpDown");
			}
			else
			{
				StartCoroutine("LeftUpDown");
			}
		}
		else if (LeftToRight)
		{
			StartCoroutine("LeftUpDown");
		}
		else
		{
			StartCoroutine("RightUpDown");
		}
	}

	private IEnumerator RightUpDown()
	{
		yield return new WaitForSeconds(1f);
		LeanTween.rotateY(base.transform.Find("GameObject").gameObject, 15f, 0.3f);
		LeanTween.moveLocalZ(base.gameObject, NextgoPosZ, 0.3f);
		LeanTween.moveLocalZ(Nextgo, TransPosZ, 0.3f);
		Debug.Log("RightUpDown");
	}

	private IEnumerator LeftUpDown()
	{
		yield return new WaitForSeconds(1f);
		LeanTween.rotateY(base.transform.Find("GameObject").gameObject, -15f, 0.3f);
		// Rotates the three resting depths. With previous, this and next at z 1, 2 and 3, this
		// goes to 3, previous to 2 and next to 1.
		LeanTween.moveLocalZ(base.gameObject, NextgoPosZ, 0.3f);
		LeanTween.moveLocalZ(Previousgo, TransPosZ, 0.3f);
		LeanTween.moveLocalZ(Nextgo, PreviousgoPosZ, 0.3f);
		Debug.Log("LeftUpDown");
	}

	public void Reversal()
	{
		StartCoroutine("ReverSal");
	}

	private IEnumerator ReverSal()
	{
		yield return new WaitForSeconds(1f);
		// A z tilt over 10 degrees swaps this leaf's current z with the next leaf's, both read as
		// the tweens start. Otherwise all three leaves snap back to their Start depths.
		if (base.transform.localEulerAngles.z > 10f)
		{
			LeanTween.rotateY(base.transform.Find("GameObject").gameObject, 0f, 0.3f);
			LeanTween.moveLocalZ(base.gameObject, Nextgo.transform.localPosition.z, 0.3f);
			LeanTween.moveLocalZ(Nextgo, base.transform.localPosition.z, 0.3f);
			yield break;
		}
		LeanTween.rotateY(base.transform.Find("GameObject").gameObject, 0f, 0.3f);
		Previousgo.transform.localPosition = new Vector3(Previousgo.transform.localPosition.x, Previousgo.transform.localPosition.y, PreviousgoPosZ);
		Nextgo.transform.localPosition = new Vector3(Nextgo.transform.localPosition.x, Nextgo.transform.localPosition.y, NextgoPosZ);
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, TransPosZ);
	}

	public void HintAnimation()
	{
		// Uses the playerHint object instead of the player and always maps as if LeftToRight were
		// set.
		if (GameObject.FindWithTag("playerHint").transform.localPosition.x <= 0f)
		{
			StartCoroutine("RightUpDown");
		}
		else
		{
			StartCoroutine("LeftUpDown");
		}
	}
}

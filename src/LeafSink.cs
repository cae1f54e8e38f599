/*
 * Pulses a leaf's alpha until Sink runs. Sink then shakes, shrinks and fades the leaf, kills the
 * player if still on it, and finally restores the player's opacity.
 */
using System;
using System.Collections;
using UnityEngine;

public class LeafSink : MonoBehaviour
{
	private bool isAlpha = true;

	private void Start()
	{
		InvokeRepeating("Alpha", 0f, 4f);
	}

	private void Alpha()
	{
		if (isAlpha)
		{
			// Fades to 0.5 over 2 s and back over 2 s, matching the 4 s repeat.
			LeanTween.alpha(base.gameObject, 0.5f, 2f).setEaseInOutQuart().setOnComplete((Action)delegate
			{
				LeanTween.alpha(base.gameObject, 1f, 2f).setEaseInOutQuart();
			})
				.setLoopPingPong()
				.setLoopOnce();
		}
	}

	public void Sink()
	{
		StartCoroutine("Animation");
	}

	private IEnumerator Animation()
	{
		// Stops new pulses, but a pulse already running is not cancelled.
		isAlpha = false;
		base.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		iTween.ShakeScale(base.gameObject, Vector3.one * 0.02f, 0.5f);
		yield return new WaitForSeconds(3f);
		LeanTween.scale(base.gameObject, base.transform.localScale * 0.6f, 3f);
		LeanTween.alpha(base.gameObject, 0.6f, 3f);
		yield return new WaitForSeconds(3f);
		// Player death is checked only after the 6 s of shaking and shrinking, and only while the
		// player is a child of this leaf and still alive.
		if ((bool)base.transform.Find("Player") && LevelController.instance.isLive)
		{
			LevelController.instance.PlayerDead(0);
		}
		LeanTween.alpha(base.gameObject, 0f, 1f);
		if ((bool)base.transform.Find("Player"))
		{
			LevelController.instance.PlayerGo.GetComponent<SpriteRenderer>().enabled = false;
		}
		yield return new WaitForSeconds(1f);
		LevelController.instance.PlayerTr.GetComponent<SpriteRenderer>().color = new Color(LevelController.instance.PlayerTr.GetComponent<SpriteRenderer>().color.r, LevelController.instance.PlayerTr.GetComponent<SpriteRenderer>().color.g, LevelController.instance.PlayerTr.GetComponent<SpriteRenderer>().color.b, 1f);
	}
}

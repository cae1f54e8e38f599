/*
 * Vanish fades this object's alpha to zero over 0.3 seconds.
 */
using UnityEngine;

public class DeathVanish : MonoBehaviour
{
	private void Vanish()
	{
		LeanTween.alpha(base.gameObject, 0f, 0.3f);
	}
}

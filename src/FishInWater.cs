/*
 * Attaches a fish to the player on touch by adding and registering a FishInPlayer on the player.
 * After that the fish copies the player's position every frame.
 */
using UnityEngine;

public class FishInWater : MonoBehaviour
{
	private Transform followTarget;

	private void Start()
	{
	}

	private void Update()
	{
		if ((bool)followTarget)
		{
			base.transform.position = followTarget.position;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			LevelController.instance.PlayerGo.AddComponent<FishInPlayer>();
			followTarget = LevelController.instance.PlayerTr;
			LevelController.instance.PlayerGo.GetComponent<FishInPlayer>().IsInWater(base.gameObject);
			// Disabling the collider ends further trigger callbacks from this fish.
			base.transform.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			followTarget = LevelController.instance.PlayerTr;
			// Gets FishInPlayer but never adds it, so this relies on the component added on enter.
			LevelController.instance.PlayerGo.GetComponent<FishInPlayer>().IsInWater(base.gameObject);
			base.transform.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}

/*
 * Once IsInWater hands it a fish, the first frame with no Leaf-layer hit from the player plays the
 * HideLevel1 animation. It then destroys the fish and removes this component, so this happens
 * once.
 */
using UnityEngine;

public class FishInPlayer : MonoBehaviour
{
	public bool isInWater;

	private GameObject fish;

	private void Update()
	{
		if (isInWater && !Physics2D.Raycast(base.transform.position, base.transform.forward, 100f, LayerMask.GetMask("Leaf")).transform)
		{
			AllFish.instance.HideLevel1Animation();
			LevelController.instance.DestroyGo(fish);
			Object.Destroy(this);
		}
	}

	public void IsInWater(GameObject go)
	{
		isInWater = true;
		fish = go;
	}
}

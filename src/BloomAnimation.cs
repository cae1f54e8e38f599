/*
 * Spawns a BloomLight prefab at this object's position. It spins the object in 40-degree steps
 * every 0.3 seconds until OverXuanZhuan clears the flag. After 3.5 seconds it slides the object
 * and the light 10 units left.
 */
using UnityEngine;

public class BloomAnimation : MonoBehaviour
{
	private GameObject bloomLight;

	private bool isXuanZhuan = true;

	private void Start()
	{
		bloomLight = Object.Instantiate(Resources.Load("PublicPrefabs/BloomLight") as GameObject);
		bloomLight.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
		InvokeRepeating("XuanZhuan", 0f, 0.3f);
		Invoke("MoveX", 3.5f);
	}

	private void MoveX()
	{
		LeanTween.moveLocalX(base.gameObject, base.transform.localPosition.x - 10f, 0.5f);
		LeanTween.moveLocalX(bloomLight, base.transform.localPosition.x - 10f, 0.5f);
	}

	private void XuanZhuan()
	{
		if (isXuanZhuan)
		{
			LeanTween.rotateZ(base.gameObject, base.transform.localEulerAngles.z + 40f, 0.3f);
		}
	}

	public void PlayAnimation(int Star)
	{
		// Star picks the trigger, so 3 fires "Bloom3".
		base.transform.GetComponent<Animator>().SetTrigger("Bloom" + Star);
	}

	private void OverXuanZhuan()
	{
		isXuanZhuan = false;
	}
}

/*
 * Drives a wandering fish. Start picks one of three sprites and, outside the Menu scene, a random
 * size and tint. Every 3 s MovingRotate turns the fish and picks a new speed. FixedUpdate moves it
 * along its up vector and handles a buffered tap, and the trigger handlers turn it around. While
 * LevelController is paused the fish is frozen.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
	private bool isRotate;

	private Ray ray;

	private RaycastHit hit;

	public int move = 1;

	private Rigidbody rigid;

	private float timer = 0.5f;

	private bool isClick;

	public string[] colorStringArray = new string[0];

	private System.Collections.Generic.List<int[]> ColorList = new System.Collections.Generic.List<int[]>();

	private void Start()
	{
		// Random.Range with ints excludes the upper bound, so the sprite index is 0, 1 or 2; the
		// Menu scene always uses 0.
		int num = Random.Range(0, 3);
		if (Application.loadedLevelName == "Menu")
		{
			num = 0;
		}
		base.transform.GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/NewFish" + num, typeof(Sprite)) as Sprite;
		base.transform.GetComponent<Animator>().SetBool("NewFish" + num, value: true);
		if (Application.loadedLevelName != "Menu")
		{
			float num2 = Random.Range(0.35f, 0.5f);
			base.transform.localScale = new Vector3(num2, num2, num2);
			ColorInvert();
			int index = Random.Range(0, ColorList.Count);
			// Each colorStringArray entry is "r,g,b" in 0–255, so "255,128,0" becomes (1, 0.502,
			// 0). With no entries the fish stays white.
			base.transform.GetComponent<SpriteRenderer>().color = ColorList.Count > 0 ? new Color(ColorList[index][0] / 255f, ColorList[index][1] / 255f, ColorList[index][2] / 255f) : Color.white;
		}
		rigid = base.transform.GetComponent<Rigidbody>();
		InvokeRepeating("MovingRotate", 3f, 3f);
	}

	private void ColorInvert()
	{
		foreach (string text in colorStringArray)
		{
			string[] array2 = text.Split(',');
			int[] item = new int[3]
			{
				int.Parse(array2[0]),
				int.Parse(array2[1]),
				int.Parse(array2[2])
			};
			ColorList.Add(item);
		}
	}

	private void MovingRotate()
	{
		if ((bool)LevelController.instance && LevelController.instance.isPause)
		{
			return;
		}
		// Turns by -45 to 44 degrees and sets a speed of 25 to 39. This also ends the 125 boost a
		// tap on this fish gives.
		int degrees = Random.Range(-45, 45);
		move = Random.Range(25, 40);
		base.transform.Rotate(-base.transform.forward * (float)degrees);
	}

	private void Update()
	{
		// A tap holds for one frame only, so it is kept here for the next physics step.
		if (Input.GetMouseButtonDown(0))
		{
			isClick = true;
		}
	}

	private void FixedUpdate()
	{
		if ((bool)LevelController.instance && LevelController.instance.isPause)
		{
			rigid.velocity = Vector2.zero;
			isClick = false;
			return;
		}
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so move 30 at 0.02 s gives a speed
		// of 0.6.
		rigid.velocity = base.transform.up * Time.deltaTime * (float)move;
		if (isClick)
		{
			isClick = false;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, LayerMask.GetMask("Fish")))
			{
				if (hit.transform.name == base.transform.name)
				{
					base.transform.GetComponent<Fish>().move = 125;
				}
				if (hit.transform.name == "Bg" && base.transform.name == "AutoMoveFish1" && timer <= 0f)
				{
					Object.Instantiate(Resources.Load("EffectPrefabs/bowen") as GameObject, hit.point, Quaternion.identity);
					timer = 0.5f;
				}
			}
		}
		timer -= Time.deltaTime;
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Bg"))
		{
			base.transform.Rotate(-base.transform.forward * 180f);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Stone"))
		{
			base.transform.Rotate(-base.transform.forward * 180f);
		}
	}
}

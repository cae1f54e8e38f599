/*
 * Pushes the 2D rigidbody from device tilt on Android and iOS, or from the Horizontal and Vertical
 * axes elsewhere, while LevelController allows movement.
 */
using UnityEngine;

public class BubbleMove : MonoBehaviour
{
	private Rigidbody2D G_rigid;

	private Vector3 G_vec3Forword;

	private float G_fMoveSpeed = 100f;

	private void Start()
	{
		G_rigid = base.transform.GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		if (!LevelController.instance.CanMove)
		{
			return;
		}
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.acceleration.x != 0f || Input.acceleration.y != 0f)
			{
				// Force scales with the step, so tilt 1 at a 0.02 s step gives 1 × 100 × 0.02 = 2.
				G_rigid.AddForce(new Vector2(Input.acceleration.x, Input.acceleration.y) * G_fMoveSpeed * Time.fixedDeltaTime);
			}
		}
		else if (Input.GetAxis("Horizontal") != 0f || Input.GetAxis("Vertical") != 0f)
		{
			G_rigid.AddForce(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * G_fMoveSpeed * Time.fixedDeltaTime);
		}
	}
}

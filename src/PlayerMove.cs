/*
 * Drives the player's Rigidbody2D from tilt input on Android and iOS, or from the Horizontal and
 * Vertical axes elsewhere, and keeps the player's scale and trail effects within bounds.
 * FixedUpdate applies force only while LevelController allows movement and records the last
 * nonzero direction. AddForce, reached through SendMessage from PlayerExit, reuses that direction
 * as a fixed kick. ClampScale runs whenever PlayerExit raises PlayerScale (subscribed in OnEnable,
 * removed in OnDisable) and is also called directly by ShrinkLevel.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance awakened; PlayerExit and ShrinkLevel reach this component
    /// through it.
    /// </summary>
    public static PlayerMove _instance;
	public Rigidbody2D G_rigid;
	public float G_fMoveSpeed = 1.0f;
	private Vector3 G_vec3Forword;
	//是否开启加速度
	private bool G_bIsOpenAccelerat = true;

    /// <summary>
    /// Last nonzero input; it is kept when input drops to zero, so AddForce still has a direction.
    /// </summary>
    private Vector2 moveDirection;

    public float XScreenMin = -14;
    public float XScreenMax = 14;
    public float YScreenMin = -8;
    public float YScreenMax = 8;
    private void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        PlayerExit.PlayerScale += ClampScale;
    }

    void OnDisable()
    {
        PlayerExit.PlayerScale -= ClampScale;
    }
    void Start()
    {
        G_rigid = GetComponent<Rigidbody2D>();
    }

    public void SetVelocityZero()
    {
        // Stops all linear motion; DunEffect calls this before its squash animation.
        transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void AddForce()
    {
        // Each axis collapses to -1, 0 or 1, so the kick has a fixed size: direction (0.3, -0.8)
        // becomes (1, -1) times 25, a force of (25, -25).
        float fx = 0;
        float fy = 0;
        if (moveDirection.x > 0)
        {
            fx = 1;
        }
        if (moveDirection.x < 0)
        {
            fx = -1;
        }
        if (moveDirection.y > 0)
        {
            fy = 1;
        }

        if (moveDirection.y < 0)
        {
            fy = -1;
        }
        G_rigid.AddForce(new Vector2(fx, fy) * 25);
    }

    public void ClampScale()
    {
        // Limits are world sizes divided by the parent's scale, so the world size stays within 0.2
        // to 0.5, or 0.1 to 0.6 on shrink levels; a parent scale of 2 gives local limits of 0.1 to
        // 0.25.
        float min = 0.2f / transform.parent.localScale.x;
        float max = 0.5f / transform.parent.localScale.x;
        if (LevelController.instance.isShrinkLevel)
        {
            min = 0.1f / transform.parent.localScale.x;
            max = 0.6f / transform.parent.localScale.x;
        }
        transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x, min, max), Mathf.Clamp(transform.localScale.y, min, max), Mathf.Clamp(transform.localScale.z, min, max));

        // With tuowei1 active, its particle sizes grow linearly with local x scale; at 0.2 they
        // are 0.06 to 0.2.
        if (transform.Find("tuowei1").gameObject.activeInHierarchy)
        {
            transform.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>().minSize = (transform.localScale.x - 0.2f) * 3.3f * 0.03f + 0.06f;
            transform.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>().maxSize = (transform.localScale.x - 0.2f) * 3.3f * 0.05f + 0.2f;
        }
        else
        {
            // Otherwise the caihong trail width follows world size: a world size of 0.2 gives a
            // start width of 0.15 and an end width of 0.075.
            transform.Find("caihong").GetComponent<TrailRenderer>().startWidth = 0.15f * (transform.parent.localScale.x * transform.localScale.x) / 0.2f;
            transform.Find("caihong").GetComponent<TrailRenderer>().endWidth = 0.075f * (transform.parent.localScale.x * transform.localScale.x) / 0.2f;
        }

    }

    void FixedUpdate()
    {

        // While movement is blocked, no force is applied and the emission state is left as it was.
        if (!LevelController.instance.CanMove)
            return;
        if (G_bIsOpenAccelerat) //陀螺仪控制
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                G_vec3Forword = new Vector3(Input.acceleration.x, Input.acceleration.y, 0);
                // Zero tilt switches tuowei1 emission off and leaves moveDirection unchanged.
                if (Input.acceleration.x != 0 || Input.acceleration.y != 0)
                {
                    moveDirection = Input.acceleration;
                    // Force scales with the tilt amount, G_fMoveSpeed and the fixed step length.
                    G_rigid.AddForce(new Vector2(Input.acceleration.x, Input.acceleration.y) * G_fMoveSpeed * Time.fixedDeltaTime);
                    transform.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>().emit = true;
                }
                else
                {
                    transform.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>().emit = false;
                }
            }
            else {
                G_vec3Forword = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
                if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                {

                    moveDirection = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                    G_rigid.AddForce(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) * G_fMoveSpeed * Time.fixedDeltaTime);
                    transform.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>().emit = true;
                }
                else
                {
                    transform.Find("tuowei1").GetComponent<EllipsoidParticleEmitter>().emit = false;
                }
            }
        }
        


        
    }
}

/*
 * Moves a wandering object around inside its parent. Every 3 s it turns by a random angle and
 * picks a new speed, and FixedUpdate drives it along its up axis. Pausing zeroes its velocity and
 * skips turns. It turns away from certain named objects and leaf edges that share its parent. It
 * kills the player once, through PlayerDead(3), on touching the player's exit trigger while the
 * player is in the same parent.
 */
using UnityEngine;
using System.Linq;

public class Warm : MonoBehaviour
{
    public float move = 10;
    private Rigidbody2D rigid;
    private bool isInLeaf = true;
    private Transform player;
    private bool isDie = false;
    private RaycastHit2D hit;

    // Use this for initialization
    void Start()
    {
        rigid = transform.GetComponent<Rigidbody2D>();
        InvokeRepeating("MovingRotate", 0, 3);
        player = LevelController.instance.PlayerTr;
    }

    private void MovingRotate()
    {
        if (LevelController.instance.isPause)
        {
            return;
        }
        // Integer Random.Range excludes the upper bound, so angles run from -45 to 44 and speeds
        // from 10 to 19.
        int i = Random.Range(-45, 45);
        move = Random.Range(10, 20);
        transform.Rotate(-transform.forward * i);
    }

    void FixedUpdate()
    {
        if (LevelController.instance.isPause)
        {
            rigid.velocity = Vector2.zero;
            return;
        }
        // In FixedUpdate Time.deltaTime is the fixed step, so move 15 at a 0.02 s step gives a
        // speed of 0.3.
        rigid.velocity = transform.up * Time.deltaTime * move;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Contains("水滴") && other.transform.parent.name == transform.parent.name)
        {
            int a = Random.Range(90, 180);
            transform.Rotate(-other.transform.forward * a);
        }
        if (other.CompareTag("PlayerExit") && LevelController.instance.PlayerTr.parent.name == transform.parent.name)
        {
            // isDie makes this object call PlayerDead only once.
            if (isDie)
            {
                return;
            }
            isDie = true;
            LevelController.instance.PlayerDead(3);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Leaving its own leaf turns it 180° so it heads back.
        if (other.CompareTag("Leaf") && other.transform.parent == transform.parent)
        {
            transform.Rotate(-other.transform.forward * 180);
        }
    }
}

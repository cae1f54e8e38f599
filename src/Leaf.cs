/*
 * Lets the player stand on a leaf: PlayerExit contact sets isLive and hands the parent leaf to
 * PlayerExit.GetLeaf. Enter skips LeafUpDown leaves whose parent z is below the player's parent.
 * Stay does the reverse: when the leaf's parent is lower, only LeafUpDown leaves are accepted.
 */
using UnityEngine;

public class Leaf : MonoBehaviour
{

    private Transform player;

    private GameObject nextLeaf;

    // Use this for initialization
    void Start()
    {
        player = LevelController.instance.PlayerTr;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerExit"))
        {
            if (transform.parent.position.z < player.parent.position.z)
            {
                if (transform.parent.GetComponent<LeafUpDown>())
                {
                    return;
                }
            }
            LevelController.instance.isLive = true;
            GameObject.Find("LevelController/PlayerExit").GetComponent<PlayerExit>().GetLeaf(transform.parent.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
    
        // This z check runs before the tag check, so it applies to every collider that stays in
        // the trigger.
        if (transform.parent.position.z < player.parent.position.z)
        {
            if (transform.parent.GetComponent<LeafUpDown>())
            {

            }
            else
            {
                return;
            }
        }

        if (other.CompareTag("PlayerExit"))
        {
     
            LevelController.instance.isLive = true;
            GameObject.Find("LevelController/PlayerExit").GetComponent<PlayerExit>().GetLeaf(transform.parent.gameObject);
        }
    }

    void JudgePlayerHight()
    {

    }


}

/*
 * While an object tagged Player or PlayerExit stays in this trigger, each physics step shrinks
 * this object by 10% and grows the 玩家 object under BJ/Water by 0.01 on every axis. This object is
 * destroyed once its x scale drops below 0.2.
 */
using UnityEngine;

public class IndructWater : MonoBehaviour
{
    Transform PlayerTr;
    void Start()
    {
        PlayerTr = GameObject.Find("BJ/Water").transform.Find("玩家");
    }
    void Update()
    {
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "PlayerExit")
        {
                if (transform.localScale.x < 0.2f)
                {
                    Destroy(gameObject);
                }
                // Destroy takes effect at the end of the frame, so the step that triggers it still
                // shrinks this object and grows the player.
                transform.localScale *= 0.9f;
                PlayerTr.transform.localScale += Vector3.one * 0.01f;
        }
    }

}

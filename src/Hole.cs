/*
 * A hole that kills the player on PlayerExit contact when the combined scale (local x times parent
 * x) is at most playerDropScale. It plays a sound, spawns a death effect and calls PlayerDead(0);
 * larger players pass over.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{

    private Transform player;

    public float playerDropScale;

    // Use this for initialization
    void Start()
    {
        player = LevelController.instance.PlayerTr;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerExit"))
        {
            if (player.localScale.x * player.parent.localScale.x > playerDropScale)
            {
                return;
            }

            //掉露珠音效
            AudioControler.instance.PlaySound("游戏失败露珠掉落");
            
            Instantiate(Resources.Load("EffectPrefabs/Death"), transform.position, Quaternion.identity);

            LevelController.instance.PlayerDead(0);
        }
    }
}

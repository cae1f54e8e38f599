/*
 * Marks the level as a shrink level and shrinks the player once per second of active play, killing
 * it at a world size of 0.1 or less and re-clamping its scale each tick.
 */
using UnityEngine;

public class ShrinkLevel : MonoBehaviour {
    Transform player;
    float timer;
    public float ShrinkTime = 50;
	// Use this for initialization
	void Start () {
        LevelController.instance.isShrinkLevel = true;
        player = LevelController.instance.PlayerTr;
        // Dividing by the parent's scale starts the player at a world size of 0.3.
        player.localScale = new Vector3(0.3f / player.parent.localScale.x, 0.3f / player.parent.localScale.x, 0.3f / player.parent.localScale.x);
	}
	
	// Update is called once per frame
	void Update () {
        // The timer freezes, without resetting, while paused, dead, unable to move or in the air.
        if (LevelController.instance.isPause || !LevelController.instance.isLive|| !LevelController.instance.CanMove||LevelController.instance.isAir)
            return;
        timer += Time.deltaTime;
        if (timer >= 1f)
        {
            timer = 0;
            // The default ShrinkTime of 50 removes 0.01 of world size per second, so from 0.3
            // death comes after about 20 seconds.
            player.localScale -= 0.5f / ShrinkTime / player.parent.localScale.x * Vector3.one;
            if(player.localScale.x*player.parent.localScale.x<=0.1f)
                LevelController.instance.PlayerDead(2);
            PlayerMove._instance.ClampScale();
        }
		
	}
}

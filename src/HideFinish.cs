/*
 * When the player touches this object in level 7, 9 or 20, it plays the fish animation; in level
 * 13, it locks movement and jumps to the second hidden level. It then disables its collider and
 * object, so it fires once. It does nothing in any other level.
 */
using UnityEngine;

public class HideFinish : MonoBehaviour {


    private void Start()
    {
    }



    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") || other.CompareTag("PlayerExit"))
        {
            if (LevelController.instance.playingLevel == 9)
            {
                AllFish.instance.FishAnimation();
                GetComponent<CircleCollider2D>().enabled = false;
                gameObject.SetActive(false);
            }
            if (LevelController.instance.playingLevel == 13)
            {
                LevelController.instance.CanMove = false;
                UserFace.instance.JumpToHideLevel2();
                GetComponent<CircleCollider2D>().enabled = false;
                gameObject.SetActive(false);
            }
            if (LevelController.instance.playingLevel == 20)
            {
                AllFish.instance.FishAnimation();
                GetComponent<CircleCollider2D>().enabled = false;
                gameObject.SetActive(false);
            }
            if (LevelController.instance.playingLevel == 7)
            {
                AllFish.instance.FishAnimation();
                GetComponent<CircleCollider2D>().enabled = false;
                gameObject.SetActive(false);
            }
            
        }
    }
}

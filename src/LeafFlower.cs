/*
 * Bonus flower that works only when isHideLevel2 is set or the "HideLevel2" preference is 1. On
 * player contact it plays a sound, sends a UI effect to the star that adds 5 to the score, and
 * fires an Animator trigger named after the object. It then disables its collider, so it rewards
 * once.
 */
using UnityEngine;

public class LeafFlower : MonoBehaviour {

    public bool isHideLevel2;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isHideLevel2 || PlayerPrefs.GetInt("HideLevel2", 0) == 1)
        {
            if (other.CompareTag("Player") || other.CompareTag("PlayerExit"))
            {

                AudioControler.instance.PlaySound("功能触发音效3");


                GameObject lightGo = Instantiate((Resources.Load("PublicPrefabs/" + LevelController.instance.eatDewEffectPath)) as GameObject);
                lightGo.transform.SetParent(GameObject.Find("Canvas").transform);
                lightGo.transform.SetAsFirstSibling();
                // Divides by 1.9 rather than 2, which places the effect slightly off the flower's
                // screen position.
                lightGo.transform.localPosition = Camera.main.WorldToScreenPoint(transform.position) - new Vector3(Screen.width / 1.9f, Screen.height / 1.9f, 0);



                LeanTween.move(lightGo, GameObject.Find("Canvas/UserFace/Star").transform.position + new Vector3(12f, 7f, 0), 1.5f).setOnComplete(() =>
                {
                    LevelController.instance.DestroyGo(lightGo);
                    AddScore.instance.AddScoreUserFace(5);
                });


                transform.GetComponent<Animator>().SetTrigger(transform.name);

                transform.GetComponent<CircleCollider2D>().enabled = false;
            }
        }
    }
}

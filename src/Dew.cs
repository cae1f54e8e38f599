/*
 * Dew pickup that the player absorbs by staying in its trigger while both share the same parent.
 * Each physics step of contact shrinks the dew by 10% and refreshes the absorb animation and the
 * PlayerExit scale. The first time the dew falls to half its starting width, the player grows,
 * OnEatDewCompleted fires and half of Score goes to LevelController.AddPrecent. At 0.2 width the
 * same reward runs again, followed by a sound and a UI effect that flies to the star and adds
 * Score. Then the event fires again, a RandomBornDew parent respawns in timed levels, and the dew
 * is destroyed.
 */
using UnityEngine;

public class Dew : MonoBehaviour
{

    public float Score;

    private float previousLocalX;

    private Transform playerTr;
    /// <summary>
    /// Fraction of the level's adjusted total that half of this dew is worth, computed in Start;
    /// e.g. Score 10 with AllScore 100 gives 5 / 90 ≈ 0.056, so each reward adds 0.6 × 0.056 ≈
    /// 0.033 to the player's scale.
    /// </summary>
    private float inTotalscorePrecrnt;

    /// <summary>
    /// Makes the half-size reward fire once, even though the half-size test stays true on every
    /// later step.
    /// </summary>
    private bool oneAddScore=true;

    public static event System.Action OnEatDewCompleted;
    // Use this for initialization
    void Start()
    {
        previousLocalX = transform.localScale.x;
        playerTr = LevelController.instance.PlayerTr;
        // AllScore is indexed by playingLevel − 1, so level numbers start at 1. Start therefore
        // needs LevelController and the Score UI to exist already.
        inTotalscorePrecrnt = this.Score/2 / (GameObject.Find("Canvas/UserFace/Score").GetComponent<Score>().AllScore[LevelController.instance.playingLevel - 1] * 0.9f);
    }

    Vector3 GetPlayerScale()
    {
        Vector3 temp;
        // Combined scale is taken from the x axes only, so the result is uniform even if y or z
        // differ.
        float temps = playerTr.localScale.x * playerTr.parent.localScale.x;
        temp = new Vector3(temps, temps, temps);
        return temp;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        
        // Dew on a different parent from the player ignores the contact entirely.
        if (playerTr.parent != transform.parent)
        {
            return;
        }

        if (other.tag == "Player" || other.tag == "PlayerExit")
        {
            // Trace from width 1: steps shrink it to 0.9, 0.81, … 0.478, so this fires on the
            // eighth step of contact.
            if (transform.localScale.x <= previousLocalX / 2f&&oneAddScore)
            {
                Vector3 temp;
                temp =GetPlayerScale()+ Vector3.one * 0.6f*inTotalscorePrecrnt;
                // If the new combined scale reaches 0.5, all axes are capped at 0.5.
                if (temp.x>=0.5f)
                {
                    temp = new Vector3(0.5f, 0.5f, 0.5f);
                }
                // The target is a combined scale, so it is divided by the parent's scale before
                // being tweened as the player's local scale.
                LeanTween.scale(playerTr.gameObject, temp / playerTr.parent.localScale.x, 0.3f);
                PlayerMove._instance.ClampScale();
                if (OnEatDewCompleted != null)
                {
                    OnEatDewCompleted();
                }                      
                LevelController.instance.AddPrecent(Score / 2f);
                oneAddScore = false;
            }


            playerTr.Find("PlayerAbsorb").GetComponent<PlayerBeginAnimation>().ShowAbsorbAnimation();

            // The shrink happens after the half-size check, so the reward is seen one step late.
            // From width 1, 0.9^16 ≈ 0.185 triggers the final branch on the sixteenth step.
            transform.localScale *= 0.9f;

            GameObject.Find("LevelController/PlayerExit").GetComponent<PlayerExit>().SetScale();

            // This limit is absolute, unlike the half-size limit. A dew starting below width 0.4
            // reaches it before half size and gets only this reward.
            if (transform.localScale.x <= 0.2f)
            {
                Vector3 temp;
                temp = GetPlayerScale() +  Vector3.one * 0.6f*inTotalscorePrecrnt;
                if (temp.x >= 0.5f)
                {
                    temp = new Vector3(0.5f, 0.5f, 0.5f);
                }
                LeanTween.scale(playerTr.gameObject,temp/ playerTr.parent.localScale.x, 0.3f);
                PlayerMove._instance.ClampScale();
                LevelController.instance.AddPrecent(Score / 2f);
                AudioControler.instance.PlaySound("SkillFinish");



                // The loop body runs exactly once.
                for (int i = 0; i < 1; i++)
                {
                    float temp1 = Random.Range(-25f, 25);
                    float temp2 = Random.Range(-25f, 25);

                    GameObject lightGo = Instantiate(Resources.Load("PublicPrefabs/" + LevelController.instance.eatDewEffectPath) as GameObject);

                    lightGo.transform.SetParent(GameObject.Find("Canvas").transform);

                    lightGo.transform.SetAsFirstSibling();
                    // Shifts the player's screen-pixel position so that the screen centre maps to
                    // the canvas origin.
                    lightGo.transform.localPosition = Camera.main.WorldToScreenPoint(playerTr.transform.position)-new Vector3(Screen.width/2f,Screen.height / 2f,0);

                   

                    // Score is cast to int before it is added to the UI score, so a fractional
                    // part is dropped.
                    LeanTween.move(lightGo, GameObject.Find("Canvas/UserFace/Star").transform.position+ new Vector3(12f,7f,0), 1.5f).setOnComplete(() => 
                    {
                        LevelController.instance.DestroyGo(lightGo);
                        AddScore.instance.AddScoreUserFace((int)Score);
                    });

                }


                // When the half-size branch also ran, one dew raises this event twice.
                if (OnEatDewCompleted != null)
                {
                    OnEatDewCompleted();
                }

                // Respawning happens only in timed levels and only if the parent carries a
                // RandomBornDew.
                if (transform.parent.GetComponent<RandomBornDew>() && LevelController.instance.isTimeLevel)
                {
                    transform.parent.GetComponent<RandomBornDew>().SecondsBornDew();
                }


                Destroy(gameObject);
            }

        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {

        }
    }
}

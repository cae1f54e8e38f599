/*
 * Runs the timing of the bubble skill: a 3-second fill that follows the player, then a cooldown
 * shown on a canvas button. ChangeForm starts the fill only when the player is alive, can move and
 * PlayerGo is inactive. Update drains the fill and, at zero, calls ChangeToWater and EndBubble,
 * which starts the cooldown with the button made non-interactive. When the cooldown reaches zero,
 * EndSkillCold restores the button, plays its particles and a sound. Neither timer advances while
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkillImage : MonoBehaviour
{
    Image filled,filled2;
    bool isStart;
    bool isStartSkillCold;
    float skillCold = 30;
    public float preSkillCold;
    Text SkillColdText;
    // Use this for initialization
    void Start()
    {
        // Level 10 gets a 15-second cooldown; every other level gets 30.
        if (LevelController.instance.playingLevel == 10)
            preSkillCold = 15;
        else
            preSkillCold = 30;
        skillCold = preSkillCold;
        filled = transform.Find("Filled").GetComponent<Image>();
        filled.gameObject.SetActive(false);
        filled2 = GameObject.Find("Canvas").transform.Find("Skill/SkillFilled").GetComponent<Image>();
        filled2.gameObject.SetActive(false);
        SkillColdText = GameObject.Find("Canvas").transform.Find("Skill/Text").GetComponent<Text>();
        SkillColdText.text = string.Empty;
    }

    /// <summary>
    /// 变身
    /// </summary>
    public void ChangeForm()
    {
        if (!LevelController.instance.isLive)
            return;
        if (!LevelController.instance.CanMove)
            return;
        // Starts only while PlayerGo is inactive, which is when Update follows PlayerBubbleTr.
        if (LevelController.instance.PlayerGo.activeInHierarchy)
            return;
        isStart = true;
        filled.gameObject.SetActive(true);
        filled.fillAmount = 1;
        float tempScale = LevelController.instance.PlayerTr.localScale.x * LevelController.instance.PlayerTr.parent.localScale.x;
        // Sizes the fill at five times the player's world size: a world size of 0.3 gives 1.5.
        filled.transform.localScale = new Vector3(tempScale * 5, tempScale * 5, tempScale * 5);
        UserFace.instance.skillGo.GetComponent<Button>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Position tracking runs before the pause check, so the fill keeps following even while
        // paused.
        if (LevelController.instance.PlayerGo.activeInHierarchy)
            transform.position = LevelController.instance.PlayerTr.position;
        else
            transform.position = LevelController.instance.PlayerBubbleTr.position;
        if (LevelController.instance.isPause)
            return;
        if (isStart)
        {
            // Dividing by 3 empties a full fill in three seconds.
            filled.fillAmount -= Time.deltaTime / 3;
            if (filled.fillAmount <= 0)
            {
                LevelController.instance.ChangeToWater();
                EndBubble();
            }
        }
        if (isStartSkillCold)
        {
            skillCold -= Time.deltaTime;
            filled2.fillAmount -= Time.deltaTime / preSkillCold;
            // The countdown text rounds to the nearest second: 14.6 shows 15.
            SkillColdText.text = Mathf.RoundToInt(skillCold) + string.Empty;
            if (skillCold <= 0)
            {
                EndSkillCold();
            }
        }
    }

    public void EndBubble()
    {
        filled.gameObject.SetActive(false);
        isStart = false;
        filled.gameObject.SetActive(false);
        filled2.gameObject.SetActive(true);
        filled2.fillAmount = 1;
        filled2.transform.parent.GetComponent<Button>().interactable = false;
        isStartSkillCold = true;
    }

    void EndSkillCold()
    {
        // Reset so the next cooldown starts from the full duration.
        skillCold = preSkillCold;
        filled2.gameObject.SetActive(false);
        isStartSkillCold = false;
        SkillColdText.text = string.Empty;
        filled2.transform.parent.GetComponent<Button>().interactable = true;
        filled2.transform.parent.Find("Particle System").GetComponent<ParticleSystem>().Play(true);
        AudioControler.instance.PlaySound("SkillFinish");
        UserFace.instance.skillGo.GetComponent<Button>().enabled = true;
        
    }
}

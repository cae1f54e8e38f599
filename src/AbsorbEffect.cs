/*
 * Moves and plays the player's absorb effect in response to three game events it listens to while
 * enabled. Eating dew and levelling up each move it to a fixed offset under the player and
 * cross-fade it into one of two clips. Changing to bubble clears its sprite and returns it to
 * Idle.
 */
using UnityEngine;
 
public class AbsorbEffect : MonoBehaviour
{
    Transform player;
    Animator anim;
    void OnEnable()
    {
        // The parent is treated as the player, and the Animator is taken from the parent's child
        // named AbsorbEffect.
        player = transform.parent;
        anim = player.Find("AbsorbEffect").GetComponent<Animator>();
        Dew.OnEatDewCompleted += EatDewCompleted;
        LevelController.OnChangeToBubble += OnChangeToBubble;
        PlayerBeginAnimation.OnPlayerLevelUp += OnPlayerLevelUp;

    }

    void OnDisable()
    {
        Dew.OnEatDewCompleted -= EatDewCompleted;
        LevelController.OnChangeToBubble -= OnChangeToBubble;
        PlayerBeginAnimation.OnPlayerLevelUp -= OnPlayerLevelUp;
    }

    void EatDewCompleted()
    {
        // The dew clip starts only while layer 0 is in Idle, so a clip that is already playing is
        // not restarted.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            transform.localPosition = new Vector3(0, -0.14f, 0);
            anim.CrossFade("吸收特效2", 0);
        }
    }
    void OnPlayerLevelUp()
    {
        transform.localPosition = new Vector3(0, 0.2f, 0);
        anim.CrossFade("吸收特效1", 0, 0);
    }
    void OnChangeToBubble()
    {
        transform.GetComponent<SpriteRenderer>().sprite = null;
        transform.GetComponent<Animator>().CrossFade("Idle", 0);
    }


}

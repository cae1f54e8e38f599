/*
 * Follows the player each frame and decides, when the player leaves the trigger of the leaf it is
 * parented to, whether it landed on another leaf or died. GetLeaf records the candidate leaf from
 * outside. OnTriggerExit2D marks the level not alive, hides the caihong trail and starts
 * JudgeLive. JudgeLive waits three fixed steps, giving isLive time to be set true again elsewhere,
 * then either reparents the player to nextLeaf and triggers that leaf's optional behaviours, or
 * spawns a death effect and calls PlayerDead. preLeaf and nextLeaf carry state between these
 * steps.
 */
using UnityEngine;
using System.Collections;

public class PlayerExit : MonoBehaviour
{

    private Transform player;
    private GameObject nextLeaf;
    private GameObject preLeaf;

    /// <summary>
    /// Static callback raised after a successful leaf change; PlayerMove subscribes its ClampScale
    /// to it.
    /// </summary>
    public static System.Action PlayerScale;
    /// <summary>
    /// Index into the thresholds in SetScale; each threshold passed advances it, and once past the
    /// last one SetScale returns at once.
    /// </summary>
    private int i = 0;

    // Use this for initialization
    void Start()
    {
        player = LevelController.instance.PlayerTr;
        preLeaf = player.parent.gameObject;
    }

    void Update()
    {
        // Keeps this trigger object on the player's position so its exit events track the player.
        transform.position = LevelController.instance.PlayerTr.position;
    }

    public void GetLeaf(GameObject nextLeafGo)
    {
        nextLeaf = nextLeafGo;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Only the leaf the player is currently parented to counts; exits from any other leaf
        // collider are ignored.
        if (other.tag == "Leaf" && other.transform.parent == LevelController.instance.PlayerTr.parent)
        {
            // The leaf being left; JudgeLive uses it for DunEffect's depth comparison and for
            // LeafUpDown.Reversal.
            preLeaf = other.transform.parent.gameObject;

            // Assume death until isLive is set back to true during JudgeLive's wait.
            LevelController.instance.isLive = false;
            //关闭拖尾特效
            if (player.Find("caihong").gameObject.activeInHierarchy)
                player.Find("caihong").GetComponent<TrailRenderer>().enabled = false;
            StartCoroutine(JudgeLive());
        }
    }

    /// <summary>
    /// 控制水滴缩放
    /// </summary>
    public void SetScale()
    {
        // Thresholds on the player's x scale relative to its parent leaf. Example: a ratio of 0.5
        // with i at 0 passes 0.45, grows this object by 0.1 on every axis and moves i to 1, so the
        // next growth needs 0.7.
        float[] temp = new float[2] { 0.45f, 0.7f };
        if (i > temp.Length - 1)
            return;

        if (player.localScale.x / player.parent.localScale.x >= temp[i])
        {
            transform.localScale += 0.1f * Vector3.one;
            i += 1;
        }
    }

    IEnumerator JudgeLive()
    {
        // Three fixed steps of waiting let physics contacts with the next leaf register before
        // isLive is read.
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        if (LevelController.instance.isLive)
        {
            // nextLeaf must have been supplied through GetLeaf before this point.
            player.SetParent(nextLeaf.transform);
            // Counter-rotates the player by the new leaf's Z angle.
            player.localEulerAngles = new Vector3(0, 0, -nextLeaf.transform.localEulerAngles.z);
            DunEffect();
            if (PlayerScale != null)
                PlayerScale();
            //调用是否下沉
            if (nextLeaf.GetComponent<LeafSink>())
                nextLeaf.GetComponent<LeafSink>().Sink();
            if (nextLeaf.GetComponent<LeafMovePath>())
                nextLeaf.GetComponent<LeafMovePath>().isHavePlayer = true;
            if (nextLeaf.GetComponent<LeafUpDown>())
                nextLeaf.GetComponent<LeafUpDown>().UpDown();
            if (preLeaf.GetComponent<LeafUpDown>())
                preLeaf.GetComponent<LeafUpDown>().Reversal();
        }
        else
        {
            // A child moves with its parent, so on these moving leaves the dead player is first
            // detached to the scene root.
            if (player.parent.GetComponent<LeafMovePath>() || player.parent.GetComponent<LeafMovePingPong>() || player.parent.GetComponent<LeafMoveSingle>())
            {
                player.SetParent(transform.root);
            }
            Instantiate(Resources.Load("EffectPrefabs/Death"), transform.position, Quaternion.identity);
            LevelController.instance.PlayerDead(0);
        }
        // After a quarter second the caihong trail is switched back on in both outcomes, provided
        // that child is active.
        yield return new WaitForSeconds(0.25f);
        if (player.Find("caihong").gameObject.activeInHierarchy)
            player.Find("caihong").GetComponent<TrailRenderer>().enabled = true;
    }

    void DunEffect()
    {
        // Leaves at the same depth skip the landing effect entirely.
        if (nextLeaf.transform.position.z == preLeaf.transform.position.z)
            return;
        AudioControler.instance.PlaySound("吃水珠");
        iTween.ShakeScale(nextLeaf, Vector3.one * 0.02f, 0.25f);
        PlayerMove._instance.SetVelocityZero();
        Vector3 lastScale = player.localScale;
        // Squash to 75% in 0.1 s, then restore the saved scale in another 0.1 s.
        LeanTween.scale(player.gameObject, lastScale * 0.75f, 0.1f).setOnComplete(
            () =>
            {
                LeanTween.scale(player.gameObject, lastScale * 1, 0.1f).setOnComplete(
                        () =>
                        {
                            // After the bounce, the player's z is clamped between 2 and 1 units in
                            // front of its new parent, with a 0.1 margin; a leaf at z 0 gives a
                            // range of -1.9 to -1.1.
                            float backLeaf = player.parent.position.z - 2;
                            float nearLeaf = player.parent.position.z - 1;
                            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, Mathf.Clamp(player.transform.position.z, backLeaf + 0.1f, nearLeaf - 0.1f));

                            // SendMessage reaches PlayerMove's private AddForce, kicking the
                            // player along its last move direction.
                            player.gameObject.SendMessage("AddForce");
                        }
                    );
            }
        );
    }
}

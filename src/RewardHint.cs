/*
 * Shows a reward popup for skin currentShow+1. In Start it moves itself to the centre of the
 * Canvas, shows that skin's sprite, and wires its two buttons. Use applies and saves the skin;
 * Sure only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardHint : MonoBehaviour
{
    Image skinImage;
    Button useBtn;
    Button sureBtn;
    /// <summary>
    /// Needs to be set before Start runs; the shown and applied skin is one past it, so 0 gives
    /// skin 1.
    /// </summary>
    public int currentShow;
    void Start()
    {
        transform.SetParent(GameObject.Find("Canvas").transform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        skinImage = transform.Find("Image").GetComponent<Image>();
        useBtn = UIUtility.FindDeepChild<Button>(gameObject, "Use");
        sureBtn = UIUtility.FindDeepChild<Button>(gameObject, "Sure");
        // Use writes the same skin index under both the currentSkin and currentUse keys.
        useBtn.onClick.AddListener(() =>
        {
            AudioControler.instance.PlaySound("SkillFinish");
            //changeSkin
            LevelController.instance.SetSkin(currentShow+1);
            PlayerPrefs.SetInt("currentSkin", currentShow + 1);
            PlayerPrefs.SetInt("currentUse", currentShow + 1);
            gameObject.SetActive(false);
        });

        sureBtn.onClick.AddListener(() =>
        {
            AudioControler.instance.PlaySound("UI点击1");
            gameObject.SetActive(false);
        });

        // currentShow+1 must be a valid index into playerSkinArray.
        skinImage.sprite = LevelController.instance.playerSkinArray[currentShow+1];


    }
}

/*
 * Sets the weather icon and effect from playingLevel. Levels in yuArray get the yu sprite,
 * activate Rain under 2DGame with a sound, and hide the rain again after 3 s. Levels in yinArray
 * get the yin sprite and fade both clouds out over 5 s. Levels in qingArray get the qing sprite,
 * slide the clouds 918 units to each side and fade WeatherBg out over 1.25 s. A level in none of
 * the arrays keeps the default sprite and effects. After 1 s the icon eases to a fixed local
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weather : MonoBehaviour
{
    public Sprite qing;
    public Sprite yu;
    public Sprite yin;
    /// <summary>
    /// The arrays are checked in yu, yin, qing order. As listed, levels 1 to 25 each appear in
    /// exactly one array, so only one branch runs.
    /// </summary>
    private int[] yinArray = new int[] { 1, 4, 5, 7, 9, 12, 13, 16, 23, 20 };
    private int[] yuArray = new int[] { 2, 6, 10, 17, 18, 21, 22 };
    private int[] qingArray = new int[] { 3, 8, 11, 14, 15, 19, 24, 25 };

    private Transform weatherEffect;
    private GameObject weatherBg;
    private GameObject cloud1;
    private GameObject cloud2;

    // Use this for initialization
    void Start()
    {
        // WeatherEffect is looked up from the root of this object's hierarchy.
        weatherEffect = transform.root.Find("WeatherEffect");
        weatherBg = weatherEffect.Find("WeatherBg").gameObject;
        cloud1 = weatherEffect.Find("Cloud1").gameObject;
        cloud2 = weatherEffect.Find("Cloud2").gameObject;
        foreach (int i in yuArray)
        {
            if (i == LevelController.instance.playingLevel)
            {
                transform.GetComponent<Image>().sprite = yu;

                GameObject.Find("2DGame").transform.Find("Rain").gameObject.SetActive(true);
                AudioControler.instance.PlaySound("RainSound");
                Invoke("XiaoShi",3);
            }
        }
        foreach (int i in yinArray)
        {
            if (i == LevelController.instance.playingLevel)
            {
                transform.GetComponent<Image>().sprite = yin;
                cloud1.SetActive(true);
                cloud2.SetActive(true);
                LeanTween.alphaCanvas(cloud1.GetComponent<CanvasGroup>(),0,5);
                LeanTween.alphaCanvas(cloud2.GetComponent<CanvasGroup>(), 0, 5);
            }
        }
        foreach (int i in qingArray)
        {
            if (i == LevelController.instance.playingLevel)
            {
                cloud1.SetActive(true);
                cloud2.SetActive(true);
                LeanTween.moveLocalX(cloud1, -918, 1.5f);
                LeanTween.moveLocalX(cloud2, 918, 1.5f);
                transform.GetComponent<Image>().sprite = qing;
                weatherBg.gameObject.SetActive(true);
                LeanTween.alpha(weatherBg.GetComponent<RectTransform>(), 0, 1.25f);
            }
        }
        Invoke("Move", 1);

    }

    private void XiaoShi()
    {
        GameObject.Find("2DGame").transform.Find("Rain").gameObject.SetActive(false);
    }

    void Move()
    {
        LeanTween.moveLocal(gameObject, new Vector3(427.8f, 298.2f, 0), 1).setEaseOutQuad();
    }
}

/*
 * Per-level countdown. Awake exposes the instance, and Start checks a level-to-seconds table. A
 * listed level shows the panel, loads the time and marks isTimeLevel. Counting starts only after
 * StartTime and pauses with the game. In the last 10 s the sprite swaps and an alarm plays once
 * per accumulated second. At zero the player dies with PlayerDead(1), rain is enabled and the
 * countdown stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeftTimeController : MonoBehaviour {

    public static LeftTimeController instance;

    private GameObject main;

    private Text leftTimeText;

    public bool isPause;

    private Image filled;

    private float allTime;

    public float leftTime;

    private bool isStartTime;

    /// <summary>
    /// Keys are level numbers and values are seconds. Keys are unique, so at most one entry matches
    /// the current level.
    /// </summary>
    public Dictionary<int, float> ShowLevel = new Dictionary<int, float>();

    public Sprite leftTenImage;

    private float alarmSoundTime;//报警音效铃声


    private void Awake()
    {
        instance = this;        
    }


    void Start ()
    {
        main = transform.Find("Main").gameObject;
        leftTimeText = main.transform.Find("Text").GetComponent<Text>();
        filled = main.transform.Find("Filled").GetComponent<Image>();
        main.SetActive(false);
        ShowLevel.Add(2, 60);                        
        ShowLevel.Add(6, 60);
        ShowLevel.Add(10, 120);

        ShowLevel.Add(17, 65);        
        ShowLevel.Add(18, 70);
        ShowLevel.Add(21, 90);
        ShowLevel.Add(22, 90);
        

        foreach (var item in ShowLevel)
        {
            if (item.Key == LevelController.instance.playingLevel)
            {
                main.SetActive(true);                
                leftTime = item.Value;
                leftTimeText.text = item.Value + "s";
                allTime = item.Value;
                LevelController.instance.isTimeLevel = true;
            }
        }
    }

    public void StartTime()
    {
        if (!isStartTime)
        {
            isStartTime = true;
        }
    }

    void Update ()
    {
        if (!isStartTime)
        {
            return;
        }
        // Unlisted levels never count down, even after StartTime.
        if (LevelController.instance.isPause || !LevelController.instance.isTimeLevel)
        {
            return;
        }
        if (leftTime <= 0)
        {
            leftTimeText.text = "0s";                        
            LevelController.instance.PlayerDead(1);
            GameObject.Find("2DGame").transform.Find("Rain").gameObject.SetActive(true);
            AudioControler.instance.PlaySound("RainSound");
            isStartTime = false;
           
        }
        else
        {
            if (leftTime <= 10)
            {
                filled.sprite = leftTenImage;
                alarmSoundTime += Time.deltaTime;
            }
            // alarmSoundTime grows only below 10 s, so the alarm never sounds earlier.
            if (alarmSoundTime >= 1)
            {
                AudioControler.instance.PlaySound("警报");                
                alarmSoundTime = 0;
            }
            leftTime -= Time.deltaTime;
            // Rounds up for display, so 9.2 s shows as "10s".
            leftTimeText.text = Mathf.CeilToInt(leftTime) + "s";
            float temp = leftTime / allTime;
            // Maps the remaining fraction to fill 0.073…0.935; e.g. 30 of 60 s gives 0.073 + 0.5 ×
            // 0.862 = 0.504.
            filled.fillAmount = 0.073f + temp * 0.862f;
        }
    }
}

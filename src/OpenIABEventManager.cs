/*
 * Runs the purchase that unlocks levels. The unlock button logs a charge request, shows a blocking
 * image, and calls ButtonBuy on the current Java activity on Android; in the editor it succeeds at
 * once. The outcome arrives through OnPurchaseSucceed or OnPurchaseFailed, which MyAppleIAP calls
 * by name through SendMessage. Both hide the blocker, and success also raises PP.LevelUnLock to 3
 * and hides the unlock panel.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
public class OpenIABEventManager : MonoBehaviour
{
    public GameObject blockImage, unLockLevel;
    public Button unLock;
    /// <summary>
    /// These Android handles are static, so they are fetched on the first Android purchase and
    /// shared by every instance.
    /// </summary>
    static AndroidJavaClass unityClass;
    static AndroidJavaObject currActivity;
    static bool init;
    string orderId;

    static void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    private void Start()
    {
        unLock.onClick.AddListener(() =>
        {
            ButtonBuy();
        });

        // The unlock panel is shown only when LevelUnLock is exactly 2.
        if(PP.LevelUnLock == 2)
        {
            unLockLevel.gameObject.SetActive(true);
        }
    }

    void ButtonBuy()
    {
        // The order id is kept in a field so OnChargeSuccess can report the same id as the
        // request.
        orderId = DateTime.Now.ToString();
        TDGAVirtualCurrency.OnChargeRequest(orderId, "购买关卡", 6, "CH", 6, "paymentType");

        blockImage.SetActive(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                // The init flag makes the Java lookups happen once per run.
                Init();
                init = true;
            }
            int code = currActivity.Call<int>("ButtonBuy","6.00", "购买完整版");
        }
		//模拟安卓支付页面
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			OnPurchaseSucceed ("aa");
		}
    }

    void OnPurchaseSucceed(string value)
    {
        blockImage.SetActive(false);
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
        Debug.Log("支付成功「――――――――――――――――――――――――――――――――――――――――――――――――――――――――」");
		//提权
		PP.LevelUnLock = 3;
        unLockLevel.gameObject.SetActive(false);

    }
    void OnPurchaseFailed(string value)
    {
        // On failure the blocker is hidden but LevelUnLock and the unlock panel are left as they
        // are.
        blockImage.SetActive(false);
        Debug.Log("支付失败「――――――――――――――――――――――――――――――――――――――――――――――――――――――――」");
    }

}

// Stand-in for the TalkingData analytics service: plain, it keeps and logs what the game reports
// (the start and end, the account and its level, charge requests and successes) for the host to read.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static bool started, ended;

    static TalkingDataGA() { Host.Resetting += () => started = ended = false; }

    /// <summary>
    /// Only sets a flag and logs, where the TalkingData SDK would start a session that reports to
    /// its service.
    /// </summary>
    public static void OnStart(string appId, string channelId) { started = true; Debug.Log("TalkingData start " + channelId); }
    public static void OnEnd() { ended = true; Debug.Log("TalkingData end"); }
}

public class TDGAAccount
{
    public static TDGAAccount current;
    public string accountId;
    public int level;

    static TDGAAccount() { Host.Resetting += () => current = null; }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData account " + accountId);
        return current = new TDGAAccount { accountId = accountId };
    }

    public void SetLevel(int level) { this.level = level; Debug.Log("TalkingData level " + level); }
}

public static class TDGAVirtualCurrency
{
    public static readonly List<string> chargeRequests = new List<string>(), chargeSuccesses = new List<string>();

    static TDGAVirtualCurrency() { Host.Resetting += () => { chargeRequests.Clear(); chargeSuccesses.Clear(); }; }

    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        chargeRequests.Add(orderId);
        Debug.Log("TalkingData charge request " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType);
    }

    public static void OnChargeSuccess(string orderId) { chargeSuccesses.Add(orderId); Debug.Log("TalkingData charge success " + orderId); }
}

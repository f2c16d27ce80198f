// Stand-ins for the analytics services, which can't be had here: each logs the event, nothing more.
using System.Collections.Generic;
using UnityEngine;

public enum AccountType { ANONYMOUS }

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channel) { Debug.Log("analytics: start " + channel); }
    public static void OnEnd() { Debug.Log("analytics: end"); }
    public static void OnEvent(string key, Dictionary<string, string> dict) { Debug.Log("analytics: " + key); }
    public static string GetDeviceId() { return SystemInfo.deviceUniqueIdentifier; }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId) { return new TDGAAccount(); }
    /// <summary>
    /// An empty body: this stub drops the account type, which the TalkingData SDK records for the
    /// account.
    /// </summary>
    public void SetAccountType(AccountType type) { }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, float amount, string currency, float virtualAmount, string paymentType)
    {
        Debug.Log("analytics: charge request " + orderId);
    }
    public static void OnChargeSuccess(string orderId) { Debug.Log("analytics: charge success " + orderId); }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string key) { Debug.Log("analytics: " + key); }
        public static void Event(string key, Dictionary<string, string> dict) { Debug.Log("analytics: " + key); }
    }
}

public class FlurryManager : MonoBehaviour
{
    public static FlurryManager m_pIns;

    void Awake()
    {
        m_pIns = this;
    }

    public void LogEvent(string name) { Debug.Log("analytics: " + name); }
    public void LogEventWithParameters(string name, Dictionary<string, string> parameters) { Debug.Log("analytics: " + name); }
}

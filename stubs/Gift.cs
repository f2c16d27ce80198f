// Stand-in for the gift-code server, which can't be had here. It looks a code up in
// giftcodes.txt (a code and its gift string a line) and answers each code once per device, a
// frame after the request; a code that is unknown or used is answered with a message that
// starts with "Error".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HttpRequest
{
    public static readonly HttpRequest Instance = new HttpRequest();
    public Action<string> OnCommonLogic;
}

public class GiftModule : MonoBehaviour
{
    public static GiftModule m_pIns;
    Dictionary<string, string> m_Codes = new Dictionary<string, string>();
    HashSet<string> m_Used = new HashSet<string>();

    void Awake()
    {
        m_pIns = this;
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "stubs", "giftcodes.txt")))
        {
            string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2) m_Codes[parts[0]] = parts[1];
        }
    }

    public void RedeemGift(string gameId, string deviceId, string code, Action<string> onSuccess, Action<string> onFail)
    {
        StartCoroutine(Answer(deviceId + "/" + code, code, onSuccess, onFail));
    }

    IEnumerator Answer(string key, string code, Action<string> onSuccess, Action<string> onFail)
    {
        yield return null;
        string gift;
        bool ok = m_Codes.TryGetValue(code, out gift) && m_Used.Add(key);
        string msg = ok ? gift : "Error: code unknown or used";
        if (HttpRequest.Instance.OnCommonLogic != null) HttpRequest.Instance.OnCommonLogic(msg);
        if (ok) onSuccess(msg);
        else onFail(msg);
    }
}

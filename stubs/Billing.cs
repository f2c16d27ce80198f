// Stand-in for the SMS billing service, which can't be had here. Every purchase is answered
// unpaid (the fail callback). Only a test's own call to AnswerPaidForTest makes it answer paid.
using UnityEngine;

public delegate void EventResult(params string[] strs);

public enum PAY_CHANNEL { MOBILE, UNICOM, TELECOM }

public class SMSIAPManager : MonoBehaviour
{
    public static SMSIAPManager m_pIns;
    public bool m_DebugMode = false;
    public PAY_CHANNEL payChannel = PAY_CHANNEL.MOBILE;
    bool m_AnswerPaid;

    void Awake()
    {
        m_pIns = this;
    }

    public string GetChannelName()
    {
        return payChannel.ToString();
    }

    public void AnswerPaidForTest(bool paid)
    {
        m_AnswerPaid = paid;
    }

    public void BuyItemTrigger(int index, EventResult success, EventResult fail)
    {
        Debug.Log("billing: item " + index + (m_AnswerPaid ? " paid" : " unpaid"));
        if (m_AnswerPaid) success("order-" + index);
        else fail("unpaid");
    }
}

// The carrier SDK's part of billing.
public class CmBillingAndroid
{
    public static readonly CmBillingAndroid Instance = new CmBillingAndroid();

    public bool IsMusicEnabled()
    {
        return true;
    }

    public void ExitWithUI()
    {
        Application.Quit();
    }
}

/*
 * Runs a spinning jewel the same way Coin runs a coin, with a spin, a pull toward the role and a
 * distance pickup. Unlike the coin, it starts being pulled whenever it is within COIN_SORB_DIS on
 * the ground, with no extra condition. Collecting adds to the jewel count, plays coin animation 5,
 * and destroys the object instead of recycling it.
 */
using UnityEngine;

public class Jewel : MonoBehaviour
{
    private float m_AngleY;
    public int m_JewelValue;

    private GameObject m_pPlayer;
    float m_RotateSpeed = 180.0f;
    Quaternion m_BaseRotate = Quaternion.identity;
    JewelState m_State = JewelState.Jewel_Wait;

    // Use this for initialization
    void Start()
    {
        m_BaseRotate = transform.localRotation;
        m_pPlayer = GameObject.FindWithTag("Player");
    }

    //收集状态
    public void SetState(JewelState state)
    {
        // Setting Jewel_Sorb reparents at once, so the movement step works in the role's local
        // space.
        m_State = state;
        if (m_State == JewelState.Jewel_Sorb)
        {

            gameObject.transform.parent = RoleControl.m_pIns.transform;
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        float tRatio = m_RotateSpeed * Time.deltaTime;

        m_AngleY += tRatio;

        Quaternion tRotate = Quaternion.AngleAxis(m_AngleY, Vector3.up);

        transform.localRotation = tRotate * m_BaseRotate;

        if (m_State == JewelState.Jewel_Wait)
        {
            Vector3 cStart =transform.position;

            cStart.y = 0;

            Vector3 cEnd =RoleControl.m_pIns.transform.position;

            cEnd.y = 0;

            Vector3 cResult = cEnd - cStart;

            // Squared lengths are compared to skip a square root; heights were zeroed above, so
            // only ground distance matters.
            if (cResult.sqrMagnitude < Common.COIN_SORB_DIS * Common.COIN_SORB_DIS)
            {
                m_State = JewelState.Jewel_Sorb;

                gameObject.transform.parent = RoleControl.m_pIns.transform;

                // Returning skips this frame's pickup test right after reparenting.
                return;
            }

        }
        else if (m_State == JewelState.Jewel_Sorb)
        {
            Vector3 tPos = transform.localPosition;

            Vector3 ePos = Vector3.up;

            Vector3 toTarget = ePos - tPos;

            Vector3 cResult = toTarget.normalized;

            Vector3 iPos = transform.localPosition;

            iPos += cResult * Time.deltaTime * Common.COIN_SORB_SPEED;

            transform.localPosition = iPos;
        }

        if (m_pPlayer != null)
        {
            float tBaseDis = 1.0f;

            if (m_State == JewelState.Jewel_Sorb)
            {
                tBaseDis = 2.0f;
            }
            else
            {
                tBaseDis = 1.0f;
            }

            // Measured from half a unit above the player: under 1 unit collects a waiting jewel,
            // under 2 a pulled one.
            float tScan = Vector3.Distance(m_pPlayer.transform.position + Vector3.up * 0.5f, transform.position);

            if (tScan < tBaseDis)
            {
                PickJewel();
            }
        }
    }

    public void SetAngle(float angle)
    {
        // The angle is negated before the remainder, so 90 gives -90 and 400 gives -40.
        m_AngleY = -angle % 360f;
    }

    void PickJewel()
    {
        if(!RoleControl.m_pIns.m_bDead){
            //吃钻石
            GameUIController.m_pIns.m_JewelNum += m_JewelValue;
            GameUIController.m_pIns.UpdateGameNumberDisplay();

            //金币动画
            int animNum = 5;
            CoinAnim.m_pIns.AddOneCoin(animNum);

            SoundController.m_pIns.PlaySoundByName("Coins");
        }

        // The object is destroyed even when the role is dead, only without scoring.
        Destroy(this.gameObject);
    }
}

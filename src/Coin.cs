/*
 * Runs a spinning coin pickup from LateUpdate: each frame it advances the spin, then either checks
 * whether to start being pulled in (Wait) or moves toward the role (Sorb), then tests pickup
 * distance. Being pulled reparents the coin under RoleControl's transform, so its local position
 * is role-relative from then on. PickCoin scores only a living role, then resets the state and
 * hands the object to SceneManager.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private float m_AngleY;
    public int m_CoinValue;

    private GameObject m_pPlayer;
    float m_RotateSpeed = 180.0f;
    Quaternion m_BaseRotate= Quaternion.identity;
    CoinState m_State =CoinState.Coin_Wait;

	// Use this for initialization
    void Start()
    {
        // Kept so the spin is laid on top of the coin's placed orientation instead of replacing
        // it.
        m_BaseRotate =  transform.localRotation;
        // If no object is tagged Player, the pickup test at the end of LateUpdate is skipped.
        m_pPlayer= GameObject.FindWithTag("Player");
    }

    //收集状态
    public void SetState(CoinState state)
    {
        m_State = state;
        if (m_State == CoinState.Coin_Sorb)
        {
           
            gameObject.transform.parent = RoleControl.m_pIns.transform;
        }
    }
	
	// Update is called once per frame
	void LateUpdate () {

        float tRatio = m_RotateSpeed * Time.deltaTime;

        m_AngleY += tRatio;

        Quaternion tRotate = Quaternion.AngleAxis(m_AngleY, Vector3.up);

        transform.localRotation = tRotate * m_BaseRotate;



        if (m_State == CoinState.Coin_Wait)
        {

            if (true == RoleLogic.m_pIns.BeSorbCoin())
            {
                Vector3 cStart = transform.position;

                // Heights are zeroed so only ground distance counts; comparing squared lengths
                // avoids a square root.
                cStart.y = 0;

                Vector3 cEnd = RoleControl.m_pIns.transform.position;

                cEnd.y = 0;

                Vector3 cResult = cEnd - cStart;

                if (cResult.sqrMagnitude < Common.COIN_SORB_DIS * Common.COIN_SORB_DIS)
                {
                    m_State = CoinState.Coin_Sorb;

                    gameObject.transform.parent = RoleControl.m_pIns.transform;

                    // Returning skips the pickup test in the frame the coin was reparented.
                    return;
                }
            }

        }
        else if (m_State == CoinState.Coin_Sorb)
        {
            Vector3 tPos = transform.localPosition;

            // The target is one unit above the role's origin in its local space; each frame the
            // coin steps toward it at COIN_SORB_SPEED units per second.
            Vector3 ePos = Vector3.up;

            Vector3 toTarget = ePos - tPos;

            Vector3 cResult= toTarget.normalized;

            Vector3 iPos = transform.localPosition;

            iPos += cResult * Time.deltaTime*Common.COIN_SORB_SPEED;

            transform.localPosition = iPos;

        }



        if (m_pPlayer != null)
        {

            float tBaseDis = 1.0f;

            if (m_State == CoinState.Coin_Sorb)
            {
                // A pulled coin is caught within 2 units of a point half a unit above the player,
                // a waiting one only within 1.
                tBaseDis = 2.0f;
            }
            else
            {
                tBaseDis = 1.0f;
            }


            float tScan = Vector3.Distance(m_pPlayer.transform.position + Vector3.up * 0.5f, transform.position);

            if (tScan < tBaseDis)
            {
                PickCoin();
            }
        }
	}

    public void SetAngle(float angle)
    {
        // The C# remainder keeps the sign, so -450 gives -90 and 725 gives 5.
        m_AngleY = angle % 360f;
    }

    void PickCoin()
    {

        if (!RoleControl.m_pIns.m_bDead)
        {
            //吃金币
            GameUIController.m_pIns.m_CoinNum+=m_CoinValue;
            GameUIController.m_pIns.UpdateGameNumberDisplay();



            //金币动画
            int animNum = m_CoinValue - 1;

            CoinAnim.m_pIns.AddOneCoin(animNum);

            SoundController.m_pIns.PlaySoundByName("Coins");



        }

        // Reset before recycling so a reused coin starts out waiting.
        m_State = CoinState.Coin_Wait;

        SceneManager.m_pIns.RecycleGameObject(this.gameObject);
    }
}

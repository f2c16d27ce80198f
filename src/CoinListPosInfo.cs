/*
 * Pairs a shared coin formation, looked up by id, with a placement position; m_Info is null for an
 * unregistered id.
 */
using UnityEngine;

public class CoinListPosInfo
{
    public CoinListInfo m_Info;
    public Vector3 m_Pos;

    public CoinListPosInfo(CoinListID id, Vector3 pos)
    {
        m_Info = CoinListStaticData.GetSingleTon().getCoinList(id);
        m_Pos = pos;
    }
}

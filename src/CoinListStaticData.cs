/*
 * Lazily created singleton holding three formations keyed by id: straight lines of 12 and 25 coins
 * and a 12-coin arc. getCoinList hands out the stored instance itself, so a change to its position
 * list is seen by every later lookup; an unknown id yields null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinListStaticData 
{

    private Dictionary<CoinListID,CoinListInfo> m_CoinListMap;

    private CoinListStaticData()
    {
        m_CoinListMap = new Dictionary<CoinListID, CoinListInfo>();

        //直线列队 12个 
        CoinListInfo info = new CoinListInfo(CoinListID.COINLIST_ID_01, CoinListType.COINLIST_STRAIGHT, 12);
        // Dictionary.Add throws on a duplicate key, so each id can be registered only once.
        m_CoinListMap.Add(info.m_ID, info);
        //直线列队 25个 
        info = new CoinListInfo(CoinListID.COINLIST_ID_02, CoinListType.COINLIST_STRAIGHT, 25);
        m_CoinListMap.Add(info.m_ID, info);
        //曲线列队 12个 
        info = new CoinListInfo(CoinListID.COINLIST_ID_03, CoinListType.COINLIST_CURVE, 12);
        // The arc rises from 0.4 to a peak of 3.0 at index 4, falls back symmetrically to 0.4 at
        // index 8, and the last three coins stay at height 0.
        info.m_PosList[0] = SetValue_Y(info.m_PosList[0], 0.4f);
        info.m_PosList[1] = SetValue_Y(info.m_PosList[1], 1.2f);
        info.m_PosList[2] = SetValue_Y(info.m_PosList[2], 2.1f);
        info.m_PosList[3] = SetValue_Y(info.m_PosList[3], 2.6f);
        info.m_PosList[4] = SetValue_Y(info.m_PosList[4], 3.0f);
        info.m_PosList[5] = SetValue_Y(info.m_PosList[5], 2.6f);
        info.m_PosList[6] = SetValue_Y(info.m_PosList[6], 2.1f);
        info.m_PosList[7] = SetValue_Y(info.m_PosList[7], 1.2f);
        info.m_PosList[8] = SetValue_Y(info.m_PosList[8], 0.4f);
        info.m_PosList[9] = SetValue_Y(info.m_PosList[9], 0);
        info.m_PosList[10] = SetValue_Y(info.m_PosList[10], 0);
        info.m_PosList[11] = SetValue_Y(info.m_PosList[11], 0);
        m_CoinListMap.Add(info.m_ID, info);

    }

    private static CoinListStaticData m_pInstance = null;

    public static CoinListStaticData GetSingleTon()
    {
        if (m_pInstance == null)
        {
            m_pInstance = new CoinListStaticData();
        }
        return m_pInstance;
    }

    private Vector3 SetValue_Y(Vector3 vec, float value)
    {
        // Vector3 is a struct, so vec is a copy; the edited copy must be returned and written back
        // into the list.
        vec.y = value;
        return vec;
    }

    public CoinListInfo getCoinList(CoinListID id)
    {
        if (m_CoinListMap.ContainsKey(id) == true)
        {
            return m_CoinListMap[id];
        }
        return null;
    }
}

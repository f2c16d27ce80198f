/*
 * Holds one coin formation: an id, a type and a list of positions, laid out in a straight line
 * along z by default.
 */
using UnityEngine;
using System.Collections.Generic;

//金币列队信息
public class CoinListInfo 
{

    public CoinListID m_ID;
    public CoinListType m_Type;
    public int m_Num;

    public List<Vector3> m_PosList;

    public CoinListInfo(CoinListID id, CoinListType type, int num)
    {
        m_ID = id;
        m_Type = type;
        m_Num = num;
        m_PosList = new List<Vector3>();
        for (int i = 0; i < m_Num; i++)
        {
            // Coin i sits i * COIN_INTERVAL along z; with 12 coins the last sits 11 intervals out.
            m_PosList.Add(new Vector3(0f, 0f, i * Common.COIN_INTERVAL));
        }
    }

}

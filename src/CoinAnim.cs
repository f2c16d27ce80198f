using UnityEngine;

/// <summary>
/// The HUD's coin animations, one for each coin value.
/// </summary>
public class CoinAnim : MonoBehaviour
{
	public static CoinAnim m_pIns = null;
	public Animation[] m_CoinAnimArray;

	void Awake()
	{
		m_pIns = this;
	}

	public void AddOneCoin(int index)
	{
		m_CoinAnimArray[index].Play();
	}
}

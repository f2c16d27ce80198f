using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the coins of the roads in a pool: a coin taken goes back and is used again.
/// </summary>
public class SceneManager : MonoBehaviour
{
	public static SceneManager m_pIns = null;
	public GameObject m_CoinPrefab;
	private Stack<GameObject> m_CoinPool = new Stack<GameObject>();

	void Awake()
	{
		m_pIns = this;
	}

	public GameObject GetCoin()
	{
		GameObject coin = m_CoinPool.Count > 0 ? m_CoinPool.Pop() : (GameObject)GameObject.Instantiate(m_CoinPrefab);
		coin.SetActiveRecursively(true);
		coin.GetComponent<Coin>().m_CoinValue = m_CoinPrefab.GetComponent<Coin>().m_CoinValue;
		return coin;
	}

	public void RecycleGameObject(GameObject obj)
	{
		obj.SetActiveRecursively(false);
		obj.transform.parent = transform;
		m_CoinPool.Push(obj);
	}
}

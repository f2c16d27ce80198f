using UnityEngine;

/// <summary>
/// The Death boss's life.
/// </summary>
public class DeathLogic : MonoBehaviour
{
	public static DeathLogic m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void LogicInfoInit()
	{
	}

	public void BeAttack(int power)
	{
	}
}

using UnityEngine;

/// <summary>
/// The Death boss's life: the attacks that reach it take their power off, the boss bar shows what
/// is left, and at 0 it dies.
/// </summary>
public class DeathLogic : MonoBehaviour
{
	public static DeathLogic m_pIns = null;
	public int m_MaxHP = 100;
	private int m_HP;

	void Awake()
	{
		m_pIns = this;
	}

	public void LogicInfoInit()
	{
		m_HP = m_MaxHP;
		GameUIController.m_pIns.SetHurtingProgress(100f);
	}

	public void BeAttack(int power)
	{
		if (m_HP <= 0)
		{
			return;
		}
		m_HP = Mathf.Max(m_HP - power, 0);
		GameUIController.m_pIns.SetHurtingProgress(100f * m_HP / m_MaxHP);
		if (m_HP == 0)
		{
			animation.CrossFade("die");
			TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.DEATH_DIE);
		}
	}
}

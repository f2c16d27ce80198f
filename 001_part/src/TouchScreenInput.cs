using UnityEngine;

/// <summary>
/// While a run is on, a tap on the play area makes the hero attack the nearest monster ahead.
/// </summary>
public class TouchScreenInput : MonoBehaviour
{
	public static TouchScreenInput m_pIns = null;
	public static int attNum;
	public static string ttt = string.Empty;
	public bool m_bStart;

	void Awake()
	{
		m_pIns = this;
	}

	void Update()
	{
		if (!m_bStart || GameUIController.m_pIns.m_PauseGame || RoleControl.m_pIns.m_bDead)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			RoleControl.m_pIns.m_animation.CrossFade(RoleLogic.m_pIns.GetAttackAnim());
			MonsterManager.m_pIns.AttackMonster();
		}
	}

	public void Reset()
	{
		m_bStart = false;
		attNum = 0;
	}
}

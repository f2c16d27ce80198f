using UnityEngine;

/// <summary>
/// While a run is on, a press on the play area that moves at least the swipe length is a swipe:
/// up jumps, left or right turns, by its larger axis. A shorter press is a tap, and the hero
/// attacks the nearest monster ahead. The swipe length shrinks as the sensitivity grows.
/// </summary>
public class TouchScreenInput : MonoBehaviour
{
	public static TouchScreenInput m_pIns = null;
	public static int attNum;
	public static string debugText = string.Empty;
	public bool m_bStart;

	// 滑动的长度（像素），灵敏度为 0 时最长，为 1 时最短
	public const float SWIPE_LENGTH_MAX = 200f;
	public const float SWIPE_LENGTH_MIN = 20f;

	Vector3 m_PressPos;
	bool m_bPressed;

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
			m_PressPos = Input.mousePosition;
			m_bPressed = true;
		}
		if (!m_bPressed)
		{
			return;
		}
		Vector3 move = Input.mousePosition - m_PressPos;
		if (move.magnitude >= SwipeLength())
		{
			m_bPressed = false;
			if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
			{
				RoleControl.m_pIns.Turn(move.x < 0f);
			}
			else if (move.y > 0f)
			{
				RoleControl.m_pIns.Jump();
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			m_bPressed = false;
			RoleControl.m_pIns.m_animation.CrossFade(RoleLogic.m_pIns.GetAttackAnim());
			MonsterManager.m_pIns.AttackMonster();
		}
	}

	float SwipeLength()
	{
		return SWIPE_LENGTH_MAX - (SWIPE_LENGTH_MAX - SWIPE_LENGTH_MIN) * GameUIController.m_pIns.m_SensitivityRate;
	}

	public void Reset()
	{
		m_bStart = false;
		m_bPressed = false;
		attNum = 0;
	}
}

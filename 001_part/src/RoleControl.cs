using UnityEngine;

/// <summary>
/// The hero on the road: runs, is hurt, dies and revives.
/// </summary>
public class RoleControl : MonoBehaviour
{
	public static RoleControl m_pIns = null;
	public bool m_bDead;
	public bool m_bDash;
	public Animation m_animation;

	void Awake()
	{
		m_pIns = this;
	}

	public void RefreshAnimation()
	{
	}

	public void PlayHurtAnim()
	{
	}

	public void enterDeath(DEATH_TYPE type)
	{
		m_bDead = true;
		RoleLogic.m_pIns.EnterDeath();
		GameUIController.m_pIns.EnterDeath(type);
	}

	public void Revive()
	{
		m_bDead = false;
	}

	public void Reset()
	{
		m_bDead = false;
		m_bDash = false;
		transform.position = Vector3.zero;
	}

	public void PauseAnim()
	{
	}

	public void ContinueAnim()
	{
	}
}

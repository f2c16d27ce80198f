using UnityEngine;

/// <summary>
/// On a hero prefab: its renderers, laser and animated object. On the animated object: the
/// killing windows that the attack clips' events open and close (the wave only on the heroes
/// whose attacks send one).
/// </summary>
public class RoleAnimEvent : MonoBehaviour
{
	public Renderer[] m_HeroRenderers;
	public RoleAnimEvent m_RoleAnimEvent;
	public GameObject m_LaserEffect;
	public Transform m_RolePosObj;
	public bool m_bKilling;
	public bool m_bKillingWithWave;

	void _event_KillStart()
	{
		m_bKilling = true;
	}

	void _event_KillEnd()
	{
		m_bKilling = false;
	}

	void _event_WaveStart()
	{
		m_bKillingWithWave = true;
	}

	void _event_WaveEnd()
	{
		m_bKillingWithWave = false;
	}

	public bool IsAttacking()
	{
		return animation.IsPlaying("attack1") || animation.IsPlaying("attack2") || animation.IsPlaying("attack3");
	}

	// An attack cut short (by death, say) never reaches its end events: its windows end with it.
	void LateUpdate()
	{
		if (!IsAttacking())
		{
			_event_KillEnd();
			_event_WaveEnd();
		}
	}
}

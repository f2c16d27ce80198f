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
}

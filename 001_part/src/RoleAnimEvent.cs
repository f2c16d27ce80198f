using UnityEngine;

/// <summary>
/// On a hero prefab: its renderers, laser and animated object. On the animated object: the
/// killing windows that the attack clips' events open and close.
/// </summary>
public class RoleAnimEvent : MonoBehaviour
{
	public Renderer[] m_HeroRenderers;
	public RoleAnimEvent m_RoleAnimEvent;
	public GameObject m_LaserEffect;
	public Transform m_RolePosObj;
	public bool m_bKilling;
	public bool m_bKillingWithWave;
}

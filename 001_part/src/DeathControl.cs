using UnityEngine;

/// <summary>
/// The Death boss in the scene: keeps near the hero.
/// </summary>
public class DeathControl : MonoBehaviour
{
	public static DeathControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void Reset()
	{
	}
}

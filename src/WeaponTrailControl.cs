using UnityEngine;

/// <summary>
/// The weapon trail of each hero, on its prefab; the trail itself is art, started over by
/// InitWeaponTrail. The Demon's and the Robot's waves also reach the monsters ahead.
/// </summary>
public class WeaponTrailControl : MonoBehaviour
{
	public static WeaponTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}
}

public class GirlWeaponTrailControl : MonoBehaviour
{
	public static GirlWeaponTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}
}

public class DancerTrailControl : MonoBehaviour
{
	public static DancerTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}
}

public class MagicianTrailControl : MonoBehaviour
{
	public static MagicianTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}
}

/// <summary>
/// The wave the Demon's and the Robot's attacks send out.
/// </summary>
public class WaveTrailControl : MonoBehaviour
{
	public float m_WaveReach = 10f;

	/// <summary>
	/// Inside the wave's reach: ahead of the hero, within the reach and the road's width.
	/// </summary>
	public bool CanAttackMonster(Vector3 pos)
	{
		Vector3 local = transform.InverseTransformPoint(pos);
		return local.z > 0f && local.z < m_WaveReach && Mathf.Abs(local.x) < 3f;
	}
}

public class DemonTrailControl : WaveTrailControl
{
	public static DemonTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}
}

public class RobotTrailControl : WaveTrailControl
{
	public static RobotTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}
}

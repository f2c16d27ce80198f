using UnityEngine;

/// <summary>
/// The weapon trail of each hero, on its prefab; the Demon's and the Robot's waves also reach
/// monsters.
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

public class DemonTrailControl : MonoBehaviour
{
	public static DemonTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}

	public bool CanAttackMonster(Vector3 pos)
	{
		return false;
	}
}

public class RobotTrailControl : MonoBehaviour
{
	public static RobotTrailControl m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void InitWeaponTrail()
	{
	}

	public bool CanAttackMonster(Vector3 pos)
	{
		return false;
	}
}

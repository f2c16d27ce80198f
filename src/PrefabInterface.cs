using UnityEngine;

/// <summary>
/// The prefabs scripts instantiate: monsters (skeleton, bat) and effects (lightning first).
/// </summary>
public class PrefabInterface : MonoBehaviour
{
	public static PrefabInterface m_pIns = null;
	public GameObject[] m_MonsterArray;
	public GameObject[] m_EffectList;

	void Awake()
	{
		m_pIns = this;
	}
}

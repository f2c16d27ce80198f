using UnityEngine;

/// <summary>
/// Makes the effects, one prefab for each EFFECT_TYPE; an effect removes itself when done.
/// </summary>
public class EffectFactory : MonoBehaviour
{
	public static EffectFactory m_pInstance = null;
	public GameObject[] m_EffectArray;
	public float m_EffectLife = 2f;

	void Awake()
	{
		m_pInstance = this;
	}

	public GameObject CreateEffect(EFFECT_TYPE type)
	{
		GameObject effect = (GameObject)GameObject.Instantiate(m_EffectArray[(int)type]);
		GameObject.Destroy(effect, m_EffectLife);
		return effect;
	}

	public GameObject CreateEffect(EFFECT_TYPE type, Vector3 pos, Quaternion rot)
	{
		GameObject effect = CreateEffect(type);
		effect.transform.position = pos;
		effect.transform.rotation = rot;
		return effect;
	}
}

using UnityEngine;

/// <summary>
/// The Death boss in the scene: flies a little ahead of the hero.
/// </summary>
public class DeathControl : MonoBehaviour
{
	public static DeathControl m_pIns = null;
	public Vector3 m_Offset = new Vector3(0f, 0f, 3f);

	void Awake()
	{
		m_pIns = this;
	}

	void Update()
	{
		Transform role = RoleControl.m_pIns.transform;
		transform.position = role.position + role.rotation * m_Offset;
	}

	public void Reset()
	{
		Update();
		animation["fly"].wrapMode = WrapMode.Loop;
		animation.Play("fly");
	}
}

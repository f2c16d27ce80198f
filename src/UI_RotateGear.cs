using UnityEngine;

/// <summary>
/// The gear button: turns once on each panel change.
/// </summary>
public class UI_RotateGear : MonoBehaviour
{
	public static UI_RotateGear m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void StartRotate()
	{
		animation.Play();
	}
}

using UnityEngine;

/// <summary>
/// The camera: follows the hero, shakes, and starts at the door.
/// </summary>
public class CameraFocus : MonoBehaviour
{
	public static CameraFocus m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void StartShake()
	{
	}

	public void StartAnim_Begin()
	{
	}

	public void ResetToInit()
	{
	}

	public void Reset()
	{
	}

	public void FixCamera()
	{
	}
}

/*
 * Puts the camera at a fixed offset behind the hero, facing its way, in each LateUpdate once
 * following is on. StartAnim_Begin turns following on and eases in over the begin time, StartShake
 * adds jitter for a while, FixCamera freezes the camera where it is, and ResetToInit restores the
 * pose saved in Awake.
 */
using UnityEngine;

/// <summary>
/// The camera: waits at the door, moves in behind the hero when a run begins, then follows it
/// and looks its way, shaking for a moment when asked.
/// </summary>
public class CameraFocus : MonoBehaviour
{
	public static CameraFocus m_pIns = null;
	public Vector3 m_Offset = new Vector3(0f, 3f, -6f);
	public float m_BeginTime = 1.5f;
	public float m_ShakeTime = 0.5f;
	public float m_ShakeRange = 0.3f;

	Vector3 m_InitPos;
	Quaternion m_InitRotation;
	bool m_bFollow;
	float m_BeginTimer;
	float m_ShakeTimer;

	void Awake()
	{
		m_pIns = this;
		m_InitPos = transform.position;
		m_InitRotation = transform.rotation;
	}

	void LateUpdate()
	{
		if (!m_bFollow)
		{
			return;
		}
		Transform role = RoleControl.m_pIns.transform;
		// The offset turns with the hero, so the camera stays behind it after each corner.
		Vector3 target = role.position + role.rotation * m_Offset;
		if (m_BeginTimer > 0f)
		{
			// The fraction is the frame time over the time left: 0.02 s with 1.5 s left closes
			// 1/75 of the gap. Max caps the fraction at 1, so the last frame lands on the target.
			target = Vector3.Lerp(transform.position, target, Time.deltaTime / Mathf.Max(m_BeginTimer, Time.deltaTime));
			m_BeginTimer -= Time.deltaTime;
		}
		if (m_ShakeTimer > 0f)
		{
			m_ShakeTimer -= Time.deltaTime;
			target += new Vector3(Random.Range(-m_ShakeRange, m_ShakeRange), Random.Range(-m_ShakeRange, m_ShakeRange), 0f);
		}
		transform.position = target;
		transform.rotation = role.rotation;
	}

	public void StartShake()
	{
		m_ShakeTimer = m_ShakeTime;
	}

	public void StartAnim_Begin()
	{
		m_bFollow = true;
		m_BeginTimer = m_BeginTime;
	}

	public void ResetToInit()
	{
		m_bFollow = false;
		m_ShakeTimer = 0f;
		transform.position = m_InitPos;
		transform.rotation = m_InitRotation;
	}

	/// <summary>
	/// Following stays on, so with the begin timer at 0 the camera jumps straight to its target
	/// without easing.
	/// </summary>
	public void Reset()
	{
		m_ShakeTimer = 0f;
		m_BeginTimer = 0f;
	}

	public void FixCamera()
	{
		m_bFollow = false;
	}
}

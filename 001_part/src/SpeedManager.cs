using UnityEngine;

/// <summary>
/// The hero's running speed, dashes and head boosts.
/// </summary>
public class SpeedManager : MonoBehaviour
{
	public static SpeedManager m_pIns = null;
	public const float REVIVE_TEST_SPEED = 12f;
	public const float REVIVE_REDUCE_SPEED = 2f;
	public float speed;
	bool m_bPause;
	bool m_bEnable;
	Renderer[] m_Renderers;

	void Awake()
	{
		m_pIns = this;
	}

	public void Pause(bool pause)
	{
		m_bPause = pause;
	}

	public void Reset(bool run)
	{
		m_bEnable = run;
	}

	public void SetEnable(bool able)
	{
		m_bEnable = able;
	}

	public void SetRenderer(Renderer[] renderers)
	{
		m_Renderers = renderers;
	}

	public void StartDash(float time)
	{
	}

	public void HeadBoost(float distance)
	{
	}

	public void ChangeSpeed(float delta)
	{
		speed += delta;
	}
}

using UnityEngine;

/// <summary>
/// The hero's running speed: it grows while running up to a cap. A dash, for a time or (a head
/// boost) for a distance, runs faster and hides the shadow. Disabled, the hero does not run.
/// </summary>
public class SpeedManager : MonoBehaviour
{
	public static SpeedManager m_pIns = null;
	public const float START_SPEED = 10f;
	public const float MAX_SPEED = 25f;
	public const float ACCELERATION = 0.2f;
	public const float DASH_RATE = 2f;
	public const float HEAD_BOOST_NEAR_END = 0.2f;
	public const float REVIVE_TEST_SPEED = 15f;
	public const float REVIVE_REDUCE_SPEED = 3f;
	public float speed = START_SPEED;

	bool m_bPause;
	float m_DashTime;
	bool m_bHeadBoost;
	float m_BoostDistance;
	float m_BoostNearEnd;
	Renderer[] m_Renderers;

	void Awake()
	{
		m_pIns = this;
	}

	void Update()
	{
		if (m_bPause || RoleControl.m_pIns.m_bDead)
		{
			return;
		}
		if (!RoleControl.m_pIns.m_bDash)
		{
			speed = Mathf.Min(speed + ACCELERATION * Time.deltaTime, MAX_SPEED);
		}
		else if (m_bHeadBoost)
		{
			float before = m_BoostDistance;
			m_BoostDistance -= speed * Time.deltaTime;
			if (before > m_BoostNearEnd && m_BoostDistance <= m_BoostNearEnd)
			{
				GameUIController.m_pIns.HeadBoostNearEnd();
			}
			if (m_BoostDistance <= 0f)
			{
				EndDash();
				GameUIController.m_pIns.HeadBoostEnd();
			}
		}
		else
		{
			m_DashTime -= Time.deltaTime;
			if (m_DashTime <= 0f)
			{
				EndDash();
			}
		}
	}

	public void Pause(bool pause)
	{
		m_bPause = pause;
	}

	public void Reset(bool run)
	{
		EndDash();
		speed = START_SPEED;
		m_bPause = false;
		enabled = run;
	}

	public void SetEnable(bool able)
	{
		enabled = able;
	}

	/// <summary>
	/// The current hero's renderers.
	/// </summary>
	public void SetRenderer(Renderer[] renderers)
	{
		m_Renderers = renderers;
	}

	/// <summary>
	/// A head boost that runs keeps its distance, a longer dash its time.
	/// </summary>
	public void StartDash(float time)
	{
		if (m_bHeadBoost)
		{
			return;
		}
		m_DashTime = RoleControl.m_pIns.m_bDash ? Mathf.Max(m_DashTime, time) : time;
		m_bHeadBoost = false;
		BeginDash();
	}

	public void HeadBoost(float distance)
	{
		m_BoostDistance = distance;
		m_BoostNearEnd = distance * HEAD_BOOST_NEAR_END;
		m_bHeadBoost = true;
		BeginDash();
	}

	void BeginDash()
	{
		if (RoleControl.m_pIns.m_bDash)
		{
			return;
		}
		RoleControl.m_pIns.m_bDash = true;
		speed *= DASH_RATE;
		Shadow.m_pIns.SetRenderEnable(false);
	}

	void EndDash()
	{
		if (!RoleControl.m_pIns.m_bDash)
		{
			return;
		}
		RoleControl.m_pIns.m_bDash = false;
		m_bHeadBoost = false;
		speed /= DASH_RATE;
		Shadow.m_pIns.SetRenderEnable(true);
	}

	public void ChangeSpeed(float delta)
	{
		speed += delta;
	}
}

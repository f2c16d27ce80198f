using UnityEngine;

/// <summary>
/// The hero on the road: runs along the current road while the game runs, meets its obstacle and
/// item, jumps, turns at its corner, is hurt, dies and revives.
/// </summary>
public class RoleControl : MonoBehaviour
{
	public static RoleControl m_pIns = null;
	public bool m_bDead;
	public bool m_bDash;
	public Animation m_animation;
	// 跳起的时间和最高点：够得着曲线金币的顶端
	public const float JUMP_TIME = 0.8f;
	public const float JUMP_HEIGHT = 3f;

	float m_JumpTimer;
	float m_Height;

	void Awake()
	{
		m_pIns = this;
	}

	void Update()
	{
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		if (GameUIController.m_pIns.m_PauseGame || !SpeedManager.m_pIns.enabled || m_bDead || road == null)
		{
			return;
		}
		float step = SpeedManager.m_pIns.speed * Time.deltaTime;
		transform.position += road.m_Obj.transform.forward * step;
		if (m_JumpTimer > 0f)
		{
			m_JumpTimer = Mathf.Max(m_JumpTimer - Time.deltaTime, 0f);
			float height = 4f * JUMP_HEIGHT * (JUMP_TIME - m_JumpTimer) * m_JumpTimer / (JUMP_TIME * JUMP_TIME);
			transform.position += Vector3.up * (height - m_Height);
			m_Height = height;
		}
		GameUIController.m_pIns.m_Distance += step;
		GameUIController.m_pIns.UpdateGameNumberDisplay();

		float depth = RoadDepth();
		if (road.m_ItemObj != null && depth >= road.m_ItemDepth)
		{
			GameObject.Destroy(road.m_ItemObj);
			RoleLogic.m_pIns.AddItem(road.m_ItemType);
		}
		if (!road.m_bBlockPassed && depth >= road.m_Block.m_Depth)
		{
			road.m_bBlockPassed = true;
			// 冲刺时和空中障碍不伤害角色
			if (!m_bDash && !IsInAir())
			{
				RoleLogic.m_pIns.BeAttack(road.m_Block.m_ID == BlockID.BLOCK_FireWall ? DEATH_TYPE.BURN : DEATH_TYPE.BLOCK);
			}
		}
		// 冲刺时在拐点自动转弯；错过拐角就撞墙，活着就转向拐角有的一边
		float corner = depth - road.m_TurnDepth;
		if (m_bDash && corner >= road.m_Turn.m_turnPoint.z)
		{
			TurnTo(SceneBuilder.CanTurn(road.m_Turn, true));
		}
		else if (corner > road.m_Turn.m_turnMax.z)
		{
			if (!road.m_bWallHit)
			{
				road.m_bWallHit = true;
				RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
			}
			if (!m_bDead)
			{
				TurnTo(SceneBuilder.CanTurn(road.m_Turn, true));
			}
		}
		if (!m_bDead && !m_animation.isPlaying)
		{
			m_animation.CrossFade("run");
		}
	}

	/// <summary>
	/// The hero's z on the current road.
	/// </summary>
	public float RoadDepth()
	{
		return SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.transform.InverseTransformPoint(transform.position).z;
	}

	public bool IsInAir()
	{
		return m_JumpTimer > 0f;
	}

	/// <summary>
	/// A swipe up: a jump, from the ground only.
	/// </summary>
	public void Jump()
	{
		if (!IsInAir())
		{
			m_JumpTimer = JUMP_TIME;
		}
	}

	/// <summary>
	/// A swipe left or right: inside the current road's turn window, to a side its corner has, the
	/// hero turns onto the next road. Anywhere else it does nothing.
	/// </summary>
	public void Turn(bool left)
	{
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		float corner = RoadDepth() - road.m_TurnDepth;
		if (corner >= road.m_Turn.m_turnMin.z && corner <= road.m_Turn.m_turnMax.z && SceneBuilder.CanTurn(road.m_Turn, left))
		{
			TurnTo(left);
		}
	}

	void TurnTo(bool left)
	{
		Transform road = SceneBuilder.m_pIns.Turn(left).m_Obj.transform;
		transform.position = road.position + Vector3.up * m_Height;
		transform.rotation = road.rotation;
	}

	public void RefreshAnimation()
	{
		m_animation["run"].wrapMode = WrapMode.Loop;
		m_animation["death"].wrapMode = WrapMode.ClampForever;
		m_animation.Play("run");
	}

	/// <summary>
	/// A hurt doesn't cut a swing short: the attack plays first.
	/// </summary>
	public void PlayHurtAnim()
	{
		if (!RoleLogic.m_pIns.m_CurrentAnimEvent.IsAttacking())
		{
			m_animation.CrossFade("hurt");
		}
	}

	public void enterDeath(DEATH_TYPE type)
	{
		m_bDead = true;
		m_animation.CrossFade("death");
		RoleLogic.m_pIns.EnterDeath();
		GameUIController.m_pIns.EnterDeath(type);
	}

	public void Revive()
	{
		m_bDead = false;
		m_animation.CrossFade("run");
	}

	public void Reset()
	{
		m_bDead = false;
		m_bDash = false;
		m_JumpTimer = 0f;
		m_Height = 0f;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		m_animation.enabled = true;
		m_animation.Play("run");
	}

	public void PauseAnim()
	{
		m_animation.enabled = false;
	}

	public void ContinueAnim()
	{
		m_animation.enabled = true;
	}
}

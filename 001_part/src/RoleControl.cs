using UnityEngine;

/// <summary>
/// The hero on the road: runs along the current road while the game runs, meets its obstacle and
/// item, is hurt, dies and revives.
/// </summary>
public class RoleControl : MonoBehaviour
{
	public static RoleControl m_pIns = null;
	public bool m_bDead;
	public bool m_bDash;
	public Animation m_animation;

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
		GameUIController.m_pIns.m_Distance += step;
		GameUIController.m_pIns.UpdateGameNumberDisplay();

		float depth = road.m_Obj.transform.InverseTransformPoint(transform.position).z;
		if (road.m_ItemObj != null && depth >= road.m_ItemDepth)
		{
			GameObject.Destroy(road.m_ItemObj);
			RoleLogic.m_pIns.AddItem(road.m_ItemType);
		}
		if (!road.m_bBlockPassed && depth >= road.m_Block.m_Depth)
		{
			road.m_bBlockPassed = true;
			// 冲刺时障碍不伤害角色
			if (!m_bDash)
			{
				RoleLogic.m_pIns.BeAttack(road.m_Block.m_ID == BlockID.BLOCK_FireWall ? DEATH_TYPE.BURN : DEATH_TYPE.BLOCK);
			}
		}
		if (!m_bDead && !m_animation.isPlaying)
		{
			m_animation.CrossFade("run");
		}
	}

	public void RefreshAnimation()
	{
		m_animation["run"].wrapMode = WrapMode.Loop;
		m_animation["death"].wrapMode = WrapMode.ClampForever;
		m_animation.Play("run");
	}

	public void PlayHurtAnim()
	{
		m_animation.CrossFade("hurt");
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

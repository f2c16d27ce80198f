/*
 * Runs one monster on a road piece through idle, attack and dead states. Each unpaused LateUpdate
 * acts only while the hero is on the monster's road piece. It first tests the kill conditions: a
 * dash, the hero's killing flag, or a wave from the demon or robot trail. Otherwise it starts an
 * attack once the hero is in range. _event_Attack_Damage hurts the hero and _event_AttackEnd
 * returns the monster to idle. Distances are measured along the current road's local z axis.
 */
using UnityEngine;

public class MonsterControl : MonoBehaviour
{

    public enum MonsterState
    {
        IDLE = 1,
        ATTACK = 2,
        DEAD = 3
    }

    public enum MonsterType
    {
        Skeleton = 0,       //骷髅怪
        Bet = 1             //蝙蝠怪
    }

    public MonsterType m_monsterType;
    public MonsterState m_monsterState = MonsterState.IDLE;
    private Animation m_animation;
    private GameObject m_roadObj;
    private float m_groundHeight;                           //飞行怪到地面的高度  蝙蝠怪使用
    private Transform m_Root;                               //最外层怪物的Transform

    //每个动画的播放速率
    private float m_attackAnimationSpeed = 2f;
    private float m_idleAnimationSpeed = 1f;
    private float m_dieAnimationSpeed = 1f;

    // Use this for initialization
    void Start()
    {
        m_animation = (Animation)GetComponent(typeof(Animation));
        if (null == m_animation)
        {
            Debug.LogWarning("Missing the Animtion on the Monster");
        }
        m_animation["idle"].speed = m_idleAnimationSpeed;
        m_animation["idle"].wrapMode = WrapMode.Loop;
        m_animation.CrossFade("idle");

        //怪物初始高度
        m_Root = transform.parent.parent;
        // The root's starting height is kept as the ground height. Bat monsters are raised 3 units
        // above it, and in the attack state they sink back toward it.
        m_groundHeight = m_Root.position.y;

        if (m_monsterType == MonsterType.Bet)
        {
            m_Root.position = new Vector3(m_Root.position.x, m_groundHeight + 3.0f, m_Root.position.z);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // While paused, nothing runs, not even the kill checks.
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }

        CreateRoadInfo currRoad = SceneBuilder.m_pIns.GetCurrentRoad();
        // Monsters act only while the hero is on their road piece; SetRoadObject must be called
        // before the first LateUpdate.
        if (m_roadObj.name != currRoad.m_Obj.name)
        {
            return;
        }

        // A dash kills a living monster 0 to 5 units ahead. Unlike the other kills, it adds no
        // fever.
        if (RoleDistance() < 5.0f && RoleDistance() > 0 && m_monsterState != MonsterState.DEAD )
        {
            if (RoleControl.m_pIns.m_bDash)//冲刺状态攻击怪物
            {
                BeAttack();
                return ;
            }
        }

        // Within 7 units ahead, the hero's killing flag kills the monster and adds fever. A
        // distance of 0 or less, with the monster level with or behind the hero, never counts.
        if (RoleDistance() < 7.0f && RoleDistance() > 0 && m_monsterState != MonsterState.DEAD)
        {
            if (RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKilling)
            {
                BeAttack();
                RoleLogic.m_pIns.AddFever();
                return;
            }
        }
        if (m_monsterState == MonsterState.IDLE)
        {
            // Starting an attack only switches the state and the animation. Damage to the hero
            // comes later, in _event_Attack_Damage.
            if (roleInAttackRange(m_monsterType))
            {
                m_monsterState = MonsterState.ATTACK;
                m_animation["attack"].speed = m_attackAnimationSpeed;
                //为骷髅怪时
                if (m_monsterType == MonsterType.Skeleton)
                {
                    // The skeleton's attack plays once with a cross-fade. The bat's attack is
                    // played at once with the clip's own wrap mode.
                    m_animation["attack"].wrapMode = WrapMode.Once;
                    m_animation.CrossFade("attack");
                }
                else 
                {
                    if(m_monsterType == MonsterType.Bet)
                    {
                        m_animation.Play("attack");
                    }
                }
            }
        }
        else if (m_monsterState == MonsterState.ATTACK)
        {
            // The bat flies along its forward axis at 6 units/s and drops 3 units/s while above
            // the recorded ground height. At 60 fps, one second moves it about 6 forward and 3
            // down.
            if (m_monsterType == MonsterType.Bet)//怪物为蝙蝠怪时，飞向主角
            {
                 m_Root.position += this.transform.forward * Time.deltaTime * 6.0f;
                if (m_Root.position.y > m_groundHeight)
                {
                    m_Root.position -= this.transform.up * Time.deltaTime * 3.0f;
                }
            }

        }
        else if (m_monsterState == MonsterState.DEAD)
        {
            
        }

        //骷髅快速模式 怪物被飓风攻杀死
        if (DemonTrailControl.m_pIns != null)//只有Lv4的英雄有此技能
        {
            // A wave kill needs the killing-with-wave flag and the trail controller's own position
            // test. RoleDistance is not checked here.
            if (RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave && m_monsterState != MonsterState.DEAD)
            {
                if(DemonTrailControl.m_pIns.CanAttackMonster(this.transform.position))
                {
                    BeAttack();
                    RoleLogic.m_pIns.AddFever();
                    return;
                }
            }
        }

        // The same wave kill for the robot trail. A demon kill above has already returned, and the
        // DEAD test keeps a monster from being counted twice.
        if (RobotTrailControl.m_pIns != null)
        {
            if (RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave && m_monsterState != MonsterState.DEAD)
            {
                if (RobotTrailControl.m_pIns.CanAttackMonster(this.transform.position))
                {
                    BeAttack();
                    RoleLogic.m_pIns.AddFever();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 怪物能够发动攻击的范围
    /// </summary>
    /// <returns></returns>
    private bool roleInAttackRange(MonsterType inType)
    {
        // Bats react from up to 30 units ahead and skeletons from up to 13. A dead hero, a monster
        // at or behind the hero, or any other type gives false.
        switch (inType)
        {
            //骷髅怪范围
            case MonsterType.Skeleton:
                if (RoleDistance() < 13 && RoleDistance() > 0 && !RoleControl.m_pIns.m_bDead)
                {
                    return true;
                }
                return false;
            //蝙蝠怪范围
            case MonsterType.Bet:
                if (RoleDistance() < 30 && RoleDistance() > 0 && !RoleControl.m_pIns.m_bDead)
                {
                    return true;
                }
                return false;
        }
        return false;
    }

    public void SetRoadObject(GameObject obj)
    {
        m_roadObj = obj;
    }


    /// <summary>
    /// The die clip clamps on its last frame. The parent object plays "fly", a pick effect spawns
    /// at the parent, and the kill counter goes up. The current state is not tested here, so the
    /// calls in LateUpdate each check for DEAD first.
    /// </summary>
    public void BeAttack()
    {
        m_animation["die"].speed = m_dieAnimationSpeed;
        m_animation["die"].wrapMode = WrapMode.ClampForever;
        m_animation.CrossFade("die");

        GameObject m_GhostCoin = gameObject.transform.parent.gameObject;
        Animation m_GhostCoinAnim = (Animation)m_GhostCoin.GetComponent(typeof(Animation));
        m_GhostCoinAnim.Play("fly");

        m_monsterState = MonsterState.DEAD;
        GameObject m_Effect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PICK);
        m_Effect.transform.position = m_GhostCoin.transform.position;
        SoundController.m_pIns.PlaySoundByName("Hit");
        GameUIController.m_pIns.m_GhostKill++;
    }

    /// <summary>
    /// 计算怪物离角色的距离，负数表示怪物距离角色已经过去。
    /// 计算距离之前必须要确认当前路是否== 怪物所在的路
    /// </summary>
    /// <returns></returns>
    public float RoleDistance()
    {
        // Road pieces are compared by name. Off the current road the result is +infinity, so every
        // "less than" range test fails and the monster stays passive.
        if (m_roadObj.name != SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.name)
        {
            return float.PositiveInfinity;
        }
        //计算的坐标系是角色所在路的坐标系
        Transform roadTransform = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
        // Both positions go into the current road's local space and only z is compared. For
        // example, the hero at z 20 and the monster at z 28 give 8, which is inside the skeleton's
        // 13-unit range.
        Vector3 rolePos = roadTransform.InverseTransformPoint(RoleControl.m_pIns.transform.position);
        return roadTransform.InverseTransformPoint(gameObject.transform.position).z - rolePos.z;
    }

    /// <summary>
    /// Returns the same value as RoleDistance, and also logs both z values and writes them to
    /// TouchScreenInput.debugText.
    /// </summary>
    public float DebugRoleDistance()
    {
        if (m_roadObj.name != SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.name)
        {
            return float.PositiveInfinity;
        }
        //计算的坐标系是角色所在路的坐标系
        Transform roadTransform = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
        Vector3 rolePos = roadTransform.InverseTransformPoint(RoleControl.m_pIns.transform.position);
        Vector3 monsPos = roadTransform.InverseTransformPoint(gameObject.transform.position);
        Debug.Log("rolePos  " + rolePos.z + "MonPos  " + monsPos.z);
        TouchScreenInput.debugText = "" + rolePos.z + "  " + monsPos.z;
        return monsPos.z - rolePos.z;
    }
    /// <summary>
    /// True for idle and attacking monsters, false once dead.
    /// </summary>
    public bool CanbeAttack()
    {
        if(m_monsterState == MonsterState.DEAD)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 优先级  战士》攻击动作》魔法师》魔鬼》机器人    暂时屏蔽英雄受击「无血量」
    /// </summary>
    void _event_Attack_Damage()
    {
        // A dead monster deals no damage. Otherwise the hero is hit when the monster is within 13
        // units ahead of or behind the hero along the road and the hero is alive.
        if (m_monsterState == MonsterState.DEAD)
            return;
        //检查怪物相对于角色的位置
        if (RoleDistance() < 13 && RoleDistance() > -13 && !RoleControl.m_pIns.m_bDead)
        {
            Debug.LogWarning("Monster Hit Hero, Monster Name: " + transform.parent.parent.gameObject.name);
            
            // Only the hurt animation plays. RoleLogic.BeAttack, which lowers HP, is not called.
            RoleControl.m_pIns.PlayHurtAnim();
        }
    }

    void _event_AttackEnd()
    {
        // A monster killed mid-attack stays dead. Otherwise it goes back to the looping idle clip
        // and can start a new attack on a later LateUpdate if the hero is still in range.
        if (m_monsterState == MonsterState.DEAD)
            return;
        m_monsterState = MonsterState.IDLE;
        m_animation["idle"].speed = m_idleAnimationSpeed;
        m_animation["idle"].wrapMode = WrapMode.Loop;
        m_animation.Play("idle");
        Debug.Log("ATTACK  END  " + Time.deltaTime + transform.parent.parent.gameObject.name);
    }
}

/*
 * Applies the hero's attack damage to DeathLogic in each unpaused physics step, based on which
 * attack animation is playing on root. A hit lands only while the role's current animation event
 * has m_bKillingWithWave set, and lastAttackType allows one hit per attack type until that flag
 * clears.
 */
using UnityEngine;

public class RobotWaveControl : MonoBehaviour
{
    public Transform root;

    int lastAttackType=0;
    int currentAttackType=0;

    void FixedUpdate()
    {
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        // The checks go in order, so if several attacks play at once the lowest numbered one wins.
        Animation anim = root.animation;
        //防止一次攻击，受到伤害多次
        if (anim.IsPlaying("attack1"))
        {
            currentAttackType = 1;
        }
        else if (anim.IsPlaying("attack2"))
        {
            currentAttackType = 2;
        }
        else if (anim.IsPlaying("attack3"))
        {
            currentAttackType = 3;
        }
        else
        {
            currentAttackType = 0;
        }

        if (currentAttackType == 3)
        {
            // Attack 3 hits when the target is closer to root than this wave object is; with the
            // wave 5 units from root, a target 4 away is hit.
            float distanceToHero = Vector3.Distance(root.position, DeathControl.m_pIns.gameObject.transform.position);
            float distanceToWave = Vector3.Distance(transform.position, root.position);

            if (distanceToHero < distanceToWave && (lastAttackType != currentAttackType) && RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave)
            {
                // HeroAttackPower is indexed by type minus one, so attack 1 uses element 0.
                DeathLogic.m_pIns.BeAttack(Common.HeroAttackPower[currentAttackType - 1]);
                lastAttackType = currentAttackType;
            }
        }
        else if (currentAttackType > 0)
        {
            float distanceToHero = Vector3.Distance(transform.position, DeathControl.m_pIns.gameObject.transform.position);
            // Attacks 1 and 2 hit only within 3 units of this object.
            if (distanceToHero < 3f && (lastAttackType != currentAttackType) && RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave)
            {
                DeathLogic.m_pIns.BeAttack(Common.HeroAttackPower[currentAttackType - 1]);
                lastAttackType = currentAttackType;
            }
        }
        if (!RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKillingWithWave && lastAttackType != 0)
        {
            // Cleared only when the flag drops, so the same attack type cannot hit twice within
            // one flagged window.
            lastAttackType = 0;
        }
    }
}

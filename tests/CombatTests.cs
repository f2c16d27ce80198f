/*
 * Checks combat and items in running sessions: swings against monsters, fever and the dash that a
 * full bar buys, the boost, items found on the road, and the Death boss. Next reads the
 * MonsterControl of the next monster from MonsterManager, and Approach steps the session in waits
 * of 0.034 s until that monster comes within a given distance. Tests start either from Session.Run
 * or from Session.Menu, where redeemed codes such as ITEMS3 or RICH provide what the later taps
 * spend, and then assert on Do's text and on the game's singletons.
 */
using System;
using UnityEngine;
using Xunit;

// Combat and items: attacks, monsters, fever and dash, items on the road, the Death boss.
public class CombatTests
{
    static MonsterControl Next()
    {
        GameObject monster = MonsterManager.m_pIns.getNextMonster();
        // Gives null when no monster is next; otherwise the MonsterControl on the monster object
        // or one of its children.
        return monster == null ? null : (MonsterControl)monster.GetComponentInChildren(typeof(MonsterControl));
    }

    // Runs until the next monster ahead is nearer than this.
    static MonsterControl Approach(Session s, float distance)
    {
        // Next is read again on every step, so a monster killed or passed is replaced by the one
        // after it; after 100 steps, about 3.4 s, the next monster is returned even if it is still
        // far.
        for (int i = 0; i < 100 && Next().RoleDistance() >= distance; i++) s.Do("wait 0.034");
        return Next();
    }

    [Fact]
    public void AnAttackKillsTheNearestMonsterAhead()
    {
        using (Session s = Session.Run())
        {
            // A touch within 12 of the nearest monster kills it in one swing, with the hit sound,
            // the die and fly animations, a pick effect and one kill counted.
            MonsterControl nearest = Approach(s, 12f);
            string attack = s.Do("touch", "wait 0.1");
            Assert.Contains("play Swing1", attack);
            Assert.Contains("play Hit", attack);
            Assert.Equal(MonsterControl.MonsterState.DEAD, nearest.m_monsterState);
            Assert.True(nearest.animation.IsPlaying("die"));
            Assert.True(nearest.transform.parent.animation.IsPlaying("fly"));
            Assert.NotNull(GameObject.Find("EffectPick(Clone)"));
            Assert.Equal(1, GameUIController.m_pIns.m_GhostKill);
            // The space after the number keeps "fever=0" from also matching values such as 0.5.
            Assert.Contains("fever=0 ", s.Do("show"));

            // A monster the hero has passed is behind it, out of the swing's reach.
            s.JumpObstacle();
            MonsterControl passed = Next();
            // Runs until the passed monster is 0.5 or more behind the hero, where a swing must not
            // reach it.
            s.RunWhile(() => passed.RoleDistance() > -0.5f);
            Assert.DoesNotContain("play Hit", s.Do("touch", "wait 1"));
            Assert.NotEqual(MonsterControl.MonsterState.DEAD, passed.m_monsterState);
            Assert.Equal(1, GameUIController.m_pIns.m_GhostKill);
        }
    }

    [Fact]
    public void AHurtDuringASwingLetsItKillOnceAndNoMore()
    {
        using (Session s = Session.Run())
        {
            // Swings at 0.4 s, then runs to 50 with the obstacle jumped; exactly one kill counts,
            // and the killing flag is clear afterwards.
            s.Do("wait 0.4", "touch");
            s.JumpObstacle();
            s.RunWhile(() => Session.At() < 50f);
            Assert.Equal(1, GameUIController.m_pIns.m_GhostKill);
            Assert.False(RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKilling);
        }
    }

    [Fact]
    public void AKillInTheKillingWindowAddsFever()
    {
        using (Session s = Session.Menu())
        {
            s.Redeem("ITEMS3");
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.3", "tap _invoke_UseDoubleSoul");
            // The touch comes at 14.3: the monster is still alive right after it and dead 0.9 s
            // later.
            MonsterControl first = Approach(s, 14.3f);
            s.Do("touch");
            Assert.NotEqual(MonsterControl.MonsterState.DEAD, first.m_monsterState);
            s.Do("wait 0.9");
            Assert.Equal(MonsterControl.MonsterState.DEAD, first.m_monsterState);
            // The double soul bought with ITEMS3 makes one kill add 2 × FeverNum(1) / MAX_FEVER of
            // the bar.
            Assert.Contains("fever=" + (2f * Common.FeverNum(1) / Common.MAX_FEVER) + " ", s.Do("show"));
        }
    }

    [Fact]
    public void TapsWithinTheComboTimeChainAsFarAsPowerAllows()
    {
        using (Session s = Session.Menu())
        {
            s.Redeem("RICH");
            // One skill2 purchase lets a chain reach attack2 before it starts over at attack1; a
            // second purchase lets it reach attack3.
            s.Do("tap _invoke_role2_skill2");
            RoleLogic role = RoleLogic.m_pIns;
            // Calls with no wait between them fall within the combo time and carry the chain on.
            Assert.Equal(new[] { "attack1", "attack2", "attack1" }, new[] { role.GetAttackAnim(), role.GetAttackAnim(), role.GetAttackAnim() });
            s.Do("tap _invoke_role2_skill2", "wait 1.6");
            Assert.Equal(new[] { "attack1", "attack2", "attack3", "attack1" }, new[] { role.GetAttackAnim(), role.GetAttackAnim(), role.GetAttackAnim(), role.GetAttackAnim() });
            // A pause of 1.6 s breaks the chain, so the next attack is attack1 again.
            s.Do("wait 1.6");
            Assert.Equal("attack1", role.GetAttackAnim());
            Assert.Equal("attack2", role.GetAttackAnim());
            s.Do("wait 1.6");
            Assert.Equal("attack1", role.GetAttackAnim());
        }
    }

    [Fact]
    public void MonstersAttackAndBatsDive()
    {
        using (Session s = Session.Run())
        {
            MonsterControl skeleton = Approach(s, 12.5f);
            Assert.Equal(MonsterControl.MonsterType.Skeleton, skeleton.m_monsterType);
            // At 12.5 the skeleton attacks, and 0.3 s later the hero plays hurt.
            s.Do("wait 0.3");
            Assert.True(RoleControl.m_pIns.m_animation.IsPlaying("hurt"));

            SpeedManager.m_pIns.StartDash(30f);
            // A distance of 3500 and 4 s of dash bring on a bat; after normal speed returns and it
            // comes within 25, it is lower 0.2 s later.
            GameUIController.m_pIns.m_Distance = 3500f;
            s.Do("wait 4");
            MonsterControl bat = Next();
            Assert.Equal(MonsterControl.MonsterType.Bet, bat.m_monsterType);
            float height = bat.transform.position.y;
            SpeedManager.m_pIns.Reset(true);
            Approach(s, 25f);
            s.Do("wait 0.2");
            Assert.True(bat.transform.position.y < height);
        }
    }

    [Fact]
    public void AFullBarDashesThroughMonstersAndObstacles()
    {
        using (Session s = Session.Run())
        {
            GameUIController ui = GameUIController.m_pIns;
            // Before the bar is full the invincible button is absent and no dash starts.
            Assert.Contains("no button _invoke_Invincible", s.Do("tap _invoke_Invincible", "show"));
            Assert.False(RoleControl.m_pIns.m_bDash);
            MonsterControl passed = Next();
            s.RunWhile(() => passed.RoleDistance() > -0.5f);
            // Fever above MAX_FEVER shows as 1, a full bar, and the disable cover goes.
            RoleLogic.m_pIns.SetFeverValue(Common.MAX_FEVER + 50);
            Assert.Contains("fever=1 ", s.Do("show"));
            Assert.False(ui.m_BtnDisable.activeSelf);
            // Starting the dash empties the bar and hides the shadow.
            Assert.Contains("dash=True", s.Do("tap _invoke_Invincible", "show"));
            Assert.Equal(0f, ui.m_ProgressBar.Value);
            Assert.False(Shadow.m_pIns.renderer.enabled);
            s.Do("wait 3.5");
            Assert.True(ui.m_GhostKill >= 2);
            // During the dash at least two monsters are killed, but not the one already behind the
            // hero; fever stays at 0, and the hero is not killed by obstacles.
            Assert.NotEqual(MonsterControl.MonsterState.DEAD, passed.m_monsterState);
            Assert.Contains("fever=0 ", s.Do("show"));
            Assert.True(ui.m_Distance > 40f);
            Assert.False(RoleControl.m_pIns.m_bDead);
            // Up to 300 steps, about 10 s, are given for the dash to end and the shadow to come
            // back.
            for (int i = 0; i < 300 && RoleControl.m_pIns.m_bDash; i++) s.Do("wait 0.034");
            Assert.Contains("dash=False", s.Do("show"));
            Assert.True(Shadow.m_pIns.renderer.enabled);
        }
    }

    [Fact]
    public void ABoostAheadRunsItsDistanceWithTheBuffAnimations()
    {
        using (Session s = Session.Menu())
        {
            s.Redeem("ITEMS3");
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.3", "tap _invoke_UseBoostAhead", "wait 0.6");
            GameUIController ui = GameUIController.m_pIns;
            Assert.True(ui.m_BuffDashObj.animation.IsPlaying("BuffStart"));
            Assert.True(RoleControl.m_pIns.m_bDash);
            float start = ui.m_Distance;
            for (int i = 0; i < 200 && !ui.m_BuffDashObj.animation.IsPlaying("BuffEnd"); i++) s.Do("wait 0.034");
            // When BuffEnd starts, 75% to 85% of the boost's distance, read from
            // Common.SLOTMACHINE[0, 0], has been covered; by the dash's end 95% to 100%.
            Assert.InRange(ui.m_Distance - start, 0.75f * Common.SLOTMACHINE[0, 0], 0.85f * Common.SLOTMACHINE[0, 0]);
            for (int i = 0; i < 100 && RoleControl.m_pIns.m_bDash; i++) s.Do("wait 0.034");
            Assert.InRange(ui.m_Distance - start, 0.95f * Common.SLOTMACHINE[0, 0], Common.SLOTMACHINE[0, 0]);
            Assert.False(ui.m_BuffDashObj.renderer.enabled);
            Assert.Equal(0, ui.m_BoostAhead);
        }
    }

    [Fact]
    public void ItemsOnTheRoadWorkForTheirTime()
    {
        using (Session s = Session.Menu())
        {
            s.Redeem("RICH");
            // Buying skill1 twice enables items; the first road has none, and the test waits for
            // Road2 to carry one.
            s.Do("tap _invoke_role2_skill1", "tap _invoke_role2_skill1", "tap _Invoke_BeforeStartGame", "wait 0.3");
            Assert.Null(SceneBuilder.m_pIns.GetCurrentRoad().m_ItemObj);
            for (int i = 0; i < 300 && SceneBuilder.m_pIns.GetCurrentRoad().m_Obj.name != "Road2"; i++) s.Do("wait 0.034");
            CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
            GameObject item = road.m_ItemObj;
            Assert.NotNull(item);
            string pick = "";
            // Steps until the hero has taken the item and the object is gone, up to 300 steps.
            for (int i = 0; i < 300 && item != null; i++) pick += s.Do("wait 0.034");
            // Each item type has its own effect to check; any type not listed here asserts
            // nothing.
            switch (road.m_ItemType)
            {
                case Item_Type.Item_Magnet:
                    Assert.True(RoleLogic.m_pIns.BeSorbCoin());
                    Assert.True(RoleLogic.m_pIns.m_CurrentLaserEffect.renderer.enabled);
                    break;
                case Item_Type.Item_Dash:
                    Assert.True(RoleControl.m_pIns.m_bDash);
                    break;
                case Item_Type.Item_Multi:
                    Assert.All(UnityEngine.Object.FindObjectsOfType<Coin>(), c => Assert.Equal(ItemManager.MULTI_COIN_VALUE, c.m_CoinValue));
                    break;
                case Item_Type.Item_Treasure:
                    Assert.Contains("play RewardCoins", pick);
                    break;
            }
        }
    }

    [Fact]
    public void ItemRules()
    {
        using (Session s = Session.Run())
        {
            RoleLogic role = RoleLogic.m_pIns;
            // Items can be created on road 2 but not 3, and not while an item is in effect.
            Assert.True(role.BeCanCreateItem(2));
            Assert.False(role.BeCanCreateItem(3));
            role.AddItem(Item_Type.Item_Magnet);
            Assert.False(role.BeCanCreateItem(2));
            role.AddItem(Item_Type.Item_Dash);
            Assert.False(RoleControl.m_pIns.m_bDash);
            SpeedManager.m_pIns.StartDash(20f);
            // If the magnet lasted 5 s, a second magnet at 4.8 s is checked at 5.1 s and must be
            // off, so picking it again does not extend the first.
            s.Do("wait " + (Common.GetItemEffectNum(Item_Type.Item_Magnet, 1) - 0.2f));
            role.AddItem(Item_Type.Item_Magnet);
            Assert.True(role.BeSorbCoin());
            s.Do("wait 0.3");
            Assert.False(role.BeSorbCoin());
            Assert.False(role.m_CurrentLaserEffect.renderer.enabled);

            int coins = GameUIController.m_pIns.m_CoinNum;
            role.AddItem(Item_Type.Item_Treasure);
            // The treasure adds its coins at once and frees item creation again.
            Assert.Equal(coins + Common.GetItemEffectNum(Item_Type.Item_Treasure, 1), GameUIController.m_pIns.m_CoinNum);
            Assert.True(role.BeCanCreateItem(2));

            role.AddItem(Item_Type.Item_Magnet);
            // Dying ends a magnet still in effect.
            role.BeAttack(DEATH_TYPE.BLOCK);
            Assert.True(RoleControl.m_pIns.m_bDead);
            Assert.False(role.BeSorbCoin());
        }
    }

    [Fact]
    public void TheRobotsWavesWearTheBossDown()
    {
        using (Session s = Session.Menu())
        {
            s.Redeem("RICH");
            // RICH pays for unlocking role6; the dash speeds the run to the Death boss.
            s.Do("tap _invoke_role6_unlock", "tap _Invoke_BeforeStartGame", "wait 0.3");
            SpeedManager.m_pIns.StartDash(30f);
            // The first touch leaves the boss at 90, nine more bring it to 0 and play its death,
            // and one more leaves the hurting bar at 0.
            Assert.Contains("boss=90", s.Do("touch", "wait 1", "show"));
            for (int i = 0; i < 9; i++) s.Do("touch", "wait 1");
            Assert.Contains("boss=0", s.Do("show"));
            Assert.True(DeathLogic.m_pIns.animation.IsPlaying("die"));
            s.Do("touch", "wait 1");
            Assert.Equal(0f, GameUIController.m_pIns.m_DeathHurtingBar.Value);
        }
    }

    [Fact]
    public void FeverIsCappedAndNotAddedByADashKill()
    {
        using (Session s = Session.Run())
        {
            // Fever is clamped to the bar: a negative value shows 0, and one short of MAX_FEVER
            // plus AddFever shows 1.
            RoleLogic.m_pIns.SetFeverValue(-5);
            Assert.Equal(0f, GameUIController.m_pIns.m_ProgressBar.Value);
            RoleLogic.m_pIns.SetFeverValue(Common.MAX_FEVER - 1);
            RoleLogic.m_pIns.AddFever();
            Assert.Equal(1f, GameUIController.m_pIns.m_ProgressBar.Value);
            RoleLogic.m_pIns.SetFeverValue(0);
            // While dashing, AddFever adds nothing.
            SpeedManager.m_pIns.StartDash(2f);
            RoleLogic.m_pIns.AddFever();
            Assert.Equal(0f, GameUIController.m_pIns.m_ProgressBar.Value);
        }
    }

    [Fact]
    public void ADeadMonsterIsNotStruckAgain()
    {
        using (Session s = Session.Run())
        {
            MonsterControl nearest = Approach(s, 12f);
            // A monster killed directly and then attacked again through MonsterManager counts as
            // one kill.
            nearest.BeAttack();
            MonsterManager.m_pIns.AttackMonster();
            Assert.Equal(1, GameUIController.m_pIns.m_GhostKill);
        }
    }
}

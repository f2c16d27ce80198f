/*
 * Scripted sessions check what follows a death: the tutorial run, reviving with or without revive
 * items, the slot-machine spins, the finish panel's gift offers and the gear that turns on a panel
 * change. Each test opens a Session in a using block, feeds it command strings such as "tap",
 * "wait", "touch" and "show" through Do, and asserts on the text Do returns or on the game's
 * static instances. Where a death draws a random number, SeedFor fixes the draw first so the test
 * takes a known branch.
 */
using System;
using UnityEngine;
using Xunit;

// The tutorial, the slot machine, the gear, and what follows a death.
public class AfterDeathTests
{
    // The next Random.Range(1, 101) will be one that this accepts.
    static void SeedFor(Func<int, bool> wanted)
    {
        // Seeds are tried from 0 upward until the first draw passes the test; if no seed ever
        // passes, this never returns.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.seed = seed;
            // Range(1, 101) gives an int from 1 to 100, and drawing it moves the generator on.
            if (wanted(UnityEngine.Random.Range(1, 101)))
            {
                // Seeding again rewinds the generator, so the game's next draw repeats the value
                // just accepted; SeedFor(n => n < 30) makes it below 30.
                UnityEngine.Random.seed = seed;
                return;
            }
        }
    }

    /// <summary>
    /// Purchases are answered as paid only for the buy taps, then set back to unpaid, so any
    /// purchase asked for later in the test is refused.
    /// </summary>
    static Session Bought()
    {
        Session s = Session.Menu();
        SMSIAPManager.m_pIns.AnswerPaidForTest(true);
        s.Do("tap _invoke_BuyGame_Yes", "tap _invoke_BuyGameSuccess_Sure");
        SMSIAPManager.m_pIns.AnswerPaidForTest(false);
        Assert.Equal(1, DataEncry.PrefsIntGet("BoughtGame", 0));
        return s;
    }

    [Fact]
    public void ASwingCutShortByDeathKillsNothingAfterTheRevive()
    {
        using (Session s = Bought())
        {
            // REVIVE2 gives two revive items; the touch starts a swing that the block hit cuts
            // short.
            s.Redeem("REVIVE2");
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.3", "touch", "wait 0.2");
            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
            s.Do("tap ReviveTipYesBtn");
            // Runs on until Session.At() reaches 30; no monster may count as killed after the
            // revive.
            s.RunWhile(() => Session.At() < 30f);
            Assert.Equal(0, GameUIController.m_pIns.m_GhostKill);
        }
    }

    [Fact]
    public void TheTutorialRunsTheFirstRoadWithTheTeachingHero()
    {
        // A new Session, not Menu, starts in the tutorial with the teaching hero ROLE1.
        using (Session s = new Session())
        {
            string run = s.Do("wait 1", "show");
            Assert.Contains("hp=3", run);
            Assert.Equal("ROLE1(Clone)", RoleLogic.m_pIns.m_CurrentModel.name);

            // The up tip shows as the obstacle nears and goes with the jump; the tip for the
            // corner's side shows as it nears and goes when the hero, missing it, is turned.
            CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
            Assert.DoesNotContain("tip ", run);
            // The up tip must be shown by the time the hero is 3 short of the block's depth.
            Assert.Contains("tip up", s.RunWhile(() => Session.At() < road.m_Block.m_Depth - 3f) + s.Do("show"));
            Assert.DoesNotContain("tip up", s.Do("swipe up", "show"));
            // The side in the corner tip follows CanTurn: left where the turn allows it, else
            // right.
            string corner = s.RunWhile(() => Session.At() < road.m_TurnDepth + road.m_Turn.m_turnMin.z) + s.Do("show");
            Assert.Contains(SceneBuilder.CanTurn(road.m_Turn, true) ? "tip left" : "tip right", corner);
            string done = s.Do("wait 1", "show");
            // With no turn made, the hero is hit at the corner and the tutorial ends: the
            // preference turns it off and the next hero model is ROLE2.
            Assert.Contains("play Hero1_BeAttack", done);
            Assert.DoesNotContain("tip ", done);
            Assert.Contains("panel InitPanel", done);
            Assert.False(TutorialManager.m_pIns.m_Enable);
            Assert.Equal(0, DataEncry.PrefsIntGet("SETTING_TUTORIAL", 1));
            Assert.Equal("ROLE2(Clone)", RoleLogic.m_pIns.m_CurrentModel.name);

            // Turning the tutorial back on from the options and starting again brings back ROLE1.
            s.Do("tap _invoke_Option", "tap _invoke_EnableTutorial", "key Escape", "tap _Invoke_BeforeStartGame", "wait 0.5");
            Assert.Equal(TUTORIAL_STATE.DOING, TutorialManager.m_pIns.m_State);
            Assert.Equal("ROLE1(Clone)", RoleLogic.m_pIns.m_CurrentModel.name);
        }
    }

    [Fact]
    public void ADeathInTheTutorialRevivesTheHero()
    {
        using (Session s = new Session())
        {
            s.Do("wait 1");
            // Three block hits against the hp of 3 kill the hero.
            for (int i = 0; i < 3; i++) RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
            Assert.Contains("dead=True", s.Do("wait 0.6", "show"));
            string revived = s.Do("wait 0.2", "show");
            Assert.Contains("play Revive", revived);
            Assert.Contains("dead=False", revived);
            // The tutorial revives after about 0.8 s with a 3-second countdown, state FAILD, then
            // DOING again.
            Assert.Contains("m_CountDown = 3", revived);
            Assert.Equal(TUTORIAL_STATE.FAILD, TutorialManager.m_pIns.m_State);
            s.Do("wait 3");
            Assert.Equal(TUTORIAL_STATE.DOING, TutorialManager.m_pIns.m_State);
        }
    }

    [Fact]
    public void SpinsPayAfterARealDeathThenTheFinishPanel()
    {
        using (Session s = Session.Menu())
        {
            // SPIN3 grants three spins; Restart makes them show in the slot machine.
            s.Redeem("SPIN3");
            s.Restart();
            Assert.Equal(3, UI_SlotMachine.m_pIns.GetSpinNum());
            s.Do("tap _Invoke_BeforeStartGame");
            // Up to 200 steps of 0.034 s, about 6.8 s, are given for the run to end in a real
            // death.
            for (int i = 0; i < 200 && !RoleControl.m_pIns.m_bDead; i++) s.Do("wait 0.034");
            string slot = s.Do("wait 1.1", "show");
            Assert.Contains("panel SlotPanel", slot);
            Assert.Contains("play Music5", slot);
            GameUIController ui = GameUIController.m_pIns;
            int money = ui.TotalMoney;
            Assert.Contains("play RewardCoins", s.Do("wait 2.5"));
            Assert.Equal(2, UI_SlotMachine.m_pIns.GetSpinNum());
            // The money gained from one spin must be one of the slot machine's reward values.
            Assert.Contains(ui.TotalMoney - money, UI_SlotMachine.m_pIns.m_RewardCoins);
            string finish = s.Do("wait 6", "show");
            Assert.Equal(0, UI_SlotMachine.m_pIns.GetSpinNum());
            Assert.Contains("panel FinishPanel", finish);
            Assert.Contains("open FreeGift", finish);
        }
    }

    [Fact]
    public void ABoughtGameRevivesWithAReviveItem()
    {
        using (Session s = Bought())
        {
            s.Redeem("REVIVE2");
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.3");
            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
            string tip = s.Do("show");
            Assert.Contains("open ResurrectHeroTip", tip);
            Assert.Contains("open ReviveUseTip", tip);
            Assert.Contains("dead=False", s.Do("tap ReviveTipYesBtn", "show"));
            // One of the two revive items is used, leaving one, and the count survives Restart.
            Assert.Equal(1, GameUIController.m_pIns.ReviveCount);
            s.Restart();
            Assert.Equal(1, GameUIController.m_pIns.ReviveCount);
        }
    }

    [Fact]
    public void ABoughtGameWithoutReviveItemsOffersGiftsThenRevivingNow()
    {
        using (Session s = Bought())
        {
            s.Do("tap _Invoke_BeforeStartGame", "wait 0.3");
            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
            string first = s.Do("show");
            // With no revive items, the first death goes to the finish panel with the free gift.
            Assert.Contains("panel FinishPanel", first);
            Assert.Contains("open FreeGift", first);

            s.Do("tap PurchaseCancelBtn", "tap _invoke_ReplayGame", "wait 0.3");
            // A draw below 30 at the next death offers the revive gift before the purchase tip.
            SeedFor(n => n < 30);
            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
            Assert.Contains("open ReviveGift", s.Do("show"));
            string now = s.Do("tap PurchaseCancelBtn", "show");
            Assert.Contains("open RevivePurchaseTip", now);
            // With purchases answered unpaid, the yes button leaves the hero dead.
            Assert.Contains("dead=True", s.Do("tap ReviveTipYesBtn", "show"));

            Assert.Contains("panel FinishPanel", s.Do("tap _invoke_Resurrect_No", "wait 1.1", "show"));
            s.Do("tap _invoke_ReplayGame", "wait 0.3");
            // A draw of 30 or more skips the revive gift and goes straight to the purchase tip.
            SeedFor(n => n >= 30);
            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK);
            string tip = s.Do("show");
            Assert.DoesNotContain("open ReviveGift", tip);
            Assert.Contains("open RevivePurchaseTip", tip);
            string end = s.Do("tap _invoke_Resurrect_No", "wait 1.1", "show");
            Assert.Contains("panel FinishPanel", end);
            Assert.Contains("dead=True", end);
        }
    }

    [Fact]
    public void FinishPanelGiftsFollowThePlayCount()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            string[] offers = new string[4];
            // Four finish panels in a row, each with a draw of 70 or more; each raises
            // PLAY_GAME_COUNT by one, ending at 4.
            for (int count = 0; count < 4; count++)
            {
                SeedFor(n => n >= 70);
                ui.JudgeFinishPanel();
                offers[count] = s.Do("show");
                s.Do("tap PurchaseCancelBtn");
            }
            // The first and third panels offer the free gift; the second and fourth do not show
            // the IAP tips.
            Assert.Contains("open FreeGift", offers[0]);
            Assert.DoesNotContain("open IAPTips", offers[1]);
            Assert.Contains("open FreeGift", offers[2]);
            Assert.DoesNotContain("open IAPTips", offers[3]);
            Assert.Equal(4, DataEncry.PrefsIntGet("PLAY_GAME_COUNT", 0));
        }
    }

    [Fact]
    public void TheGearTurnsOnEachPanelChange()
    {
        using (Session s = Session.Menu())
        {
            Animation gear = UI_RotateGear.m_pIns.animation;
            // After 1.1 s on the menu the gear is still; opening the options plays Rotate, which
            // has stopped 1.1 s later.
            s.Do("wait 1.1");
            Assert.False(gear.isPlaying);
            s.Do("tap _invoke_Option");
            Assert.True(gear.IsPlaying("Rotate"));
            s.Do("wait 1.1");
            Assert.False(gear.isPlaying);
        }
    }
}

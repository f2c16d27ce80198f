/*
 * Checks the menu actions that change saved data. Buttons are tapped through a Session, and the
 * results are read back from GameUIController fields, printed text and DataEncry prefs. Several
 * tests restart the game on the same prefs file to show values persist. Others call DataEncry,
 * ProfileManager, ShuffleBag and the Common item tables directly, without the menu. The asserted
 * totals are traced from the balance a redeemed code leaves, minus each price paid, in order.
 */
using System;
using UnityEngine;
using Xunit;

// The menus' jobs on the data layer: gift codes, the shop, heroes, records, settings, purchases.
public class DataTests
{
    [Fact]
    public void GiftCodePaysOnceAndRefusesUnknownCodes()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // ALL grants each of the seven counters listed next once. Redeeming it again, or
            // redeeming an unknown code, opens the same fail tip and leaves money at 500.
            Assert.Contains("open RedeemSuccessTip", s.Redeem("ALL"));
            Assert.Equal(new[] { 500, 100, 2, 1, 1, 1, 1 },
                new[] { ui.TotalMoney, ui.TotalJewel, UI_SlotMachine.m_pIns.GetSpinNum(), ui.ReviveCount, ui.m_DoubleCoins, ui.m_DoubleSoul, ui.m_BoostAhead });
            Assert.Contains("open RedeemFailUselessTip", s.Redeem("ALL"));
            Assert.Contains("open RedeemFailUselessTip", s.Redeem("NOSUCHCODE"));
            Assert.Equal(500, ui.TotalMoney);
        }
    }

    [Fact]
    public void PowerUpsCostTheirPriceUpToMaxLevel()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // With no coins the fifth item's upgrade opens the not-enough tip. After RICH one
            // upgrade costs 1000, reaches level 2 and shows the next price, 2000.
            Assert.Contains("open NotEnoughCoinsTip", s.Do("tap _invoke_item_upgrade5", "show"));
            s.Redeem("RICH");
            string shop = s.Do("tap _invoke_MainToShop", "tap _invoke_item_upgrade5", "show");
            Assert.Contains("m_ItemLevel[4] = 2", shop);
            Assert.Contains("m_ItemPrice[4] = 2000", shop);
            // Three more taps cost 2000, 3000 and 4000, leaving 100000 − 10000 = 90000. At the
            // maximum the price line is gone and the max marker shows, while item 0 still shows
            // its price. The saved ITEM_SlotMachine level reads 5.
            string max = s.Do("tap _invoke_item_upgrade5", "tap _invoke_item_upgrade5", "tap _invoke_item_upgrade5", "show");
            Assert.Equal(100000 - 1000 - 2000 - 3000 - 4000, ui.TotalMoney);
            Assert.DoesNotContain("m_ItemPrice[4]", max);
            Assert.True(ui.m_ItemLevelMax[4].renderer.enabled);
            Assert.Contains("m_ItemPrice[0] = 500", max);
            Assert.Equal(5, DataEncry.PrefsIntGet("ITEM_SlotMachine", 0));
        }
    }

    [Fact]
    public void ConsumablesAreBoughtAndKept()
    {
        using (Session s = Session.Menu())
        {
            // Without coins the buy opens a tip, which is closed with its No button before the
            // purchases that follow.
            Assert.Contains("open NotEnoughCoinsTip", s.Do("tap _invoke_item_DoubleCoins", "show"));
            s.Redeem("RICH");
            string bought = s.Do("tap _invoke_NotEnoughCoins_No", "tap _invoke_item_DoubleCoins", "tap _invoke_item_DoubleSoul", "tap _invoke_item_BoostAhead", "tap _invoke_item_BoostAhead", "show");
            Assert.Contains("m_BoostAheadText = 2", bought);
            // Traced prices: double coins 500, double soul 500, and two boost-ahead at 800 each,
            // 2600 in all. After Restart the counts come back from prefs.
            Assert.Equal(100000 - 500 - 500 - 800 - 800, GameUIController.m_pIns.TotalMoney);
            s.Restart();
            Assert.Contains("m_DoubleCoinsText = 1", s.Do("show"));
            Assert.Equal(1, GameUIController.m_pIns.m_DoubleSoul);
        }
    }

    [Fact]
    public void HeroesAreUnlockedEquippedAndTrained()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // Role3 needs jewels to unlock and has no activate button while locked. Role4's skill
            // opens the tip saying the hero must be unlocked first.
            Assert.Contains("open NotEnoughJewelsTip", s.Do("tap _invoke_role3_unlock", "show"));
            Assert.Contains("no button _invoke_role3_active", s.Do("tap _invoke_NotEnoughJewels_No", "tap _invoke_role3_active"));
            Assert.Contains("open NeedUnlockHeroTip", s.Do("tap _invoke_NotEnoughJewels_No", "tap _invoke_role4_skill1", "show"));
            s.Redeem("RICH");
            // With RICH's jewels the unlock plays its animation, loads the ROLE3 model and removes
            // its own button. The unlock price comes off 10000 jewels.
            Assert.Contains("play UnlockHero", s.Do("tap _invoke_HeroStillLocked_Yes", "tap _invoke_MainToShop_Role", "tap _invoke_role3_unlock"));
            Assert.Equal("ROLE3(Clone)", RoleLogic.m_pIns.m_CurrentModel.name);
            Assert.Contains("no button _invoke_role3_unlock", s.Do("tap _invoke_role3_unlock"));
            Assert.Equal(10000 - Common.HERO_UNLOCK_PRICE[2], ui.TotalJewel);

            s.Do("tap _invoke_role2_active");
            Assert.Equal(RoleType.GIRL_HERO, RoleLogic.m_pIns.m_RoleType);
            // Role2's first skill adds one hp per level. Two more taps stop at hp=3, the maximum,
            // where the price line disappears and slot 3's max marker shows.
            Assert.Contains("hp=2", s.Do("tap _invoke_role2_skill1", "show"));
            string max = s.Do("tap _invoke_role2_skill1", "tap _invoke_role2_skill1", "show");
            Assert.Contains("hp=3", max);
            Assert.DoesNotContain("m_RolePrice[3] =", max);
            Assert.True(ui.m_SkillMax[3].renderer.enabled);
            s.Do("tap _invoke_role2_skill2", "tap _invoke_role2_skill3");
            Assert.Equal(2, DataEncry.PrefsIntGet("ROLE2" + Common.ATTACKID, 0));
            Assert.Equal(2, DataEncry.PrefsIntGet("ROLE2" + Common.SOULID, 0));
            // Jewels traced: skill1 at 100 then 200, then skill2 and skill3 at 100 each, on top of
            // role3's unlock.
            Assert.Equal(10000 - Common.HERO_UNLOCK_PRICE[2] - 100 - 200 - 100 - 100, ui.TotalJewel);

            // After Restart, role 2 stays unlocked, role 3 stays locked, and the saved active role
            // reads 1.
            s.Restart();
            Assert.True(GameUIController.m_pIns.IsUnlockRole(2));
            Assert.False(GameUIController.m_pIns.IsUnlockRole(3));
            Assert.Equal(1, GameUIController.m_pIns.CurrentActiveRole);
        }
    }

    [Fact]
    public void RecordsOfARunAreKept()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // Score traced: 100.4 is shown as 100, and 3×100 + 10×5 coins + 50×2 kills = 450.
            // ComputeScore(true) stores it with one game, the distance and the coins.
            ui.m_Distance = 100.4f;
            ui.m_CoinNum = 5;
            ui.m_GhostKill = 2;
            ui.ComputeScore(true);
            s.Restart();
            string records = s.Do("tap _invoke_Record", "show");
            Assert.Contains("m_SingleHighscoreText = 450", records);
            Assert.Contains("m_TotalGamesText = 1", records);
            Assert.Contains("m_TotalDistanceText = 100", records);
            Assert.Contains("m_RecordMoney = 5", records);
        }
    }

    [Fact]
    public void SettingsAreKeptAndAppliedOnTheNextStart()
    {
        using (Session s = Session.Menu())
        {
            // The music that plays goes on, unheard and then heard again, and isn't restarted.
            Assert.DoesNotContain("play Music", s.Do("tap _invoke_Option", "tap _invoke_DisableMusic", "tap _invoke_EnableMusic"));
            // Music off, sound off and sensitivity 0.8 are saved. The next start opens on
            // InitPanel and prints no play line, with both volumes 0, the bar at 0.8, and the
            // tutorial still off from Menu.
            s.Do("tap _invoke_DisableMusic", "tap _invoke_DisableSound", "type m_SensitivityBar 0.8", "key Escape");
            s.Restart();
            string second = s.Do("wait 1", "show", "tap _Invoke_BeforeStartGame", "wait 0.5");
            Assert.StartsWith("panel InitPanel", second);
            Assert.DoesNotContain("play", second);
            Assert.Equal(0f, AudioManager.m_pIns.m_MusicVolume);
            Assert.Equal(0f, AudioManager.m_pIns.m_SoundVolume);
            Assert.Equal(0.8f, GameUIController.m_pIns.m_SensitivityBar.Value);
            Assert.False(TutorialManager.m_pIns.m_Enable);
        }
    }

    /// <summary>
    /// Each purchase button in the secret shop. Those starting with _invoke_Purchase open a confirm
    /// step.
    /// </summary>
    static readonly string[] PurchaseButtons = {
        "_invoke_ShowPurchaseCoinTip_Lv1", "_invoke_ShowPurchaseCoinTip_Lv2", "_invoke_ShowPurchaseCoinTip_Lv3",
        "_invoke_ShowPurchaseGemTip_Lv1", "_invoke_ShowPurchaseGemTip_Lv2", "_invoke_ShowPurchaseGemTip_Lv3",
        "_invoke_PurchasePointOneGift", "_invoke_PurchaseBigGift", "_invoke_PurchaseItemGift", "_invoke_PurchaseReviveGift" };

    /// <summary>
    /// Taps the button, then taps the confirm button only for the _invoke_Purchase ones, waiting
    /// 0.1 after each tap.
    /// </summary>
    static void Buy(Session s, string button)
    {
        s.Do("tap " + button, "wait 0.1");
        if (button.StartsWith("_invoke_Purchase")) s.Do("tap PurchaseConformBtn", "wait 0.1");
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // With no paid answer set on SMSIAPManager, no purchase opens IAPTips, and all five
            // counters stay 0.
            s.Do("tap _invoke_SecretShop");
            foreach (string button in PurchaseButtons)
            {
                Buy(s, button);
                Assert.DoesNotContain("open IAPTips", s.Do("show"));
                s.Do("tap _invoke_SecretShop");
            }
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { ui.TotalMoney, ui.TotalJewel, UI_SlotMachine.m_pIns.GetSpinNum(), ui.ReviveCount, ui.m_DoubleCoins });
        }
    }

    [Fact]
    public void PaidPurchasesGrantWhatTheyOffer()
    {
        using (Session s = Session.Menu())
        {
            GameUIController ui = GameUIController.m_pIns;
            // Answering paid makes each purchase open an IAPTips panel, which is closed before the
            // shop is reopened. The sums add up every grant of the ten buttons.
            SMSIAPManager.m_pIns.AnswerPaidForTest(true);
            s.Do("tap _invoke_SecretShop");
            foreach (string button in PurchaseButtons)
            {
                Buy(s, button);
                Assert.Contains("open IAPTips[", s.Do("show"));
                s.Do("tap _invoke_CloseIAPPurchaseTips", "tap _invoke_SecretShop");
            }
            Assert.Equal(12000 + 18500 + 32000 + 1500 + 16000 + 500, ui.TotalMoney);
            Assert.Equal(4500 + 8000 + 15000 + 800 + 2000, ui.TotalJewel);
            Assert.Equal(3 + 3 + 2, UI_SlotMachine.m_pIns.GetSpinNum());
            Assert.Equal(7, ui.ReviveCount);
            Assert.Equal(2, ui.m_DoubleCoins);
        }
    }

    [Fact]
    public void ValuesAreMaskedAndRoundTrip()
    {
        using (new Session())
        {
            // The raw PlayerPrefs int differs from 1234, yet DataEncry reads 1234 back. A missing
            // key returns the given default, 7.
            DataEncry.PrefsIntSet("TEST_INT", 1234);
            DataEncry.PrefsFloatSet("TEST_FLOAT", 0.8f);
            Assert.NotEqual(1234, PlayerPrefs.GetInt("TEST_INT"));
            Assert.Equal(1234, DataEncry.PrefsIntGet("TEST_INT", 0));
            Assert.Equal(0.8f, DataEncry.PrefsFloatGet("TEST_FLOAT", 0f));
            Assert.Equal(7, DataEncry.PrefsIntGet("TEST_MISSING", 7));
            Assert.NotEqual(1234, DataEncry.IntEncry(1234));
            Assert.Equal(1234, DataEncry.IntDecry(DataEncry.IntEncry(1234)));
        }
    }

    [Fact]
    public void ProfileIsWrittenOnceAndStartsOverWhenDeleted()
    {
        using (new Session())
        {
            // The Session's first start already wrote the profile, so Init leaves the changed item
            // level at 4. DeleteProfile resets that level to 1 and removes TOTAL_MONEY.
            Assert.Equal(1, DataEncry.PrefsIntGet("ROLE6" + Common.SOULID, 0));
            DataEncry.PrefsIntSet(Common.ITEM_KEY_NAME[0], 4);
            DataEncry.PrefsIntSet("TOTAL_MONEY", 900);
            ProfileManager.GetSingleton().Init();
            Assert.Equal(4, DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[0], 0));
            ProfileManager.GetSingleton().DeleteProfile();
            Assert.Equal(1, DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[0], 0));
            Assert.False(PlayerPrefs.HasKey("TOTAL_MONEY"));
        }
    }

    [Fact]
    public void ShuffleBagDrawsEachValueOncePerRound()
    {
        // The test expects the second CreateShuffleBag on the same name not to restart the round.
        // So first plus two more draws still cover 1, 2 and 3 exactly once, and the next three
        // draws form a second full round.
        ShuffleBag<int> bag = new ShuffleBag<int>();
        bag.CreateShuffleBag("bag", new[] { 1, 2, 3 });
        int first = bag.GetShuffle("bag");
        bag.CreateShuffleBag("bag", new[] { 1, 2, 3 });
        int[] round = { first, bag.GetShuffle("bag"), bag.GetShuffle("bag") };
        Array.Sort(round);
        Assert.Equal(new[] { 1, 2, 3 }, round);
        int[] next = { bag.GetShuffle("bag"), bag.GetShuffle("bag"), bag.GetShuffle("bag") };
        Array.Sort(next);
        Assert.Equal(new[] { 1, 2, 3 }, next);
    }

    [Fact]
    public void ItemsStopAtTheirMaxLevel()
    {
        // Magnet can upgrade at 9 and stops at 10, spin's maximum is 5, and −1 can't upgrade.
        // Dash's level-2 price is twice its level-1 price.
        Assert.True(Common.BItemCanUpgrade(Item_Type.Item_Magnet, 9));
        Assert.True(Common.BItemMaxLevel(Item_Type.Item_Magnet, 10));
        Assert.False(Common.BItemCanUpgrade(Item_Type.Item_Magnet, 10));
        Assert.True(Common.BItemMaxLevel(Item_Type.Item_Spin, 5));
        Assert.False(Common.BItemCanUpgrade(Item_Type.Item_Spin, -1));
        Assert.Equal(2 * Common.GetItemPrice(Item_Type.Item_Dash, 1), Common.GetItemPrice(Item_Type.Item_Dash, 2));
    }
}

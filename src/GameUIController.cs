/*
 * Runs the game's menus, in-run HUD, shop, records and paid offers from one MonoBehaviour, and
 * other scripts reach it through the static m_pIns. Awake and Start load saved balances, records,
 * unlocked heroes and item counts through DataEncry prefs; InitSettingData runs half a second
 * later and may start a tutorial run at once. During a run, Update drives the resume countdown,
 * delayed boosts, the consumable-item prompt and a per-frame score; EnterDeath then branches into
 * revive prompts, gift offers, the slot panel or the finish panel. Purchases go through
 * IAP_Purchase and _invoke_ShowIAPPurchaseTipsWithIAPID to SMSIAPManager, whose success and
 * failure callbacks credit rewards, save them and close tips. showIAPTipIndex, BackPanel,
 * isGameFinish and the current panel name from m_PanelManager are the shared state most handlers
 * check before acting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameUIController : MonoBehaviour {
    /*! \enum   IAPID
     *  \brief  ID for function _invoke_ShowIAPPurchaseTipsWithIAPID
     */
    public enum IAPID {
        /// <summary>
        /// These values are passed to SMSIAPManager.BuyItemTrigger and kept in showIAPTipIndex
        /// while a purchase is pending. They are a separate numbering from IAP_Purchase's
        /// PurchaseIndex, where the revive purchase is 3 rather than 7.
        /// </summary>
        PURCHASE_GAME = 0,
        PURCHASE_GOLD_LV1 = 1,
        PURCHASE_GOLD_LV2 = 2,
        PURCHASE_GOLD_LV3 = 3,
        PURCHASE_GEM_LV1 = 4,
        PURCHASE_GEM_LV2 = 5,
        PURCHASE_GEM_LV3 = 6,
        PURCHASE_REVIVE = 7,
        PURCHASE_POINTONEGIFT = 8,
        PURCHASE_BIGGIFT = 9,
        PURCHASE_10YUANGIFT = 10,
        PURCHASE_8YUANGIFT = 11
    }

    /// <summary>
    /// Keys of GiftTipShowProMap. Each key maps to a percentage threshold that is compared against
    /// a roll from 1 to 100.
    /// </summary>
    private enum GIFT_TYPE {
        REVIVE_GIFT = 0,
        FREE_GIFT = 1,
        ITEM_GIFT = 2,
        BIG_GIFT = 3
    }

    /// <summary>
    /// Awake sets this, and other scripts call this controller through it; a later Awake on another
    /// instance would overwrite it.
    /// </summary>
    public static GameUIController m_pIns;
    /// <summary>
    /// Zero-based hero index. InitUnlock marks UnlockRoleFlag[1] as unlocked, and InitRecordData
    /// saves the matching one-based prefs key ROLE2 as true.
    /// </summary>
    public static int DefaultUseHero = 1;
    /// <summary>
    /// When set, InitRecordData replaces both saved balances with 1,000,000, and UpdateMoneyDisplay
    /// then writes those values into prefs.
    /// </summary>
    public bool m_GemCoinEnough;
    /// <summary>
    /// Only PauseGame writes this flag. While it is true, Update skips scoring and timers and runs
    /// the resume countdown instead.
    /// </summary>
    public bool m_PauseGame;
    public bool m_IsDebug;
    public bool m_DisableCreditButton;
    public GameObject CreditButton;
    /// <summary>
    /// When false, Start swaps the not-enough tips for their variants without a buy option and
    /// forces m_ReliveWithGold, and EnterDeath offers a gold revive instead of the revive-item
    /// flow.
    /// </summary>
    public bool m_ActiveBilling;
    /// <summary>
    /// Makes Start use ResurrectHeroTipWithGold, and makes _invoke_Resurrect_Yes charge gold
    /// instead of calling IAP_Purchase(3).
    /// </summary>
    public bool m_ReliveWithGold;
    public GameObject m_GetMoreCoinButton;
    /// <summary>
    /// With billing on, puts non-tutorial runs after the first behind the BoughtGame pref. When
    /// false, EnterDeath treats the game as bought.
    /// </summary>
    public bool m_GameNeedPurchase;

    public UIPanelManager m_PanelManager;
    public UIProgressBar m_ProgressBar;

    /// <summary>
    /// The shop item arrays below are indexed by the Item_Type value, as DisplayShopItem and
    /// UpgradeItem do.
    /// </summary>
    public SpriteText[] m_ItemLevel;
    public SpriteText[] m_ItemPrice;
    public GameObject[] m_ItemLevelMax;
    public SpriteText[] m_ItemEffectNum;
    public GameObject[] m_ItemName;
    /// <summary>
    /// Holds one renderer per skill level pip, laid out per hero and skill using the index formula
    /// in DisplaySkillItem.
    /// </summary>
    public GameObject[] m_RoleLevel;
    public SpriteText[] m_RolePrice;
    /// <summary>
    /// Active while the fever bar is below full. UpdateFeverRatio deactivates it once the ratio
    /// reaches 1.
    /// </summary>
    public GameObject m_BtnDisable;

    public SpriteText m_ScoreText;
    public SpriteText m_CoinNumText;
    public SpriteText m_JewelNumText;

    // stats
    public SpriteText m_StatsDistanceText;
    public SpriteText m_StatsCoinNumText;
    public SpriteText m_StatsJewelNumText;
    public SpriteText m_StatsTotalScore;
    public SpriteText m_StatsGhostKill;

    /// <summary>
    /// These are the finish-panel copies of the stats labels, and ComputeScore writes the same
    /// values into both sets.
    /// </summary>
    public SpriteText m_FinishDistanceText;
    public SpriteText m_FinishCoinNumText;
    public SpriteText m_FinishJewelNumText;
    public SpriteText m_FinishTotalScore;
    public SpriteText m_FinishGhostKill;

    public GameObject m_PointOneGiftBtn;

    public	GameObject	m_BigGiftBtn;

    /// <summary>
    /// ComputeScore and UpdateGameNumberDisplay truncate this to whole meters, and RestartGame
    /// zeroes it at the start of each run.
    /// </summary>
    public float m_Distance;
    /// <summary>
    /// These backing fields hold DataEncry-encoded values, not the counts themselves, so read and
    /// write them only through the properties below.
    /// </summary>
    int _CoinNum;
    int _GhostKill;
    int _JewelNum;

    /// <summary>
    /// Each get decodes and each set encodes, so m_CoinNum++ decodes, adds one and encodes again.
    /// RestartGame sets the value back to 0 for each run.
    /// </summary>
    public int m_CoinNum {
        get { return DataEncry.IntDecry(_CoinNum); }
        set { _CoinNum = DataEncry.IntEncry(value); }
    }

    public int m_GhostKill {
        get { return DataEncry.IntDecry(_GhostKill); }
        set { _GhostKill = DataEncry.IntEncry(value); }
    }

    public int m_JewelNum {
        get { return DataEncry.IntDecry(_JewelNum); }
        set { _JewelNum = DataEncry.IntEncry(value); }
    }

    /// <summary>
    /// Hero shop buttons use the zero-based hero index, the same index used by UnlockRoleFlag and
    /// HeroValueArr.
    /// </summary>
    public GameObject[] m_BtnHeroUnlock;
    public GameObject[] m_BtnHeroUnlockJewel;
    public GameObject[] m_BtnHeroActive;
    public GameObject[] m_BtnHeroEquip;
    public GameObject[] m_BtnHeroMoney;

    /// <summary>
    /// Start fills this bar to 100, and SetHurtingProgress sets its value directly afterwards.
    /// </summary>
    public UISlider m_DeathHurtingBar;

    public GameObject m_ShowTips;
    public SpriteText m_TipDistance;

    public GameObject m_GearBack;
    public GameObject m_GearMenu;
    public GameObject m_GearPause;
    public GameObject m_ActivityButton;

    public SpriteText m_CountDown;
    /// <summary>
    /// Seconds left in the resume countdown. CountDownStart sets it to 3, and Update subtracts
    /// frame time while the game is paused.
    /// </summary>
    float m_CountDownTimer;
    /// <summary>
    /// Stays true only between CountDownStart and CountDownEnd. Pausing from the gear or on focus
    /// loss clears it, so the countdown does not run behind the pause panel.
    /// </summary>
    bool m_NeedCountDown;

    //buff
    public bool m_SlotNeedDoubleCoins;
    /// <summary>
    /// The m_SlotNeed flags request a buff for the next run. InitBuff copies them into the m_Buff
    /// flags and clears them, and ClearAllBuff drops the m_Buff flags when RestartGame resets a
    /// run.
    /// </summary>
    public bool m_SlotNeedDoubleSoul;
    public bool m_SlotNeedDash;
    public bool m_BuffDoubleCoins;
    public bool m_BuffDoubleSoul;
    public bool m_BuffDash;

    /// <summary>
    /// Buff icons. InitBuff and the use-item handlers animate them, and ClearAllBuff stops and
    /// hides all three.
    /// </summary>
    public GameObject m_BuffDoubleCoinsObj;
    public GameObject m_BuffDoubleSoulObj;
    public GameObject m_BuffDashObj;


    /// <summary>
    /// Owned revive items, encoded like the other counters. _Invoke_UseReviveItemLogic spends them,
    /// and each change is saved under REVIVE_COUNT.
    /// </summary>
    int _reviveCount;
    public int ReviveCount
    {
        get { return DataEncry.IntDecry(_reviveCount); }
        set { _reviveCount = DataEncry.IntEncry( value); }
    }


    /// <summary>
    /// Persistent gold balance. UpdateMoneyDisplay both refreshes the labels and saves this value
    /// and TotalJewel, so changes here are followed by that call.
    /// </summary>
    int _totalMoney;
    public int TotalMoney {
        get { return DataEncry.IntDecry(_totalMoney); }
        set { _totalMoney = DataEncry.IntEncry(value); }
    }

    /// <summary>
    /// Jewel balance, which pays for hero unlocks and skill upgrades and is saved together with
    /// TotalMoney.
    /// </summary>
    int _totalJewel;
    public int TotalJewel {
        get { return DataEncry.IntDecry(_totalJewel); }
        set { _totalJewel = DataEncry.IntEncry(value); }
    }

    /// <summary>
    /// Best single-run values. InitRecordData loads them, and ComputeScore(true) raises them after
    /// a non-tutorial run.
    /// </summary>
    int m_SingleHighscore;
    int m_SingleLongestRun;
    int m_SingleMostCoins;
    int m_SingleGhostKill;
    int m_SingleMostJewels;

    public SpriteText m_SingleMostJewelsText;
    public SpriteText m_SingleHighscoreText;
    public SpriteText m_SingleLongestRunText;
    public SpriteText m_SingleMostCoinsText;
    public SpriteText m_SingleGhostKillText;

    /// <summary>
    /// Lifetime sums over all banked non-tutorial runs. m_TotalGames goes up by one each time
    /// ComputeScore(true) gets past its tutorial check.
    /// </summary>
    int m_TotalGames;
    int m_TotalDistance;
    int m_TotalCoins;
    int m_TotalGhostKill;
    int m_TotalJewels;

    public SpriteText m_TotalJewelsText;
    public SpriteText m_TotalGamesText;
    public SpriteText m_TotalDistanceText;
    public SpriteText m_TotalCoinsText;
    public SpriteText m_TotalGhostKillText;

    public SpriteText m_RecordMoney;
    public SpriteText m_RecordJewel;
    /// <summary>
    /// Holds one flag per hero and is sized by the unlock price table. Index 0 is the first hero,
    /// whose prefs key is ROLE1.
    /// </summary>
    bool[] UnlockRoleFlag = new bool[Common.HERO_UNLOCK_PRICE.Length];

    /// <summary>
    /// Zero-based index of the equipped hero. It is saved as ACTIVE_ROLE and passed to ActiveRole.
    /// </summary>
    public int CurrentActiveRole {
        get { return currentActiveRole; }
        set { currentActiveRole = value; }
    }

    int currentActiveRole;
    public GameObject[] m_SkillMax;

	/// <summary>
	/// Pauses play and opens the revive prompt in one of two modes. With revive items owned, the
	/// Yes button is bound by name to _Invoke_UseReviveItemLogic. Without them,
	/// _Invoke_NoneReviveItemLogic runs at once and replaces the prompt with the finish panel, a
	/// revive gift offer or the revive-now tip.
	/// </summary>
	void ShowReviveItemTip()
	{
		ReviveCountTxt.Text = ReviveCount.ToString();

		PauseGame(true);
		// ShowPurchaseReviveTip activates ResurrectHeroTip. The branches below only choose which
		// sub-tip inside it is visible.
		ShowPurchaseReviveTip();

		ReviveWord.SetActive(true);
		ReviveRightNow.SetActive(false);

		if(ReviveCount > 0)
		{
			ReviveUseTip.SetActive(true);
			RevivePurchaseTip.SetActive(false);

			// The button calls its target by method name, so this string must stay equal to that
			// method's name. _Invoke_UseReviveItemLogic points it back at _invoke_Resurrect_Yes
			// once used.
			ReviveTipYesBtn.methodToInvoke = "_Invoke_UseReviveItemLogic";
		}
		else
		{
			ReviveUseTip.SetActive(false);
			RevivePurchaseTip.SetActive(true);

			// Runs in the same frame, so the prompt set up above is hidden again right away by the
			// method it calls.
			_Invoke_NoneReviveItemLogic();
			Debug.LogError("Time2 = " + Time.timeSinceLevelLoad);
		}
	}


	/// <summary>
	/// StartCoroutine runs the first step straight away, so ShowReviveItemTip happens within the
	/// StartCoroutine call; the coroutine then waits one frame and ends.
	/// </summary>
	IEnumerator ShowReviveItemTipCoroutine()
	{
		ShowReviveItemTip();
		yield return null;
	}


	/// <summary>
	/// Spends one revive item and revives the hero. The new count is saved at once, Reset clears
	/// any pending billing state, and m_CurrentResurrectTime rises, so a later gold revive through
	/// GetResurrectPrice costs more.
	/// </summary>
	void _Invoke_UseReviveItemLogic()
	{
		ReviveCount--;
		DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);

		Reset();	
		ResurrectHeroTip.SetActive(false);
		
		m_CurrentResurrectTime ++;
		this.Revive();

		// Restores the default Yes target, so the next prompt without items goes to the gold
		// revive or the revive purchase.
		ReviveTipYesBtn.methodToInvoke = "_invoke_Resurrect_Yes";
	}

	/// <summary>
	/// Picks what to show when no revive item is owned. It shares the PLAY_GAME_COUNT counter with
	/// JudgeFinishPanel. The first time that counter reads 0, the run ends on the finish panel with
	/// a free gift; later deaths roll for the revive gift offer and otherwise show the revive-now
	/// tip.
	/// </summary>
	void _Invoke_NoneReviveItemLogic()
	{
		ResurrectHeroTip.SetActive(false);

		int		k_cnt =  DataEncry.PrefsIntGet("PLAY_GAME_COUNT", 0);
		// The counter is raised before the test, so only a stored value of 0 takes the free-gift
		// branch; that branch does not bank the score through RealDeath.
		DataEncry.PrefsIntSet("PLAY_GAME_COUNT", k_cnt + 1);
		Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! " + k_cnt);
		if(k_cnt == 0)
		{
			BringInFinishPanel();
			isGameFinish = true;
			_invoke_PurchaseFreeGift();
			return;
		}

		// Random.Range with int bounds excludes the upper bound, so the roll is 1 to 100. With the
		// threshold of 30, "< 30" succeeds for 29 of those 100 values.
		if(UnityEngine.Random.Range(1, 101) < GiftTipShowProMap[GIFT_TYPE.REVIVE_GIFT])
		{
			// Records that a gift was already offered this run, so JudgeFinishPanel skips its own
			// random offer. RestartGame clears the flag.
			reviveGiftTipShow = true;
			_invoke_PurchaseReviveGift();
		}
		else
		{
			ShowReviveRightNowTip();
		}
	}

    /// <summary>
    /// Owned counts of the three consumable items, encoded like the other counters.
    /// UpdateCanUseItemInfo saves them.
    /// </summary>
    int _DoubleCoins;
    int _DoubleSoul;
    int _BoostAhead;

    public int m_DoubleCoins {
        get { return DataEncry.IntDecry(_DoubleCoins); }
        set { _DoubleCoins = DataEncry.IntEncry(value); }
    }

    public int m_DoubleSoul {
        get { return DataEncry.IntDecry(_DoubleSoul); }
        set { _DoubleSoul = DataEncry.IntEncry(value); }
    }

    public int m_BoostAhead {
        get { return DataEncry.IntDecry(_BoostAhead); }
        set { _BoostAhead = DataEncry.IntEncry(value); }
    }

    public SpriteText m_DoubleCoinsText;
    public SpriteText m_DoubleSoulText;
    public SpriteText m_BoostAheadText;
    public GameObject m_DoubleCoinsObj;
    public GameObject m_DoubleSoulObj;
    public GameObject m_BoostAheadObj;

    public GameObject m_RewardCoinTip;
    public UISlider m_SensitivityBar;
    public UIRadioBtn m_MusicOn;
    public UIRadioBtn m_MusicOff;
    public UIRadioBtn m_SoundOn;
    public UIRadioBtn m_SoundOff;
    public UIRadioBtn m_TutorialOn;
    public UIRadioBtn m_TutorialOff;
    /// <summary>
    /// _invoke_Sensitivity updates this live from the slider, but SaveSensitivity saves it only
    /// when the gear button leaves the option panel.
    /// </summary>
    public float m_SensitivityRate;

    //Finish Page
    public GameObject m_DeathPicBurn;
    /// <summary>
    /// Death picture and description pairs. UpdateDeathPic shows exactly the pair for the given
    /// death type and hides the other two.
    /// </summary>
    public GameObject m_DeathPicMonster;
    public GameObject m_DeathPicBlock;
    public GameObject m_DeathPicBurnDes;
    public GameObject m_DeathPicMonsterDes;
    public GameObject m_DeathPicBlockDes;
    /// <summary>
    /// m_FinishNewRecord marks a new record on the finish panel after banking. m_GameNewRecord
    /// plays in the run when the highscore is passed.
    /// </summary>
    public GameObject m_FinishNewRecord;
    public GameObject m_GameNewRecord;
    /// <summary>
    /// HP icons. UpdateHPDisplay shows as many of them, from the start of the array, as the hero
    /// has health.
    /// </summary>
    public GameObject[] m_Bloods;
    public GameObject m_SoulFullTip;
    public GameObject m_SoulFullTipCircle;
    public Transform DoorEffectRoot;

    /// <summary>
    /// This badge counts the purchases the current balances can cover, and the finish panel has a
    /// copy. ShowItemCanBuy hides both when the count is zero.
    /// </summary>
    public SpriteText m_ItemCanBuyText;
    public GameObject m_ItemCanBuyCircle;

    public SpriteText m_FinishItemCanBuyText;
    public GameObject m_FinishItemCanBuyCircle;

    public SpriteText m_BoostDistanceText;

    /// <summary>
    /// True during a run while the consumable prompt is pending. ProcCanUseItemTimer clears it once
    /// the prompt hides.
    /// </summary>
    bool m_NeedProcUseItem;
    float m_UseItemShowTimer;
    float m_UseItemHideTimer;

    /// <summary>
    /// The prompt appears USE_ITEM_BEFORE_APPEAR_TIME seconds into a run and disappears
    /// USE_ITEM_WAIT_INPUT_TIME seconds after that, which is about 3 s and 7 s into the run.
    /// </summary>
    float USE_ITEM_WAIT_INPUT_TIME = 4.0f;
    float USE_ITEM_BEFORE_APPEAR_TIME = 3.0f;

	public Transform	m_PlayBtnTransform;

    public void SetPointOneGiftBtnShow(bool flag) {
        m_PointOneGiftBtn.gameObject.SetActive(flag);
    }

    public void SetBigGiftBtnShow(bool flag) {
        // Only this setter checks for a missing button; SetPointOneGiftBtnShow assumes its button
        // is assigned.
        if (m_BigGiftBtn != null) {
            m_BigGiftBtn.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// A count of zero hides both badge circles and clears both texts. Any other value shows the
    /// number on both the shop and finish copies.
    /// </summary>
    void ShowItemCanBuy(int num) {
        if (num == 0) {
            m_ItemCanBuyCircle.renderer.enabled = false;
            m_ItemCanBuyText.Text = string.Empty;

            m_FinishItemCanBuyCircle.renderer.enabled = false;
            m_FinishItemCanBuyText.Text = string.Empty;
        } else {
            m_ItemCanBuyCircle.renderer.enabled = true;
            m_ItemCanBuyText.Text = "" + num;

            m_FinishItemCanBuyCircle.renderer.enabled = true;
            m_FinishItemCanBuyText.Text = "" + num;
        }
    }

    /// <summary>
    /// Counts every purchase the current balances cover: each shop item below its level cap, each
    /// of the three consumables, each locked hero whose jewel price is met, and each skill of an
    /// unlocked hero below SKILL_MAX. Gold pays for items and consumables, and jewels pay for
    /// heroes and skills. For example, 3 affordable items plus 2 affordable skills show 5 on the
    /// badge.
    /// </summary>
    public void UpdateItemCanBuyNum() {
        int canBuyNum = 0;
        for (int a = Common.ITEM_START; a <= Common.ITEM_END; ++a) {
            // Item levels default to ProfileZero here, the same default DisplayShopItem uses.
            int level = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[a], Common.ProfileZero);
            // The spin item has its own cap, ITEM_SPIN_MAX_LEVEL; every other item is compared
            // with ITEM_MAX_LEVEL.
            if (a == (int)Item_Type.Item_Spin) {
                if (level == Common.ITEM_SPIN_MAX_LEVEL) {
                    continue;
                }
            } else if (level == Common.ITEM_MAX_LEVEL) {
                continue;
            }
            int price = Common.GetItemPrice((Item_Type)a, level);
            if (TotalMoney >= price) {
                canBuyNum++;
            }
        }

        if (TotalMoney >= Common.PriceDoubleCoins) {
            canBuyNum++;
        }

        if (TotalMoney >= Common.PriceDoubleSoul) {
            canBuyNum++;
        }

        if (TotalMoney >= Common.PriceBoostAhead) {
            canBuyNum++;
        }

        // Heroes are walked one-based here to build the ROLE prefs keys, and a-1 is used as the
        // flag and price index.
        for (int a = 1; a <= Common.HERO_UNLOCK_PRICE.Length; ++a) {
            bool bUnlock = false;
            if (UnlockRoleFlag[a - 1]) {
                bUnlock = true;
            }

            if (!bUnlock) {
                if (TotalJewel >= Common.HERO_UNLOCK_PRICE[a - 1]) {
                    canBuyNum++;
                }
            } else {
                for (int b = 0; b < Common.SKILL_MAX; ++b) {
                    // The key format matches UpgradeSkill: hero 2 with skill index 0 gives "ROLE2"
                    // followed by SkillName[0].
                    string Role_Level_Name = "ROLE" + a + Common.SkillName[b];
                    int level = DataEncry.PrefsIntGet(Role_Level_Name, Common.ProfileZero);
                    // A missing skill key reads as ProfileZero and is skipped with a warning.
                    // UpgradeSkill and DisplaySkillItem read the same key with ProfileOne as the
                    // default.
                    if (level == Common.ProfileZero) {
                        Debug.LogWarning("level == Common.ProfileZero");
                        continue;
                    }

                    if (level >= Common.SKILL_MAX) {
                        continue;
                    }

                    // The row is the hero and the column is the current level minus one, so a
                    // skill at level 1 costs SKILL_PRICE[a-1, 0].
                    int price = Common.SKILL_PRICE[a - 1, level - 1];
                    if (TotalJewel >= price) {
                        canBuyNum++;
                    }
                }
            }
        }
        ShowItemCanBuy(canBuyNum);
    }

    /// <summary>
    /// Awake runs before any Start in the scene, so m_pIns is set before other scripts' Start
    /// methods use it. It also zeroes the run counters through their encoding setters, initializes
    /// the profile singleton, and unlocks the default hero before InitRecordData reloads the flags
    /// from prefs.
    /// </summary>
    void Awake() {
        m_pIns = this;

        m_CoinNum = 0;
        m_JewelNum = 0;
        m_GhostKill = 0;
        m_DoubleCoins = 0;
        m_DoubleSoul = 0;
        m_BoostAhead = 0;

        // A sleepTimeout of 0 equals SleepTimeout.NeverSleep in Unity, so the screen stays on
        // while the game runs.
        Screen.sleepTimeout = 0;
        // With multitouch off, touch input delivers a single touch at a time.
        Input.multiTouchEnabled = false;

        ProfileManager.GetSingleton().Init();

        CurrentActiveRole = DefaultUseHero;

        UnlockHeroMoney();
        InitUnlock();

        Init01GiftBtn();
    }

    /// <summary>
    /// Writes each hero's jewel unlock price into its price label. m_BtnHeroMoney needs at least as
    /// many entries as HERO_UNLOCK_PRICE.
    /// </summary>
    void UnlockHeroMoney()
    {
        for (int index = 0; index < Common.HERO_UNLOCK_PRICE.Length; index++)
        {
            m_BtnHeroMoney[index].GetComponent<SpriteText>().Text = Common.HERO_UNLOCK_PRICE[index].ToString();
        }
    }

    void InitUnlock() {
        UnlockRoleFlag[DefaultUseHero] = true;
    }

    /// <summary>
    /// Hides the point-one gift button once its purchase is recorded. InitBigGiftBtn then hides the
    /// big gift button while the point-one button is still visible, so at most one of the two
    /// buttons is offered at start.
    /// </summary>
    void Init01GiftBtn() {
        if (DataEncry.PrefsIntGet("PointOneGiftPurchase", Common.NOT_PURCHASE_01_GIFT) == Common.HAVE_PURCHASE_01_GIFT) {
            SetPointOneGiftBtnShow(false);
        }

        InitBigGiftBtn();
    }

    void InitBigGiftBtn() {
        //大礼包需要出现的条件
        if (m_PointOneGiftBtn.activeSelf) {
            SetBigGiftBtnShow(false);
        }
    }

    /// <summary>
    /// Three gold packs. Key is the price shown through SetMoneyAndItemNum and Value is the gold
    /// that GoldPurchaseSuccess credits. Level n reads entry n-1, so level 2 credits 18500.
    /// </summary>
    List<KeyValuePair<int, int>> goldMoneyNumPair = new List<KeyValuePair<int, int>>(){
        new KeyValuePair<int, int>(4, 12000),
        new KeyValuePair<int, int>(6, 18500),
        new KeyValuePair<int, int>(10, 32000)
    };

    /// <summary>
    /// Three jewel packs laid out the same way. Level 3 reads entry 2 and credits 15000 jewels.
    /// </summary>
    List<KeyValuePair<int, int>> gemMoneyNumPair = new List<KeyValuePair<int, int>>() {
        new KeyValuePair<int, int>(4, 4500),
        new KeyValuePair<int, int>(6, 8000),
        new KeyValuePair<int, int>(10, 15000)
    };

    /// <summary>
    /// The order here matters. Billing flags choose which tips are used before anything can show
    /// them, a debug profile wipe happens before records are read, and InitRecordData fills
    /// UnlockRoleFlag and CurrentActiveRole before InitRoleInfo lays out the hero buttons.
    /// </summary>
    void Start() {
        Debug.LogError("GUID = " + Guid.NewGuid().ToString("D"));

        // Starts the TalkingDataGA session, tagged with SMSIAPManager's channel name, then
        // registers an anonymous account keyed by the device id.
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", SMSIAPManager.m_pIns.GetChannelName());
        TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);

        // On the TELECOM channel, the billing SDK's music setting drives both music and sound, and
        // those calls also save the choice to prefs.
        if (SMSIAPManager.m_pIns.payChannel == PAY_CHANNEL.TELECOM) {
            if (CmBillingAndroid.Instance.IsMusicEnabled()) {
                _invoke_EnableMusic();
                _invoke_EnableSound();
            } else {
                _invoke_DisableMusic();
                _invoke_DisableSound();
            }
        }

        CreditButton.SetActive(!m_DisableCreditButton);
        m_GetMoreCoinButton.SetActiveRecursively(m_ActiveBilling);
        if (!m_ActiveBilling) {
            // Without billing, the not-enough tips switch to their variants without a buy option,
            // and revives always cost gold.
            NotEnoughCoinsTip = NotEnoughCoinsTipWithoutBuy;
            NotEnoughJewelsTip = NotEnoughJewelsTipWithoutBuy;

            m_ReliveWithGold = true;
        }

        if (m_ReliveWithGold) {
            ResurrectHeroTip = ResurrectHeroTipWithGold;
        }

        // The debug wipe runs before InitRecordData, so every value read below falls back to its
        // default.
        if (m_IsDebug) {
            _invoke_DeleteProfile();
        }

        // Lays out each shop row from its saved level.
        for (int a = Common.ITEM_START; a <= Common.ITEM_END; ++a) {
            Item_Type itype = (Item_Type)a;
            DisplayShopItem(itype);
        }

        for (int a = 0; a < m_Bloods.Length; ++a) {
            m_Bloods[a].renderer.enabled = false;
        }

        InitRecordData();
        InitCanUseItem();

        // Heroes and skills are passed one-based. DisplaySkillItem subtracts one from the skill to
        // index SkillName.
        for (int a = 1; a <= m_BtnHeroUnlock.Length; ++a) {
            for (int b = 1; b <= Common.SKILL_MAX; ++b) {
                DisplaySkillItem((RoleType)a, (RoleSkill)b);
            }
        }
        UpdateGameNumberDisplay();
        InitRoleInfo();
        m_DeathHurtingBar.Value = 100f;

        m_CountDown.gameObject.active = false;

        // InitSettingData runs 0.5 s later and, when the tutorial setting is on, starts a tutorial
        // run.
        Invoke("InitSettingData", 0.5f);

        UpdateItemCanBuyNum();
    }

    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    /// <summary>
    /// Forwards a billing charge request to TDGAVirtualCurrency. result is a ';'-separated record
    /// with at least five parts: parts 0 and 1 pass through as strings, and parts 2 and 3 are
    /// parsed as floats. For example, "a;b;6;8000;x" reports the amounts 6 and 8000 with currency
    /// CNY and payment type SMS_Pay.
    /// </summary>
    public void BuyItemRequestEvent(string result)
    {
        Debug.Log("BuyItemRequestEvent:" + result);
        if (result == null)
        {
            return;
        }
        
        //string accountID, string currencyType, float currencyAmount, string currencyUnit, float virtualCurrencyAmount,string paymentType
        string[] datas = result.Split(';');
        if (datas.Length > 4)
        {
            TDGAVirtualCurrency.OnChargeRequest(datas[0], datas[1], float.Parse(datas[2]), "CNY", float.Parse(datas[3]), "SMS_Pay");
        }
    }

    public void BuyItemSuccessEvent(string result)
    {
        Debug.Log("BuyItemSuccessEvent:" + result);
        if (result == null)//购买订单ID
        {
            return;
        }
        // The string passed in is forwarded as-is to OnChargeSuccess.
        TDGAVirtualCurrency.OnChargeSuccess(result);
    }


    void Update() {
        // The countdown after a pause starts at 3, so the label shows 3 until 2 s remain, then 2,
        // then 1; once the timer goes below 0, CountDownEnd unpauses. For example, 2.4 s after
        // CountDownStart the timer is 0.6 and the label reads 1.
        if (m_PauseGame && m_NeedCountDown) {
            m_CountDownTimer -= Time.deltaTime;
            if (m_CountDownTimer < 3f && m_CountDownTimer >= 2f) {
                m_CountDown.Text = "3";
            } else if (m_CountDownTimer < 2f && m_CountDownTimer >= 1f) {
                m_CountDown.Text = "2";
            } else if (m_CountDownTimer < 1f && m_CountDownTimer >= 0f) {
                m_CountDown.Text = "1";
            } else if (m_CountDownTimer < 0f) {
                CountDownEnd();
            }

        }

        // While the game runs: fire a pending delayed boost, advance the consumable prompt, and
        // recompute the score without banking it.
        if (!m_PauseGame) {
            ProcDashTimer();

            if (m_NeedProcUseItem) {
                ProcCanUseItemTimer();
            }

            ComputeScore(false);
        }

        // In Unity the Android back key arrives as Escape, so back presses go through the gear
        // handler too.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            _invoke_Gear();
        }
    }

    /// <summary>
    /// When focus is lost mid-run on the main panel, pauses the same way the gear button does and
    /// leaves the countdown off. Resuming therefore needs CountDownStart, as _invoke_Resume does.
    /// Unlike _invoke_Gear, it does not check for a pending billing tip.
    /// </summary>
    void OnApplicationFocus(bool focus) {
        if (!focus) {
            if (m_PanelManager.CurrentPanel == null) {
                return;
            }

            if ("MainPanel" == m_PanelManager.CurrentPanel.name)
            {
                // Gear touches are blocked from death until the countdown ends, so losing focus
                // then does not open the pause panel.
                if (!m_CanTouchGearInGame) {
                    return;
                }

                BackPanel = "MainPanel";
                BringInPanel("PausePanel");
                RoleControl.m_pIns.PauseAnim();
                PauseGame(true);
                m_NeedCountDown = false;
                ChangeGearIcon("Menu");
            }

        }
    }

    /// <summary>
    /// A two-stage timer for the consumable prompt. Comparing the show timer with its previous
    /// value catches the frame it passes USE_ITEM_BEFORE_APPEAR_TIME, so the appear animations
    /// start once. After that the hide timer runs; past USE_ITEM_WAIT_INPUT_TIME the disappear
    /// animations play and processing stops. Items already active as buffs, or with a count of
    /// zero, are left alone.
    /// </summary>
    void ProcCanUseItemTimer() {
        float prev = m_UseItemShowTimer;
        m_UseItemShowTimer += Time.deltaTime;
        if (m_UseItemShowTimer > USE_ITEM_BEFORE_APPEAR_TIME) {
            if (prev <= USE_ITEM_BEFORE_APPEAR_TIME) {
                if (!m_BuffDash && m_BoostAhead > 0) {
                    m_BoostAheadObj.animation.Play("ItemAppear");
                }

                if (!m_BuffDoubleCoins && m_DoubleCoins > 0) {
                    m_DoubleCoinsObj.animation.Play("ItemAppear");
                }

                if (!m_BuffDoubleSoul && m_DoubleSoul> 0) {
                    m_DoubleSoulObj.animation.Play("ItemAppear");
                }
            }

            // At 60 fps, for example, the items appear on the frame the show timer passes 3.0 s
            // and disappear about 4 s later, near 7 s into the run.
            m_UseItemHideTimer += Time.deltaTime;
            if (m_UseItemHideTimer > USE_ITEM_WAIT_INPUT_TIME) {
                m_NeedProcUseItem = false;

                if (!m_BuffDoubleCoins && m_DoubleCoins > 0) {
                    m_DoubleCoinsObj.animation.Play("ItemDisappear");
                }

                if (!m_BuffDoubleSoul&& m_DoubleSoul > 0) {
                    m_DoubleSoulObj.animation.Play("ItemDisappear");
                }

                if (!m_BuffDash && m_BoostAhead > 0) {
                    m_BoostAheadObj.animation.Play("ItemDisappear");
                }

            }
        }
    }

    /// <summary>
    /// Loads the consumable counts and resets the three prompt objects to hidden: renderer and
    /// collider off, animations stopped. InitBuff calls it at the start of each non-tutorial run.
    /// </summary>
    public void InitCanUseItem() {
        m_DoubleCoins = DataEncry.PrefsIntGet("ITEM_USE_DOUBLE_COINS", Common.ProfileZero);
        m_DoubleSoul = DataEncry.PrefsIntGet("ITEM_USE_DOUBLE_SOUL", Common.ProfileZero);
        m_BoostAhead = DataEncry.PrefsIntGet("ITEM_USE_BOOST_AHEAD", Common.ProfileZero);

        m_DoubleCoinsText.Text = "" + m_DoubleCoins;
        m_DoubleSoulText.Text = "" + m_DoubleSoul;
        m_BoostAheadText.Text = "" + m_BoostAhead;

        m_DoubleCoinsObj.renderer.enabled = false;
        m_DoubleCoinsObj.collider.enabled = false;

        m_DoubleSoulObj.renderer.enabled = false;
        m_DoubleSoulObj.collider.enabled = false;

        m_BoostAheadObj.renderer.enabled = false;
        m_BoostAheadObj.collider.enabled = false;

        m_DoubleCoinsObj.animation.Stop();
        m_DoubleSoulObj.animation.Stop();
        m_BoostAheadObj.animation.Stop();
    }

    /// <summary>
    /// Refreshes the count labels and saves the counts to prefs. Call it after changing any of the
    /// three counts so the change survives a restart.
    /// </summary>
    public void UpdateCanUseItemInfo() {
        m_DoubleCoinsText.Text = "" + m_DoubleCoins;
        m_DoubleSoulText.Text = "" + m_DoubleSoul;
        m_BoostAheadText.Text = "" + m_BoostAhead;

        DataEncry.PrefsIntSet("ITEM_USE_DOUBLE_COINS", m_DoubleCoins);
        DataEncry.PrefsIntSet("ITEM_USE_DOUBLE_SOUL", m_DoubleSoul);
        DataEncry.PrefsIntSet("ITEM_USE_BOOST_AHEAD", m_BoostAhead);
    }

    /// <summary>
    /// Loads balances, records, unlocked heroes and the equipped hero from prefs into fields and
    /// labels, then recounts affordable purchases. Missing keys default to ProfileZero, or to
    /// ProfileFalse for ROLE keys. The default hero's key is rewritten as true on each load, so
    /// that hero always reads as unlocked.
    /// </summary>
    public void InitRecordData() {
        TotalMoney = DataEncry.PrefsIntGet("TOTAL_MONEY", Common.ProfileZero);
        TotalJewel = DataEncry.PrefsIntGet("TOTAL_JEWEL", Common.ProfileZero);
        ReviveCount = DataEncry.PrefsIntGet("REVIVE_COUNT", Common.ProfileZero);

        // This test override goes to prefs as well, because UpdateMoneyDisplay saves both
        // balances.
        if (m_GemCoinEnough) {
            TotalMoney = 1000000;
            TotalJewel = 1000000;
        }
        UpdateMoneyDisplay();

        m_SingleHighscore = DataEncry.PrefsIntGet("SINGLE_HIGHSCORE", Common.ProfileZero);
        m_SingleLongestRun = DataEncry.PrefsIntGet("SINGLE_LONGEST_RUN", Common.ProfileZero);
        m_SingleMostCoins = DataEncry.PrefsIntGet("SINGLE_MOST_COINS", Common.ProfileZero);
        m_SingleGhostKill = DataEncry.PrefsIntGet("SINGLE_GHOST_KILL", Common.ProfileZero);
        m_SingleMostJewels = DataEncry.PrefsIntGet("SINGLE_MOST_JEWELS", Common.ProfileZero);

        m_TotalGames = DataEncry.PrefsIntGet("TOTAL_GAMES", Common.ProfileZero);
        m_TotalDistance = DataEncry.PrefsIntGet("TOTAL_DISTANCE", Common.ProfileZero);
        m_TotalCoins = DataEncry.PrefsIntGet("TOTAL_COINS", Common.ProfileZero);
        m_TotalGhostKill = DataEncry.PrefsIntGet("TOTAL_GHOST_KILL", Common.ProfileZero);
        m_TotalJewels = DataEncry.PrefsIntGet("TOTAL_JEWELS", Common.ProfileZero);

        // ACTIVE_ROLE defaults to DefaultUseHero, the same zero-based index that ActiveRole takes.
        CurrentActiveRole = DataEncry.PrefsIntGet("ACTIVE_ROLE", DefaultUseHero);
        DataEncry.PrefsIntSet("ROLE" + (DefaultUseHero + 1).ToString(), Common.ProfileTrue);
        // Keys are one-based, so ROLE1 fills UnlockRoleFlag[0]. Each flag is cleared first, which
        // means an unset key reads as locked.
        for (int a = 1; a <= Common.HERO_UNLOCK_PRICE.Length; ++a) {
            UnlockRoleFlag[a - 1] = false;
            if (DataEncry.PrefsIntGet("ROLE" + a.ToString(), Common.ProfileFalse) == Common.ProfileTrue) {
                UnlockRoleFlag[a - 1] = true;
            }
        }

        m_SingleHighscoreText.Text = "" + m_SingleHighscore;
        m_SingleMostCoinsText.Text = "" + m_SingleMostCoins;
        m_SingleLongestRunText.Text = "" + m_SingleLongestRun;
        m_SingleGhostKillText.Text = "" + m_SingleGhostKill;
        m_SingleMostJewelsText.Text = "" + m_SingleMostJewels;

        m_TotalGamesText.Text = "" + m_TotalGames;
        m_TotalDistanceText.Text = "" + m_TotalDistance;
        m_TotalCoinsText.Text = "" + m_TotalCoins;
        m_TotalGhostKillText.Text = "" + m_TotalGhostKill;
        m_TotalJewelsText.Text = "" + m_TotalJewels;

        UpdateItemCanBuyNum();
    }

    /// <summary>
    /// Writes every record field, both balances, the revive count, the unlock flags and the
    /// equipped hero back to prefs. ComputeScore(true), UnlockRole and RefreshView call it.
    /// </summary>
    public void SubmitRecordData() {
        DataEncry.PrefsIntSet("TOTAL_MONEY", TotalMoney);
        DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
        DataEncry.PrefsIntSet("TOTAL_JEWEL", TotalJewel);

        DataEncry.PrefsIntSet("SINGLE_HIGHSCORE", m_SingleHighscore);
        DataEncry.PrefsIntSet("SINGLE_LONGEST_RUN", m_SingleLongestRun);
        DataEncry.PrefsIntSet("SINGLE_MOST_COINS", m_SingleMostCoins);
        DataEncry.PrefsIntSet("SINGLE_GHOST_KILL", m_SingleGhostKill);
        DataEncry.PrefsIntSet("SINGLE_MOST_JEWELS", m_SingleMostJewels);

        DataEncry.PrefsIntSet("TOTAL_GAMES", m_TotalGames);
        DataEncry.PrefsIntSet("TOTAL_DISTANCE", m_TotalDistance);
        DataEncry.PrefsIntSet("TOTAL_COINS", m_TotalCoins);
        DataEncry.PrefsIntSet("TOTAL_GHOST_KILL", m_TotalGhostKill);
        DataEncry.PrefsIntSet("TOTAL_JEWELS", m_TotalJewels);

        for (int a = 0; a < Common.HERO_UNLOCK_PRICE.Length; ++a) {
            // Each key is first written false and then true when the hero is unlocked, so the
            // saved value ends up equal to the flag.
            DataEncry.PrefsIntSet("ROLE" + (a + 1).ToString(), Common.ProfileFalse);
            if (UnlockRoleFlag[a]) {
                DataEncry.PrefsIntSet("ROLE" + (a + 1).ToString(), Common.ProfileTrue);
            }
        }

        DataEncry.PrefsIntSet("ACTIVE_ROLE", CurrentActiveRole);
    }

    /// <summary>
    /// The only place m_PauseGame changes. It also pauses or resumes SpeedManager, keeping movement
    /// in step with the UI pause state.
    /// </summary>
    public void PauseGame(bool bPause) {
        m_PauseGame = bPause;

        if (m_PauseGame) {
            SpeedManager.m_pIns.Pause(true);
        } else {
            SpeedManager.m_pIns.Pause(false);
        }
    }

    public void SetHurtingProgress(float inProgress) {
        m_DeathHurtingBar.Value = inProgress;
    }

    public UIListItem m_UIListItem;
    public UIScrollList m_UIScrollList;
    /// <summary>
    /// The scroll position _invoke_MainToShop_Role uses to open the shop at the hero section;
    /// _invoke_MainToShop scrolls to 0 instead.
    /// </summary>
    public float m_FloatPos = 0.593f;

    /// <summary>
    /// Every panel change goes through here, so the gear rotates each time. Going to InitPanel also
    /// resets the whole run and shows the Back gear icon before m_PanelManager switches panels.
    /// </summary>
    public void BringInPanel(string name) {
        UI_RotateGear.m_pIns.StartRotate();

        if (name.Equals("InitPanel")) {
            RestartGame();
            ChangeGearIcon("Back");
        }

        m_PanelManager.BringIn(name);
    }

    /// <summary>
    /// Shows the first num blood icons and hides the rest. With 5 icons and num 2, icons 0 and 1
    /// stay visible; num 0 or below hides them all.
    /// </summary>
    public void UpdateHPDisplay(int num) {
        for (int a = 0; a < m_Bloods.Length; ++a) {
            if (a < num) {
                m_Bloods[a].renderer.enabled = true;
            } else {
                m_Bloods[a].renderer.enabled = false;
            }
        }
    }

    public void UpdateHPShopDisplay(int num) {
    }

    public void UpdateAttackDisplay(int num) {
    }

    public void UpdateSoulDisplay(int num) {
    }

    /// <summary>
    /// Names the panel the gear button returns to. _invoke_Gear's ShopPanel and IAPPanel branches
    /// read it, and while it is null the ShopPanel branch does nothing.
    /// </summary>
    string BackPanel;

    /// <summary>
    /// Hero names for analytics, indexed by the zero-based hero index, which is the RoleType value
    /// minus one.
    /// </summary>
    string[] HeroValueArr = { "Man", "Girl", "Dancer", "Magician", "DemonGirl", "Robot" };

    /// <summary>
    /// At a ratio of 1 or more, the soul-full tip plays and shows and m_BtnDisable is deactivated.
    /// Below 1, the tip stops and hides and m_BtnDisable is active again.
    /// </summary>
    public void UpdateFeverRatio(float ratio) {
        m_ProgressBar.Value = ratio;

        if (ratio >= 1.0f)
        {
            m_SoulFullTip.animation.Play();
            m_SoulFullTipCircle.renderer.enabled = true;
            m_SoulFullTip.renderer.enabled = true;

            m_BtnDisable.active = false;
        }
        else
        {
            m_SoulFullTip.animation.Stop();
            m_SoulFullTipCircle.renderer.enabled = false;
            m_SoulFullTip.renderer.enabled = false;

            m_BtnDisable.active = true;
        }
    }


	/// <summary>
	/// Press feedback for the play button. It shrinks the button, restores the scale at 0.15 s and
	/// starts the game at 0.2 s, so the button is back to full size before the run begins.
	/// </summary>
	void _Invoke_BeforeStartGame()
	{
		m_PlayBtnTransform.localScale = new Vector3(0.9f, 0.9f, 0);
		Invoke( "RestorePlayBtnScale" , 0.15f );
		Invoke( "_invoke_StartGame" , 0.2f );
	}

	void RestorePlayBtnScale()
	{
		m_PlayBtnTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

    /// <summary>
    /// Starts a run. A purchase gate runs first, then a one-time analytics event. RestartGame then
    /// resets everything, input and camera start, the main panel opens, speed resets, the
    /// door-break effect and music play, InitBuff applies slot buffs, and the tutorial starts.
    /// </summary>
    public void _invoke_StartGame() {
        // The gate applies only outside the tutorial, with billing on and m_GameNeedPurchase set.
        // PlayCount counts starts that pass the gate: the first start saves 1, and the second
        // finds 1 with BoughtGame at 0 and shows the purchase tip instead of starting. Once
        // bought, the count keeps rising.
        if (!TutorialManager.m_pIns.m_Enable &&
            m_ActiveBilling && m_GameNeedPurchase)
        {
            int playCount = DataEncry.PrefsIntGet("PlayCount", 0);
            int boughtGame = DataEncry.PrefsIntGet("BoughtGame", 0);
            if (playCount >= 1 &&
                boughtGame == 0) {//第2次开始游戏
                ShowPurchaseGameTip();
                return;
            } else {
                DataEncry.PrefsIntSet("PlayCount", ++playCount);
            }

        }

        #region FlurryAnalytic UniquePlayUser
        Debug.LogError("_invoke_StartGame");
        // A missing key reads -1 and logs nothing. The event is logged when the stored value is 0,
        // and the value then becomes ProfileOne, so it is logged once.
        int hadPlay = DataEncry.PrefsIntGet("UniquePlayUser", -1);
        if (hadPlay == 0) {
            FlurryManager.m_pIns.LogEvent("UniquePlayUser");
            CallGAEvent("UniquePlayUser");
            DataEncry.PrefsIntSet("UniquePlayUser", Common.ProfileOne);
        }
        #endregion

        // Must run before InitBuff, because RestartGame calls ClearAllBuff, which would drop the
        // buffs InitBuff sets.
        RestartGame();
        TouchScreenInput.m_pIns.m_bStart = true;
        SceneStartObj.m_pIns.SetFirstRoadActive(true);
        CameraFocus.m_pIns.StartAnim_Begin();
        BringInPanel("MainPanel");
        SpeedManager.m_pIns.Reset(true);
        SceneStartObj.m_pIns.PlayAnimDoorBreak();
        EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_DOOR_BROKEN, DoorEffectRoot.position, DoorEffectRoot.rotation);
        MusicController.m_pIns.PlayMusicByIndex(2);
        SoundController.m_pIns.PlaySoundByName("Door_Broken");

        InitBuff();

        TutorialManager.m_pIns.StartTutorial();
    }

    /// <summary>
    /// Replays through the same entry point, so the purchase gate and PlayCount apply to replays
    /// too.
    /// </summary>
    public void _invoke_ReplayGame() {
        _invoke_StartGame();
    }

    /// <summary>
    /// Turns the m_SlotNeed requests into this run's buffs and clears the requests. In the tutorial
    /// it returns early, so the requests wait for the next normal run. A dash request arms the
    /// delayed boost at 4 s, and the consumable prompt is armed only when at least one item count
    /// is above zero.
    /// </summary>
    public void InitBuff() {
        if (TutorialManager.m_pIns.m_Enable) {
            return;
        }

        m_BuffDoubleCoins = m_SlotNeedDoubleCoins;
        m_BuffDoubleSoul = m_SlotNeedDoubleSoul;
        m_BuffDash = m_SlotNeedDash;

        m_SlotNeedDoubleCoins = false;
        m_SlotNeedDoubleSoul = false;
        m_SlotNeedDash = false;

        if (m_BuffDoubleCoins) {
            m_BuffDoubleCoinsObj.animation.Play("BuffStart");
        }
        if (m_BuffDoubleSoul) {
            m_BuffDoubleSoulObj.animation.Play("BuffStart");
        }
        if (m_BuffDash) {
            m_bNeedDashTimer = true;
            m_DashTriggerTimer = 4f;
        }

        if (m_DoubleCoins == 0 && m_DoubleSoul == 0 && m_BoostAhead == 0) {
            m_NeedProcUseItem = false;
        } else {
            m_NeedProcUseItem = true;
        }
        // Both prompt timers restart at zero for every run, so the 3 s appear delay counts from
        // this call.
        m_UseItemShowTimer = 0f;
        m_UseItemHideTimer = 0f;
        InitCanUseItem();
    }

    public void ClearAllBuff() {
        m_BuffDoubleCoins = false;
        m_BuffDoubleSoul = false;
        m_BuffDash = false;

        m_BuffDoubleCoinsObj.animation.Stop();
        m_BuffDoubleSoulObj.animation.Stop();
        m_BuffDashObj.animation.Stop();

        m_BuffDoubleCoinsObj.renderer.enabled = false;
        m_BuffDoubleSoulObj.renderer.enabled = false;
        m_BuffDashObj.renderer.enabled = false;
    }

    /// <summary>
    /// The delayed boost: m_DashTriggerTimer counts down while m_bNeedDashTimer is set. InitBuff
    /// sets 4 s for a slot dash, and _invoke_UseBoostAhead sets 0.5 s.
    /// </summary>
    bool m_bNeedDashTimer;
    float m_DashTriggerTimer;
    /// <summary>
    /// Fires InvokeHeadBoost once when the timer drops below zero, then disarms. It advances only
    /// while the game is unpaused, because Update calls it only then.
    /// </summary>
    void ProcDashTimer() {
        if (m_bNeedDashTimer) {
            m_DashTriggerTimer -= Time.deltaTime;
            if (m_DashTriggerTimer < 0.0f) {
                InvokeHeadBoost();
                m_bNeedDashTimer = false;
                m_DashTriggerTimer = 0f;
            }
        }
    }

    /// <summary>
    /// The boost strength comes from the slot machine item level. The ITEM_SlotMachine pref
    /// defaults to ProfileOne, and level n reads SLOTMACHINE[0, n-1], so level 3 reads column 2.
    /// </summary>
    public void InvokeHeadBoost() {
        m_BuffDashObj.animation.Play("BuffStart");

        int nMachineLv = DataEncry.PrefsIntGet("ITEM_SlotMachine", Common.ProfileOne);
        int nIndex = nMachineLv - 1;
        float dynamicHeadBoostSpeed = Common.SLOTMACHINE[0, nIndex];

        SpeedManager.m_pIns.HeadBoost(dynamicHeadBoostSpeed);
    }

    /// <summary>
    /// Plays the dash icon's end animation; HeadBoostEnd below then stops and hides the icon.
    /// </summary>
    public void HeadBoostNearEnd() {
        m_BuffDashObj.animation.Play("BuffEnd");
    }

    public void HeadBoostEnd() {
        m_BuffDashObj.animation.Stop();
        m_BuffDashObj.renderer.enabled = false;
    }

    /// <summary>
    /// Role logic is reinitialized after the wipe so hero stats read the default levels.
    /// </summary>
    public void _invoke_DeleteProfile() {
        ProfileManager.GetSingleton().DeleteProfile();
        RoleLogic.m_pIns.LogicInfoInit();

        Debug.Log("_invoke_DeleteProfile");
    }

    public void _invoke_Revive() {
        BringInPanel("MainPanel");
		
        this.Revive();
    }

    /// <summary>
    /// Spends the fever bar on a dash: the fever value goes to 0, and the dash length comes from
    /// Common.ItemDashTime for the saved ITEM_Dash level, which defaults to ProfileOne.
    /// </summary>
    public void _invoke_Invincible() {
        RoleLogic.m_pIns.SetFeverValue(0);

        int nDashLv = DataEncry.PrefsIntGet("ITEM_Dash", Common.ProfileOne);
        float dashTime = Common.ItemDashTime(nDashLv);
        SpeedManager.m_pIns.StartDash(dashTime);
    }

    /// <summary>
    /// Holds the score from the previous ComputeScore call, used to find the frame on which the
    /// highscore is first passed.
    /// </summary>
    int m_lastScore;

    /// <summary>
    /// Recomputes the run's displayed values and score. Update calls it every unpaused frame with
    /// false, and RealDeath calls it once with true to bank the run. Score = distance*3 + coins*10
    /// + ghost kills*50, and coins count double under the double-coin buff. Example: distance 120.7
    /// truncates to 120, 15 coins double to 30, and 2 kills give 360 + 300 + 100 = 760.
    /// </summary>
    public void ComputeScore(bool SubmitToRecord) {
        int itemCoins = m_CoinNum;
        int distance = (int)m_Distance;
        m_StatsDistanceText.Text = "" + distance;
        m_FinishDistanceText.Text = "" + distance;

        m_StatsGhostKill.Text = "" + m_GhostKill;
        m_FinishGhostKill.Text = "" + m_GhostKill;

        int totalScore = 0;
        int jewels = m_JewelNum;
        if (m_BuffDoubleCoins) {
            itemCoins = m_CoinNum * 2;
        }
        m_StatsJewelNumText.Text = "" + jewels;
        m_FinishJewelNumText.Text = "" + jewels;

        m_StatsCoinNumText.Text = "" + itemCoins;
        m_FinishCoinNumText.Text = "" + itemCoins;

        totalScore = (int)(distance * SCORE_AFFECT_DIS + itemCoins * SCORE_AFFECT_COINS + m_GhostKill * SCORE_AFFECT_GHOST);

        m_StatsTotalScore.Text = "" + totalScore;
        m_FinishTotalScore.Text = "" + totalScore;
        m_ScoreText.Text = "" + totalScore;

        //highscore
        if ("MainPanel" == m_PanelManager.CurrentPanel.name)
        {
            // The highscore cue needs an existing highscore above 0 and plays on the single frame
            // where the score moves from at or below it to above it, only while the main panel is
            // shown.
            if (m_SingleHighscore > 0) {
                if (m_lastScore <= m_SingleHighscore && totalScore > m_SingleHighscore) {
                    SoundController.m_pIns.PlaySoundByName("Highscore");
                    m_GameNewRecord.animation.Play();
                    Debug.Log("highscore: last" + m_lastScore + "  this:" + totalScore);
                }
            }
        }
        m_lastScore = totalScore;

        // When banking, balances grow and are saved through UpdateMoneyDisplay even in the
        // tutorial. Records and lifetime totals are updated only outside the tutorial and then
        // saved by SubmitRecordData.
        if (SubmitToRecord) {
            TotalMoney += itemCoins;
            TotalJewel += jewels;
            UpdateMoneyDisplay();
            UpdateItemCanBuyNum();

            if (TutorialManager.m_pIns.m_Enable) {
                return;
            }

            // Hidden first and shown again only if this run beat the highscore.
            m_FinishNewRecord.renderer.enabled = false;

            if (totalScore > m_SingleHighscore) {
                m_SingleHighscore = totalScore;
                m_SingleHighscoreText.Text = "" + m_SingleHighscore;
                m_FinishNewRecord.renderer.enabled = true;
            }
            if (itemCoins > m_SingleMostCoins) {
                m_SingleMostCoins = itemCoins;
                m_SingleMostCoinsText.Text = "" + m_SingleMostCoins;
            }
            if (jewels > m_SingleMostJewels) {
                m_SingleMostJewels = jewels;
                m_SingleMostJewelsText.Text = "" + m_SingleMostJewels;
            }

            if (distance > m_SingleLongestRun) {
                m_SingleLongestRun = distance;
                m_SingleLongestRunText.Text = "" + m_SingleLongestRun;
            }
            if (m_GhostKill > m_SingleGhostKill) {
                m_SingleGhostKill = m_GhostKill;
                m_SingleGhostKillText.Text = "" + m_SingleGhostKill;
            }

            m_TotalGames++;
            m_TotalDistance += distance;
            m_TotalCoins += itemCoins;
            m_TotalGhostKill += m_GhostKill;
            m_TotalJewels += jewels;

            m_TotalGamesText.Text = "" + m_TotalGames;
            m_TotalDistanceText.Text = "" + m_TotalDistance;
            m_TotalCoinsText.Text = "" + m_TotalCoins;
            m_TotalGhostKillText.Text = "" + m_TotalGhostKill;
            m_TotalJewelsText.Text = "" + m_TotalJewels;

            SubmitRecordData();
        }
    }

    /// <summary>
    /// In the tutorial, death does not end the run: the hero revives and the tutorial receives a
    /// HERO_DIE message.
    /// </summary>
    public void TutorialRevive() {
        this.Revive();
        TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.HERO_DIE);
    }

    /// <summary>
    /// Entry point when the hero dies. Outside the tutorial it shows the matching death picture,
    /// blocks the gear button and stops movement, then picks a path. With billing, a bought game
    /// goes to the revive-item prompt and an unbought one ends the run. Without billing, a gold
    /// revive is offered after 0.8 s only if TotalMoney covers GetResurrectPrice.
    /// </summary>
    public void EnterDeath(DEATH_TYPE inDeathType) {
        if (TutorialManager.m_pIns.m_Enable) {
            SpeedManager.m_pIns.SetEnable(false);
            // SpeedManager is disabled first so the hero stops during the 0.7 s before
            // TutorialRevive.
            Invoke("TutorialRevive", 0.7f);
        } else {
            UpdateDeathPic(inDeathType);

            m_CanTouchGearInGame = false;
            SpeedManager.m_pIns.SetEnable(false);

            if (m_ActiveBilling) {
                int boughtGame;
                if (m_GameNeedPurchase) {
                    boughtGame = DataEncry.PrefsIntGet("BoughtGame", 0);
                } else {
                    // Without m_GameNeedPurchase the game counts as bought, so the revive prompt
                    // is always reached.
                    boughtGame = 1; //买满一定次数则不用再买，即为买游戏成功
                }
                Debug.LogError("Bouty the game??????????????????::::" + boughtGame);
                if (boughtGame == 1) {
                    Debug.LogError("Time1 = " + Time.timeSinceLevelLoad);
                    StartCoroutine(ShowReviveItemTipCoroutine());
                } else {
                    RealDeath();
                }
            } else {
                if (TotalMoney >= GetResurrectPrice()) {
                    Invoke("ShowResurrectTip", 0.8f);
                } else {
                    RealDeath();
                }
            }
        }
    }

    /// <summary>
    /// A death type outside these three cases leaves the pictures as they were.
    /// </summary>
    void UpdateDeathPic(DEATH_TYPE inDeathType) {
        switch (inDeathType) {
            case DEATH_TYPE.BURN:
                m_DeathPicBurn.renderer.enabled = true;
                m_DeathPicBlock.renderer.enabled = false;
                m_DeathPicMonster.renderer.enabled = false;
                m_DeathPicBurnDes.renderer.enabled = true;
                m_DeathPicBlockDes.renderer.enabled = false;
                m_DeathPicMonsterDes.renderer.enabled = false;
                break;
            case DEATH_TYPE.BLOCK:
                m_DeathPicBurn.renderer.enabled = false;
                m_DeathPicBlock.renderer.enabled = true;
                m_DeathPicMonster.renderer.enabled = false;
                m_DeathPicBurnDes.renderer.enabled = false;
                m_DeathPicBlockDes.renderer.enabled = true;
                m_DeathPicMonsterDes.renderer.enabled = false;
                break;
            case DEATH_TYPE.MONSTER:
                m_DeathPicBurn.renderer.enabled = false;
                m_DeathPicBlock.renderer.enabled = false;
                m_DeathPicMonster.renderer.enabled = true;
                m_DeathPicBurnDes.renderer.enabled = false;
                m_DeathPicBlockDes.renderer.enabled = false;
                m_DeathPicMonsterDes.renderer.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Counts the revives used this run. It raises GetResurrectPrice, and RestartGame zeroes it.
    /// </summary>
    int m_CurrentResurrectTime;

    /// <summary>
    /// False from death until CountDownEnd after a revive, or until RestartGame, so the pause panel
    /// cannot open while the hero is dead.
    /// </summary>
    bool m_CanTouchGearInGame = true;

    /// <summary>
    /// The price grows geometrically: RESURRECT_PRICE_BASE times RESURRECT_PRICE_EX raised to the
    /// number of revives used, truncated to an int. With a base of 500 and a factor of 2, for
    /// example, the third revive, with two used, costs 2000.
    /// </summary>
    int GetResurrectPrice() {
        return (int)(Common.RESURRECT_PRICE_BASE * Mathf.Pow(Common.RESURRECT_PRICE_EX, m_CurrentResurrectTime));
    }

    /// <summary>
    /// The delayed target of EnterDeath's gold path. It pauses the game and shows the revive-now
    /// prompt, whose Yes goes to _invoke_Resurrect_Yes.
    /// </summary>
    public void ShowResurrectTip() {
        PauseGame(true);
        ShowReviveRightNowTip();
    }

    /// <summary>
    /// Shows the resurrect tip with the current price. callback_CheckBillingSuccess reaches it with
    /// type 100.
    /// </summary>
    public void ShowResurrectTipReal() {
        ResurrectCostText.Text = "" + GetResurrectPrice();
        ResurrectHeroTip.SetActive(true);
    }

    /// <summary>
    /// Ends the run: banks the score, switches to music index 4, and after 1 s opens the slot panel
    /// if spins remain, otherwise runs the finish-panel logic.
    /// </summary>
    public void RealDeath() {
        ComputeScore(true);
        GameObject oMusicController = GameObject.FindWithTag("MusicController");
        // The music controller is found by tag and called by message name, so it must carry the
        // MusicController tag and a PlayMusicByIndex method.
        oMusicController.SendMessage("PlayMusicByIndex", 4);

        if (UI_SlotMachine.m_pIns.GetSpinNum() > 0) {
            Invoke("CallbackOpenSlotPanel", 1f);
        } else {
            Invoke("CallbackOpenFinishPanel", 1f);
        }
    }

    /// <summary>
    /// Resets the slot machine when its panel opens and starts spinning 2.5 s later.
    /// </summary>
    void CallbackOpenSlotPanel() {
        BringInPanel("SlotPanel");
        UI_SlotMachine.m_pIns.Reset();
        UI_SlotMachine.m_pIns.Invoke("BeginSpin", 2.5f);
        MusicController.m_pIns.PlayMusicByIndex(5);
    }

    void CallbackOpenFinishPanel() {
        JudgeFinishPanel();
    }


    /// <summary>
    /// Score weights per meter, per coin and per ghost kill, used by ComputeScore.
    /// </summary>
    int SCORE_AFFECT_DIS = 3;
    int SCORE_AFFECT_COINS = 10;
    int SCORE_AFFECT_GHOST = 50;

    /// <summary>
    /// Percent thresholds for gift offers. REVIVE_GIFT is its own roll in
    /// _Invoke_NoneReviveItemLogic. The other three are stacked in JudgeFinishPanel, so their sum
    /// of 70 caps the chance of any finish-panel offer.
    /// </summary>
    Dictionary<GIFT_TYPE, int> GiftTipShowProMap = new Dictionary<GIFT_TYPE, int>() {
		{GIFT_TYPE.REVIVE_GIFT, 30},
		{GIFT_TYPE.FREE_GIFT, 20},
		{GIFT_TYPE.ITEM_GIFT, 30},
		{GIFT_TYPE.BIG_GIFT, 20}
    };

    bool reviveGiftTipShow = false;

    public void BringInFinishPanel() {
        BringInPanel("FinishPanel");
        ChangeGearIcon("Menu");
    }

    /// <summary>
    /// Shows the finish panel and possibly a gift offer on top. PLAY_GAME_COUNT values 0 and 2
    /// force the free gift. Otherwise nothing more happens if a revive gift was offered this run;
    /// if not, a roll of 1 to 100 gives the free gift for 1-19, the item gift for 20-49, the big
    /// gift for 50-69 and no offer for 70-100.
    /// </summary>
    public void JudgeFinishPanel() {
        BringInFinishPanel();
        int		k_cnt =  DataEncry.PrefsIntGet("PLAY_GAME_COUNT", 0);
        Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! " + k_cnt);
        // Raised before the branch, and shared with _Invoke_NoneReviveItemLogic, so deaths handled
        // there also move this count toward the forced gift at 2.
        DataEncry.PrefsIntSet("PLAY_GAME_COUNT", k_cnt + 1);
        if(k_cnt == 0 || k_cnt == 2)
        {
            // isGameFinish makes closing or failing the offer return to the finish panel.
            isGameFinish = true;
            _invoke_PurchaseFreeGift();
            return;
        }

        if (reviveGiftTipShow) {
            return;
        }

        int randomNum = UnityEngine.Random.Range(1, 101);

        if (randomNum < GiftTipShowProMap[GIFT_TYPE.FREE_GIFT]) {
            isGameFinish = true;
            _invoke_PurchaseFreeGift();
            return;
        } else if (randomNum < GiftTipShowProMap[GIFT_TYPE.FREE_GIFT] + GiftTipShowProMap[GIFT_TYPE.ITEM_GIFT]) {
            isGameFinish = true;
            _invoke_PurchaseItemGift();
            return;
        } else if (randomNum < GiftTipShowProMap[GIFT_TYPE.FREE_GIFT] + GiftTipShowProMap[GIFT_TYPE.ITEM_GIFT] + GiftTipShowProMap[GIFT_TYPE.BIG_GIFT]) {
            isGameFinish = true;
            _invoke_PurchaseBigGift();
            return;
        }
    }

    /// <summary>
    /// Debug entry to the slot machine with 30 spins and a 1.5 s start delay.
    /// </summary>
    public void DebugEnterSlotMachine() {
        BringInPanel("SlotPanel");
        UI_SlotMachine.m_pIns.SetSpinNum(30);
        UI_SlotMachine.m_pIns.Reset();
        UI_SlotMachine.m_pIns.Invoke("BeginSpin", 1.5f);
    }

    /// <summary>
    /// Brings the hero back but keeps the game paused and starts the 3-2-1 countdown; CountDownEnd
    /// unpauses. A speed above REVIVE_TEST_SPEED is reduced by REVIVE_REDUCE_SPEED.
    /// </summary>
    void Revive() {
        SoundController.m_pIns.PlaySoundByName("Revive");

        RoleControl.m_pIns.Revive();
        SpeedManager.m_pIns.SetEnable(true);
        CameraFocus.m_pIns.Reset();
        AudioManager.m_pIns.SetPause(false);

        MusicController.m_pIns.PlayMusicByIndex(2);

        EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_REVIVE, RoleControl.m_pIns.transform.position, RoleControl.m_pIns.transform.rotation);

        PauseGame(true);
        ChangeGearIcon("Pause");
        CountDownStart();

        if (SpeedManager.m_pIns.speed > SpeedManager.REVIVE_TEST_SPEED) {
            SpeedManager.m_pIns.ChangeSpeed(-SpeedManager.REVIVE_REDUCE_SPEED);
        }
    }

    /// <summary>
    /// Hides every purchase tip and the resurrect tip and clears the pending billing index, so a
    /// new run starts with no tip open.
    /// </summary>
    void InitTips() {
        for (int a = 0; a < IAPTips.Length; ++a) {
            IAPTips[a].SetActive(false);
        }
        showIAPTipIndex = -1;
        ResurrectHeroTip.SetActive(false);
    }

    /// <summary>
    /// Resets all run state: tips, gift and boost flags, run counters and the revive count, pause,
    /// camera, roads, hero logic, death logic, speed, input, the scene start object, audio and
    /// buffs. Roads are cleared before hero logic is reinitialized and the first road is built
    /// after it. It does not change panels; callers do that.
    /// </summary>
    void RestartGame() {
        InitTips();

        reviveGiftTipShow = false;
        m_bNeedDashTimer = false;
        m_DashTriggerTimer = 0f;

        m_Distance = 0.0f;
        m_CoinNum = 0;
        m_JewelNum = 0;
        m_GhostKill = 0;
        m_CurrentResurrectTime = 0;
        PauseGame(false);
        CameraFocus.m_pIns.FixCamera();
        SceneBuilder.m_pIns.ClearAllRoads();

        // The tutorial swaps in its own hero instead of the normal role logic initialization.
        if (TutorialManager.m_pIns.m_Enable) {
            TutorialManager.m_pIns.ResetAllTutorial();
            RoleLogic.m_pIns.ChangeTutorialHero();
        }
        else {
            RoleLogic.m_pIns.LogicInfoInit();
        }


        SceneBuilder.m_pIns.CreateFirstRoad();
        RoleControl.m_pIns.Reset();
        DeathLogic.m_pIns.LogicInfoInit();
        DeathControl.m_pIns.Reset();
        SpeedManager.m_pIns.Reset(false);
        TouchScreenInput.m_pIns.Reset();
        SceneStartObj.m_pIns.SetActive(true);
        SceneStartObj.m_pIns.SetFirstRoadActive(false);
        SceneStartObj.m_pIns.ResetAnimDoorBreak();
        CameraFocus.m_pIns.ResetToInit();
        AudioManager.m_pIns.SetPause(false);

        GameObject oMusicController = GameObject.FindWithTag("MusicController");
        oMusicController.SendMessage("PlayMusicByIndex", 1);
        ChangeGearIcon("Pause");

        m_CountDown.gameObject.active = false;

        m_CanTouchGearInGame = true;

        ClearAllBuff();
    }

    /// <summary>
    /// The HUD coin label shows the doubled count under the double-coin buff, matching
    /// ComputeScore. It also passes the whole-meter distance to the milestone check.
    /// </summary>
    public void UpdateGameNumberDisplay() {
        if (m_BuffDoubleCoins) {
            m_CoinNumText.Text = "" + m_CoinNum * 2;
        } else {
            m_CoinNumText.Text = "" + m_CoinNum;
        }
        m_JewelNumText.Text = "" + m_JewelNum;

        int inDis = (int)m_Distance;
        ProcDistanceTip(inDis);
    }

    int m_LastDistance;
    /// <summary>
    /// Milestones in meters. They must stay in ascending order, because ProcDistanceTip stops at
    /// the first one above the current distance.
    /// </summary>
    int[] m_DistanceTips = { 250, 500, 750, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 7500, 10000,
        15000, 20000, 25000, 30000, 35000, 40000, 45000, 50000, 55000, 60000, 65000, 70000, 75000, 80000,
        85000, 90000, 95000, 100000, 110000, 120000, 130000, 140000, 150000, 160000, 170000, 180000,
        190000, 200000, 250000, 300000, 350000, 400000, 450000, 500000, 750000, 1000000 };
    /// <summary>
    /// Shows a tip for each milestone in the range (m_LastDistance, inDis]. Milestones at or below
    /// the last distance are skipped, and the first one above inDis ends the loop. Example: with
    /// last 240 and now 510, it shows 250 and then 500 in the same call, the second overwriting the
    /// label. Past 1,000,000 the loop is skipped, and a smaller distance at a new run just resets
    /// the baseline.
    /// </summary>
    public void ProcDistanceTip(int inDis) {
        if (m_LastDistance <= m_DistanceTips[m_DistanceTips.Length - 1]) {
            for (int a = 0; a < m_DistanceTips.Length; ++a) {
                if (m_LastDistance > m_DistanceTips[a]) {
                    continue;
                }

                if (inDis < m_DistanceTips[a]) {
                    break;
                }

                if (m_LastDistance < m_DistanceTips[a] && inDis >= m_DistanceTips[a]) {
                    ShowDistanceTips(m_DistanceTips[a]);
                }
            }
        }
        m_LastDistance = inDis;
    }

    /// <summary>
    /// Opens the purchase panel and records the shop as the way back.
    /// </summary>
    public void _invoke_NotEnoughCoins_Yes() {
        BackPanel = "ShopPanel";
        NotEnoughCoinsTip.SetActive(false);
        BringInPanel("IAPPanel");
        ChangeGearIcon("Back");
    }

    void _invoke_SecretShop() {
        BringInPanel("IAPPanel");
        ChangeGearIcon("Menu");
    }

    public void _invoke_NotEnoughCoins_No() {
        NotEnoughCoinsTip.SetActive(false);
    }

    /// <summary>
    /// Unlike the coin variant, this leaves BackPanel as it was, so the gear returns to the shop
    /// only if BackPanel already reads ShopPanel.
    /// </summary>
    public void _invoke_NotEnoughJewels_Yes() {
        NotEnoughJewelsTip.SetActive(false);
        BringInPanel("IAPPanel");
        ChangeGearIcon("Back");
    }

    public void _invoke_NotEnoughJewels_No() {
        NotEnoughJewelsTip.SetActive(false);
    }

    public SpriteText m_ShopMoney;
    public SpriteText m_IAPMoney;
    public SpriteText m_ShopJewel;
    public SpriteText m_IAPJewel;

    /// <summary>
    /// Writes both balances to the shop, purchase and record labels and saves them under
    /// TOTAL_MONEY and TOTAL_JEWEL. Calling this is what saves a balance change.
    /// </summary>
    public void UpdateMoneyDisplay() {
        m_ShopMoney.Text = "" + TotalMoney;
        m_IAPMoney.Text = "" + TotalMoney;
        m_RecordMoney.Text = "" + TotalMoney;

        m_ShopJewel.Text = "" + TotalJewel;
        m_IAPJewel.Text = "" + TotalJewel;
        m_RecordJewel.Text = "" + TotalJewel;

        DataEncry.PrefsIntSet("TOTAL_JEWEL", TotalJewel);
        DataEncry.PrefsIntSet("TOTAL_MONEY", TotalMoney);
    }

    /// <summary>
    /// Buys one level of a shop item with gold. The index must be below ITEM_SLOTMACHINE_MAX, and
    /// Common.BItemCanUpgrade must allow the saved level, read with ProfileMinusOne as the default.
    /// On success the level is raised and saved, the row redrawn, the badge recounted and the new
    /// level logged.
    /// </summary>
    void UpgradeItem(Item_Type item) {
        int index = (int)item;

        if (index < 0 || index >= Common.ITEM_SLOTMACHINE_MAX) {
            return;
        }

        int curLv = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[index], Common.ProfileMinusOne);
        if (!Common.BItemCanUpgrade(item, curLv)) {
            return;
        }

        int price = Common.GetItemPrice(item, curLv);
        // On a short balance this only shows the tip; nothing is charged or saved.
        if (TotalMoney < price) {
            NotEnoughCoinsTip.SetActive(true);

            return;
        }

        TotalMoney -= price;
        UpdateMoneyDisplay();

        // DisplayShopItem adds one and subtracts one again for its label, so the saved value is
        // the level that is shown.
        curLv++; //when ItemShow, will -- one, so here needs ++

        DataEncry.PrefsIntSet(Common.ITEM_KEY_NAME[index], curLv);
        DisplayShopItem(item);

        UpdateItemCanBuyNum();

        // The item name for analytics; an unknown item is logged as "error".
        string msg = string.Empty;
        switch (item) {
            case Item_Type.Item_Dash:
                msg = "Dash";
                break;
            case Item_Type.Item_Magnet:
                msg = "Magnet";
                break;
            case Item_Type.Item_Multi:
                msg = "MultiCoin";
                break;
            case Item_Type.Item_Spin:
                msg = "SlotMachine";
                break;
            case Item_Type.Item_Treasure:
                msg = "TreasureBox";
                break;
            default:
                msg = "error";
                break;
        }

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("PowersUp", msg);
        dict.Add("Level", "" + curLv);
        FlurryManager.m_pIns.LogEventWithParameters("ShopUpgradePowersUp", dict);
        CallGAEvent("ShopUpgradePowersUp", dict);
    }

    /// <summary>
    /// Draws one shop row from its saved level, which defaults to ProfileZero. At max level the max
    /// badge shows and the price and level labels hide; otherwise the label shows the saved level
    /// and the price. The effect and name lookups use the level after the increment in the non-max
    /// branch, and INT_MINUS_ONE from either lookup leaves that part unchanged.
    /// </summary>
    void DisplayShopItem(Item_Type item) {
        int index = (int)item;

        if (index < 0 || index >= Common.ITEM_SLOTMACHINE_MAX) {
            return;
        }

        int curLv = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[index], Common.ProfileZero);

        int price = Common.GetItemPrice(item, curLv);
        if (Common.BItemMaxLevel(item, curLv)) {
            Renderer[] childRendererArray = m_ItemLevelMax[index].gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer rendererOne in childRendererArray) {
                rendererOne.enabled = true;
            }

            m_ItemPrice[index].renderer.enabled = false;

            Renderer[] childRendererArray2 = m_ItemLevel[index].gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer rendererOne in childRendererArray2) {
                rendererOne.enabled = false;
            }
        } else {
            curLv++;
            m_ItemLevel[index].Text = "" + (curLv - 1);
            m_ItemPrice[index].Text = "" + price;
        }

        int effectNum = Common.GetItemEffectNum(item, curLv);
        if (Common.INT_MINUS_ONE != effectNum) {
            m_ItemEffectNum[index].Text = "" + effectNum;
        }

        int nameIndex = Common.GetItemNameIndex(item, curLv);
        if (Common.INT_MINUS_ONE != nameIndex) {
            // Exactly one name variant stays visible. This covers every entry of m_ItemName, not
            // only this item's.
            for (int a = 0; a < m_ItemName.Length; ++a) {
                if (a == nameIndex) {
                    m_ItemName[a].renderer.enabled = true;
                } else {
                    m_ItemName[a].renderer.enabled = false;
                }
            }
        }

        // Also refreshes the boost distance label with the same SLOTMACHINE lookup InvokeHeadBoost
        // uses, so any row redraw keeps it current after a slot machine upgrade.
        int nMachineLv = DataEncry.PrefsIntGet("ITEM_SlotMachine", Common.ProfileOne);
        int nIndex = nMachineLv - 1;
        float dynamicHeadBoostSpeed = Common.SLOTMACHINE[0, nIndex];

        m_BoostDistanceText.Text = "" + dynamicHeadBoostSpeed;
    }

    public void _invoke_Option() {
        BringInPanel("OptionPanel");
        ChangeGearIcon("Menu");
    }

    public void _invoke_Record() {
        BringInPanel("RecordPanel");
        ChangeGearIcon("Menu");
    }

    /// <summary>
    /// Sets InitPanel as the way back and scrolls the shop list to the top. The _Role variant below
    /// scrolls to m_FloatPos instead.
    /// </summary>
    public void _invoke_MainToShop() {
        BackPanel = "InitPanel";
        BringInPanel("ShopPanel");
        ChangeGearIcon("Menu");
        m_UIScrollList.ScrollListTo(0);
    }

    public void _invoke_MainToShop_Role() {
        BackPanel = "InitPanel";
        BringInPanel("ShopPanel");
        ChangeGearIcon("Menu");
        m_UIScrollList.ScrollListTo(m_FloatPos);
    }

    /// <summary>
    /// Returns to the run but keeps it paused until the 3 s countdown ends.
    /// </summary>
    public void _invoke_Resume() {
        BackPanel = "PausePanel";
        BringInPanel("MainPanel");
        ChangeGearIcon("Pause");
        CountDownStart();
    }

    public void CountDownStart() {
        m_CountDownTimer = 3f;

        m_NeedCountDown = true;
        m_CountDown.gameObject.active = true;
        m_CountDown.Text = "3";
    }

    /// <summary>
    /// Clears the countdown, unpauses movement and the hero animation, and re-enables the gear
    /// button. This is how play restarts after a pause or a revive.
    /// </summary>
    public void CountDownEnd() {
        m_CountDownTimer = 0;
        m_NeedCountDown = false;
        m_CountDown.gameObject.active = false;
        m_CountDown.Text = string.Empty;
        PauseGame(false);
        RoleControl.m_pIns.ContinueAnim();
        m_CanTouchGearInGame = true;
    }

    /// <summary>
    /// Handler for the back and pause button, also reached through Escape. It does nothing while a
    /// billing flow is pending; otherwise it acts on the current panel name. MainPanel pauses;
    /// PausePanel and FinishPanel return to InitPanel and reset the run; ShopPanel and IAPPanel
    /// follow BackPanel; InitPanel asks to quit; the option, record, credit and help panels step
    /// back one level.
    /// </summary>
    public void _invoke_Gear() {
        if (showIAPTipIndex >= 0) {
            return;
        }

        if ("MainPanel" == m_PanelManager.CurrentPanel.name)
        {
            if (!m_CanTouchGearInGame) {
                return;
            }

            // Same pause steps as OnApplicationFocus. The countdown flag is cleared so Update does
            // not unpause behind the pause panel.
            BackPanel = "MainPanel";
            BringInPanel("PausePanel");
            RoleControl.m_pIns.PauseAnim();
            PauseGame(true);
            m_NeedCountDown = false;
            ChangeGearIcon("Menu");

        } else if ("PausePanel" == m_PanelManager.CurrentPanel.name)
        {
            BackPanel = "PausePanel";
            BringInPanel("InitPanel");
            RestartGame();
            ChangeGearIcon("Back");

        } else if ("FinishPanel" == m_PanelManager.CurrentPanel.name)
        {
            BackPanel = "FinishPanel";
            BringInPanel("InitPanel");
            RestartGame();
            ChangeGearIcon("Back");

        } else if ("ShopPanel" == m_PanelManager.CurrentPanel.name)
        {
            // Returns to BackPanel, except that a shop reached from the purchase panel returns to
            // InitPanel. The gear icon is Menu only when going back to the finish panel.
            if (BackPanel == null) {
                return;
            }

            if ("IAPPanel" == BackPanel)
            {
                BringInPanel("InitPanel");
                ChangeGearIcon("Back");

            } else if ("FinishPanel" == BackPanel)
            {
                ChangeGearIcon("Menu");
                BringInPanel(BackPanel);
            } else {
                ChangeGearIcon("Back");
                BringInPanel(BackPanel);
            }

        } else if ("InitPanel" == m_PanelManager.CurrentPanel.name)
        {
            // The TELECOM channel exits through the billing SDK's own dialog; other channels show
            // the quit tip.
            if (SMSIAPManager.m_pIns.payChannel == PAY_CHANNEL.TELECOM) {
                CmBillingAndroid.Instance.ExitWithUI();
            } else {
                QuitGameTip.SetActive(true);
            }
        } else if ("OptionPanel" == m_PanelManager.CurrentPanel.name)
        {
            // Leaving options through the gear is where the sensitivity value gets saved.
            SaveSensitivity();
            BackPanel = "OptionPanel";
            BringInPanel("InitPanel");
            ChangeGearIcon("Back");

        } else if ("RecordPanel" == m_PanelManager.CurrentPanel.name)
        {
            BackPanel = "RecordPanel";
            BringInPanel("InitPanel");
            ChangeGearIcon("Back");

        } else if ("IAPPanel" == m_PanelManager.CurrentPanel.name)
        {
            // A purchase panel opened from the shop returns there and resets BackPanel to
            // InitPanel, so the shop's own back then leads home.
            if (BackPanel != null && BackPanel.Equals("ShopPanel")) {
                BringInPanel("ShopPanel");
                BackPanel = "InitPanel";
                ChangeGearIcon("Menu");
            } else {
                ChangeGearIcon("Back");
                BringInPanel("InitPanel");
            }
        } else if ("CreditPanel" == m_PanelManager.CurrentPanel.name)
        {
            BackPanel = "CreditPanel";
            BringInPanel("OptionPanel");
            ChangeGearIcon("Menu");

        } else if ("HelpPanel" == m_PanelManager.CurrentPanel.name)
        {
            BackPanel = "HelpPanel";
            ChangeGearIcon("Back");
            BringInPanel("InitPanel");
        }
    }

    /// <summary>
    /// Shows exactly one of the three gear icons; any name other than Pause or Menu selects Back.
    /// </summary>
    void ChangeGearIcon(string inName) {
        if (inName == "Pause") {
            m_GearBack.active = false;
            m_GearMenu.active = false;
            m_GearPause.active = true;
        } else if (inName == "Menu") {
            m_GearBack.active = false;
            m_GearMenu.active = true;
            m_GearPause.active = false;
        } else {
            m_GearBack.active = true;
            m_GearMenu.active = false;
            m_GearPause.active = false;
        }
    }

    /// <summary>
    /// Opens the shop from the finish panel with FinishPanel as the way back, which the shop branch
    /// of _invoke_Gear pairs with the Menu icon.
    /// </summary>
    public void _invoke_GameToShop() {
        BackPanel = "FinishPanel";
        BringInPanel("ShopPanel");
        ChangeGearIcon("Back");
        m_UIScrollList.ScrollListTo(0);
    }

    /// <summary>
    /// Buys one level of a hero skill with jewels. role and skill are one-based: for RoleType 2 and
    /// RoleSkill 2, the key is "ROLE2" followed by SkillName[1], a missing key reads as ProfileOne,
    /// and level 1 costs SKILL_PRICE[1, 0]. Locked heroes get the unlock tip and maxed skills are
    /// ignored. After payment the level is saved, the row redrawn and role logic reinitialized so
    /// the new level takes effect.
    /// </summary>
    public void UpgradeSkill(RoleType role, RoleSkill skill) {
        string roleName = HeroValueArr[(int)role - 1];

        // The lock check comes before any price lookup, so locked heroes never reach the jewel
        // test.
        if (!UnlockRoleFlag[(int)role - 1]) {
            NeedUnlockHeroTip.SetActive(true);
            return;
        }

        int nRoleType = (int)role;
        int nRoleSkillType = (int)skill - 1;
        string Role_Level_Name = "ROLE" + nRoleType + Common.SkillName[nRoleSkillType];

        int curLv = DataEncry.PrefsIntGet(Role_Level_Name, Common.ProfileOne);
        if (curLv >= Common.SKILL_MAX) {
            //already max
            return;
        }

        int price = Common.SKILL_PRICE[nRoleType - 1, curLv - 1];
        if (TotalJewel < price) {
            NotEnoughJewelsTip.SetActive(true);
            return;
        }

        TotalJewel -= price;
        UpdateMoneyDisplay();

        curLv++;
        DataEncry.PrefsIntSet(Role_Level_Name, curLv);
        DisplaySkillItem(role, skill);
        RoleLogic.m_pIns.LogicInfoInit();

        UpdateItemCanBuyNum();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Hero", roleName);
        dict.Add("Skill", Common.SkillName[nRoleSkillType]);
        dict.Add("Level", "" + curLv);
        FlurryManager.m_pIns.LogEventWithParameters("ShopUpgradeHero", dict);
        CallGAEvent("ShopUpgradeHero", dict);
    }

    /// <summary>
    /// Tip objects addressed by number. Index 5 is the shared gift page and 6 the reward notice, as
    /// the gift handlers use them.
    /// </summary>
    public GameObject[] IAPTips;

    /// <summary>
    /// -1 when no billing flow is pending; otherwise the IAPID number passed to SMSIAPManager.
    /// While it is set, new purchases, new tips and the gear button are refused. Reset,
    /// _invoke_CloseIAPPurchaseTips, InitTips and the gold revive path set it back to -1.
    /// </summary>
    int showIAPTipIndex = -1;

    public GameObject TipsForCheckBilling;
    public GameObject NotEnoughCoinsTip;
    public GameObject NotEnoughCoinsTipWithoutBuy;
    public GameObject NotEnoughJewelsTip;
    public GameObject NotEnoughJewelsTipWithoutBuy;
    public GameObject NeedUnlockHeroTip;
    public GameObject QuitGameTip;
    public GameObject ActivityTip;
    public GameObject ResurrectHeroTip;
    public GameObject ResurrectHeroTipWithGold;
    public SpriteText ResurrectCostText;

    public SpriteText ReviveCountTxt;


    public GameObject RevivePurchaseTip;	//没道具时
    public GameObject ReviveUseTip;			//有道具时

    /// <summary>
    /// Its target method is switched by name between _Invoke_UseReviveItemLogic and
    /// _invoke_Resurrect_Yes, depending on whether revive items are owned.
    /// </summary>
    public UIButton ReviveTipYesBtn;
    /// <summary>
    /// Draws one hero skill row: lights the first curLv of the SKILL_MAX level pips and shows the
    /// next price or the max badge. Pips start at (role-1)*ROLE_SKILL_POINT + skillIndex*SKILL_MAX,
    /// and price and badge sit at (role-1)*SKILL_MAX + skillIndex. With SKILL_MAX 5 and
    /// ROLE_SKILL_POINT 15, for example, role 2 with skill index 1 uses pips 20 to 24 and slot 6.
    /// </summary>
    public void DisplaySkillItem(RoleType role, RoleSkill skill) {
        int nRoleType = (int)role;
        int nRoleSkillType = (int)skill - 1;
        string Role_Level_Name = "ROLE" + nRoleType + Common.SkillName[nRoleSkillType];

        int curLv = DataEncry.PrefsIntGet(Role_Level_Name, Common.ProfileOne);
        int price = Common.SKILL_PRICE[nRoleType - 1, curLv - 1];

        int UISkillIndex = (nRoleType - 1) * Common.ROLE_SKILL_POINT + nRoleSkillType * Common.SKILL_MAX;
        for (int a = UISkillIndex; a < UISkillIndex + Common.SKILL_MAX; ++a) {
            if (a < curLv + UISkillIndex) {
                m_RoleLevel[a].renderer.enabled = true;
            } else {
                m_RoleLevel[a].renderer.enabled = false;
            }
        }

        int nUIPointIndex = (nRoleType - 1) * Common.SKILL_MAX + nRoleSkillType;
        if (curLv < Common.SKILL_MAX) {
            m_RolePrice[nUIPointIndex].Text = "" + price;
            m_SkillMax[nUIPointIndex].renderer.enabled = false;
        } else {
            m_RolePrice[nUIPointIndex].Text = string.Empty;
            m_SkillMax[nUIPointIndex].renderer.enabled = true;
        }
    }

    /// <summary>
    /// Button targets, one per shop item. The mapping to Item_Type is fixed here, not by the number
    /// in the method name.
    /// </summary>
    public void _invoke_item_upgrade1() {
        UpgradeItem(Item_Type.Item_Magnet);
    }

    public void _invoke_item_upgrade2() {
        UpgradeItem(Item_Type.Item_Dash);
    }

    public void _invoke_item_upgrade3() {
        UpgradeItem(Item_Type.Item_Treasure);
    }

    public void _invoke_item_upgrade4() {
        UpgradeItem(Item_Type.Item_Multi);
    }

    public void _invoke_item_upgrade5() {
        UpgradeItem(Item_Type.Item_Spin);
    }

    /// <summary>
    /// Skill buttons named by one-based hero and skill position, each passing its RoleType and
    /// RoleSkill to UpgradeSkill.
    /// </summary>
    public void _invoke_role1_skill1() {
        UpgradeSkill(RoleType.MAN_HERO, RoleSkill.ROLE_LIFE);
    }

    public void _invoke_role1_skill2() {
        UpgradeSkill(RoleType.MAN_HERO, RoleSkill.ROLE_POWER);
    }

    public void _invoke_role1_skill3() {
        UpgradeSkill(RoleType.MAN_HERO, RoleSkill.ROLE_SOUL);
    }

    public void _invoke_role2_skill1() {
        UpgradeSkill(RoleType.GIRL_HERO, RoleSkill.ROLE_LIFE);
    }

    public void _invoke_role2_skill2() {
        UpgradeSkill(RoleType.GIRL_HERO, RoleSkill.ROLE_POWER);
    }

    public void _invoke_role2_skill3() {
        UpgradeSkill(RoleType.GIRL_HERO, RoleSkill.ROLE_SOUL);
    }

    public void _invoke_role3_skill1() {
        UpgradeSkill(RoleType.GIRL_DANCER, RoleSkill.ROLE_LIFE);
    }

    public void _invoke_role3_skill2() {
        UpgradeSkill(RoleType.GIRL_DANCER, RoleSkill.ROLE_POWER);
    }

    public void _invoke_role3_skill3() {
        UpgradeSkill(RoleType.GIRL_DANCER, RoleSkill.ROLE_SOUL);
    }

    public void _invoke_role4_skill1() {
        UpgradeSkill(RoleType.MAN_MAGICIAN, RoleSkill.ROLE_LIFE);
    }

    public void _invoke_role4_skill2() {
        UpgradeSkill(RoleType.MAN_MAGICIAN, RoleSkill.ROLE_POWER);
    }

    public void _invoke_role4_skill3() {
        UpgradeSkill(RoleType.MAN_MAGICIAN, RoleSkill.ROLE_SOUL);
    }

    public void _invoke_role5_skill1() {
        UpgradeSkill(RoleType.DEMON_HERO, RoleSkill.ROLE_LIFE);
    }

    public void _invoke_role5_skill2() {
        UpgradeSkill(RoleType.DEMON_HERO, RoleSkill.ROLE_POWER);
    }

    public void _invoke_role5_skill3() {
        UpgradeSkill(RoleType.DEMON_HERO, RoleSkill.ROLE_SOUL);
    }

    public void _invoke_role6_skill1() {
        UpgradeSkill(RoleType.ROBOT_HERO, RoleSkill.ROLE_LIFE);
    }

    public void _invoke_role6_skill2() {
        UpgradeSkill(RoleType.ROBOT_HERO, RoleSkill.ROLE_POWER);
    }

    public void _invoke_role6_skill3() {
        UpgradeSkill(RoleType.ROBOT_HERO, RoleSkill.ROLE_SOUL);
    }

    /// <summary>
    /// Unlocks a hero by zero-based index with jewels. An already unlocked hero only logs a
    /// warning. Otherwise the price is checked, paid and shown, the buttons swap from unlock to
    /// active, the hero is equipped at once through ActiveRole, and SubmitRecordData saves the
    /// flag.
    /// </summary>
    public void UnlockRole(int index) {
        bool bValid = true;

        if (UnlockRoleFlag[index]) {
            bValid = false;//already unlocked
        }

        if (!bValid) {
            Debug.LogWarning("UnlockRole error: Already Unlock, index:" + index);
            return;
        }

        int price = Common.HERO_UNLOCK_PRICE[index];
        if (TotalJewel < price) {
            NotEnoughJewelsTip.SetActive(true);
            return;
        }

        TotalJewel -= price;
        UpdateMoneyDisplay();

        if (index < m_BtnHeroActive.Length) {
            string roleName = string.Empty;
            UnlockRoleFlag[index] = true;
            roleName = HeroValueArr[index];
            m_BtnHeroUnlock[index].renderer.enabled = false;
            m_BtnHeroUnlockJewel[index].renderer.enabled = false;
            // Colliders follow visibility so the hidden unlock button cannot be tapped again.
            SetBtnCollider(m_BtnHeroUnlock[index], false);
            m_BtnHeroMoney[index].renderer.enabled = false;
            m_BtnHeroActive[index].renderer.enabled = true;
            SetBtnCollider(m_BtnHeroActive[index], true);
            SoundController.m_pIns.PlaySoundByName("UnlockHero");
            ActiveRole(index);

            UpdateItemCanBuyNum();

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Hero", roleName);
            FlurryManager.m_pIns.LogEventWithParameters("ShopUnlockHero", dict);
            CallGAEvent("ShopUnlockHero", dict);
        }
        SubmitRecordData();
    }

    /// <summary>
    /// Equips the hero at index: its Active button is replaced by the Equip marker,
    /// CurrentActiveRole is saved, and RoleLogic switches to RoleType index+1. Every other unlocked
    /// hero shows its Active button again, and locked heroes keep their unlock buttons.
    /// </summary>
    public void ActiveRole(int index) {
        for (int a = 0; a < Common.HERO_UNLOCK_PRICE.Length; ++a) {
            if (a == index) {
                m_BtnHeroActive[a].renderer.enabled = false;
                SetBtnCollider(m_BtnHeroActive[index], false);
                m_BtnHeroEquip[a].renderer.enabled = true;
                SetBtnCollider(m_BtnHeroEquip[index], true);

                CurrentActiveRole = a;
                DataEncry.PrefsIntSet("ACTIVE_ROLE", CurrentActiveRole);

                string roleName = string.Empty;
                RoleLogic.m_pIns.ChangeHero((RoleType)(index + 1));
                roleName = HeroValueArr[index];
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("Hero", roleName);
                FlurryManager.m_pIns.LogEventWithParameters("UserEquipHero", dict);
                CallGAEvent("UserEquipHero", dict);

            } else {
                if (IsUnlockRole(a)) {
                    m_BtnHeroActive[a].renderer.enabled = true;
                    SetBtnCollider(m_BtnHeroActive[a], true);
                    m_BtnHeroEquip[a].renderer.enabled = false;
                    SetBtnCollider(m_BtnHeroEquip[a], false);
                } else {
                    continue;
                }
            }
        }
    }

    public bool IsUnlockRole(int index) {
        return UnlockRoleFlag[index];
    }

    /// <summary>
    /// Lays out every hero's buttons from UnlockRoleFlag, then equips the saved hero, so
    /// InitRecordData must run first. The equip call also sends a UserEquipHero event on each
    /// Start.
    /// </summary>
    public void InitRoleInfo() {
        for (int a = 0; a < Common.HERO_UNLOCK_PRICE.Length; ++a) {
            SetEnable(a);
        }
        ActiveRole(CurrentActiveRole);
    }

    /// <summary>
    /// An unlocked hero shows only its Active button. A locked hero shows the unlock button, jewel
    /// icon and price, with Active and Equip hidden. Colliders are switched with the renderers so
    /// hidden buttons cannot be tapped.
    /// </summary>
    void SetEnable(int index) {
        if (UnlockRoleFlag[index]) {
            m_BtnHeroUnlock[index].renderer.enabled = false;
            m_BtnHeroUnlockJewel[index].renderer.enabled = false;
            m_BtnHeroMoney[index].renderer.enabled = false;
            SetBtnCollider(m_BtnHeroUnlock[index], false);
            m_BtnHeroEquip[index].renderer.enabled = false;
            SetBtnCollider(m_BtnHeroEquip[index], false);
            m_BtnHeroActive[index].renderer.enabled = true;
            SetBtnCollider(m_BtnHeroActive[index], true);

        } else {
            m_BtnHeroUnlock[index].renderer.enabled = true;
            m_BtnHeroUnlockJewel[index].renderer.enabled = true;
            m_BtnHeroMoney[index].renderer.enabled = true;
            SetBtnCollider(m_BtnHeroUnlock[index], true);
            m_BtnHeroActive[index].renderer.enabled = false;
            SetBtnCollider(m_BtnHeroActive[index], false);
            m_BtnHeroEquip[index].renderer.enabled = false;
            SetBtnCollider(m_BtnHeroEquip[index], false);
        }
    }

    void SetBtnCollider(GameObject btn, bool able) {
        btn.collider.enabled = able;
    }

    /// <summary>
    /// Button targets pass zero-based indexes, so role1 is index 0.
    /// </summary>
    public void _invoke_role1_unlock() {
        UnlockRole(0);
    }

    public void _invoke_role1_active() {
        ActiveRole(0);
    }

    public void _invoke_role2_unlock() {
        Debug.Log("_invoke_role2_unlock");
        UnlockRole(1);
    }

    public void _invoke_role2_active() {
        ActiveRole(1);
    }

    public void _invoke_role3_unlock() {
        UnlockRole(2);
    }

    public void _invoke_role3_active() {
        ActiveRole(2);
    }

    public void _invoke_role4_unlock() {
        UnlockRole(3);
    }

    public void _invoke_role4_active() {
        ActiveRole(3);
    }

    public void _invoke_role5_unlock() {
        UnlockRole(4);
    }

    public void _invoke_role5_active() {
        ActiveRole(4);
    }

    public void _invoke_role6_unlock() {
        UnlockRole(5);
    }

    public void _invoke_role6_active() {
        ActiveRole(5);
    }

    /// <summary>
    /// Writes the milestone into the tip label, replays the tip animation and plays its sound.
    /// </summary>
    public void ShowDistanceTips(int inMeter) {
        m_TipDistance.Text = "" + inMeter;
        m_ShowTips.animation.Play();
        SoundController.m_pIns.PlaySoundByName("ShowDistanceTip");
    }

    public void InitDistanceTips() {
        m_TipDistance.Text = string.Empty;
        m_ShowTips.animation.Stop();
    }


    /// <summary>
    /// Activates IAPTips[index] unless a billing flow is pending. Success handlers call Reset first
    /// so their result tip can still show.
    /// </summary>
    void _invoke_ShowIAPPurchaseTips(int index) {
        if (showIAPTipIndex >= 0) {
            return;
        }
        Debug.LogError("Never used again!!");
        IAPTips[index].SetActive(true);
    }

    public SpriteText MoneyTxt;
    public SpriteText ItemNumTxt;
    public void SetMoneyAndItemNum(int money, int itemNum) {
        MoneyTxt.Text = money.ToString();
        ItemNumTxt.Text = itemNum.ToString();
    }

    /// <summary>
    /// Only one of these gift pages is visible at a time inside the gift tip; each
    /// _invoke_PurchaseX method sets all five.
    /// </summary>
    public GameObject PointOneGift;
    public GameObject BigGift;
    public GameObject FreeGift;
    public GameObject ItemGift;
    public GameObject ReviveGift;


    public GameObject PurchaseGemGold;
    public GameObject CoinIcon;
    public GameObject GemIcon;
    public UIButton PurchaseConformBtn;
    public UIButton PurchaseCancelBtn;


    /// <summary>
    /// Calls a method by name through Invoke with no delay, so the call runs later rather than
    /// inside this call.
    /// </summary>
    void CallFunc(string funcName) {
        Invoke(funcName, 0);
    }


    /// <summary>
    /// Shows the gold or jewel pack page and starts that purchase without waiting for a confirm
    /// press. typeGemGold 1 means jewels and 2 means gold, and index 1 to 3 picks the pack. For
    /// jewels with index 2, the page shows 6 and 8000, then _invoke_BuyIAPJewels_Lv2_Yes calls
    /// IAP_Purchase(2, 2), which invokes _invoke_BuyIAPJewels_Lv2 and requests PURCHASE_GEM_LV2.
    /// </summary>
    public void SetNormalPurchaseTipDirectly(int typeGemGold, int index) {
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);

        PurchaseGemGold.SetActive(true);

        if (typeGemGold == 1) {
            CoinIcon.SetActive(false);
            GemIcon.SetActive(true);

            KeyValuePair<int, int> item = gemMoneyNumPair[index - 1];
            SetMoneyAndItemNum(item.Key, item.Value);
            CallFunc("_invoke_BuyIAPJewels_Lv" + index + "_Yes");
        } else if (typeGemGold == 2) {
            CoinIcon.SetActive(true);
            GemIcon.SetActive(false);

            KeyValuePair<int, int> item = goldMoneyNumPair[index - 1];
            SetMoneyAndItemNum(item.Key, item.Value);
            CallFunc("_invoke_BuyIAPCoins_Lv" + index + "_Yes");
        }
    }

    //IAP initialize
    void Reset() {
        // Clears the pending billing index and hides the billing check tip. Unity also calls a
        // method with this name in the editor when the component is reset.
        showIAPTipIndex = -1;
        TipsForCheckBilling.SetActive(false);
    }

    /// <summary>
    /// Shows the revive success tip 3 and hides the resurrect tip. _invoke_BuyLifeSuccess_Sure is
    /// what counts the revive and brings the hero back.
    /// </summary>
    void ReviveSuccess(params string[] strs) {
        Reset();
        Debug.LogError("ReviveSuccess:" + strs);
        _invoke_ShowIAPPurchaseTips(3);
        ResurrectHeroTip.SetActive(false);
    }

    void ReviveFailed(params string[] strs) {
        Debug.LogError("ReviveFailed:" + strs);
        Reset();
    }

    void ShowPurchaseReviveTip() {
        ResurrectHeroTip.SetActive(true);
    }

    public void _invoke_BuyIAPRevive() {
        // Sends the purchase to billing under IAPID.PURCHASE_REVIVE, with ReviveSuccess and
        // ReviveFailed as its callbacks.
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_REVIVE, new EventResult(ReviveSuccess), new EventResult(ReviveFailed));
    }

    /// <summary>
    /// With billing on and no gold revive, this starts purchase 3. Otherwise it charges
    /// GetResurrectPrice in gold, counts the revive, hides the tip and revives; a short balance
    /// shows the not-enough tip instead.
    /// </summary>
    public void _invoke_Resurrect_Yes() {
        if (m_ActiveBilling && !m_ReliveWithGold) {
            IAP_Purchase(3);
        } else {
            if (TotalMoney < GetResurrectPrice()) {
                NotEnoughCoinsTip.SetActive(true);
                return;
            }
            // The price is read again after the check. m_CurrentResurrectTime rises only after
            // payment, so both reads give the same value.
            TotalMoney -= GetResurrectPrice();
            UpdateMoneyDisplay();
            m_CurrentResurrectTime++;
            ResurrectHeroTip.SetActive(false);
            this.Revive();
            UpdateItemCanBuyNum();
            showIAPTipIndex = -1;
        }
    }

    bool CancelRevive = true;

    public GameObject ReviveWord;
    public GameObject ReviveRightNow;

    /// <summary>
    /// Declines the revive: clears the billing state and ends the run through RealDeath, which
    /// schedules the next panel, then unpauses movement.
    /// </summary>
    public void _invoke_Resurrect_No() {
        CancelRevive = true;
        showIAPTipIndex = -1;
        ResurrectHeroTip.SetActive(false);
        RealDeath();
        PauseGame(false);
    }

    /// <summary>
    /// Saves BoughtGame so the start gate and EnterDeath treat the game as owned, shows tip 1 and
    /// adds 2000 gold.
    /// </summary>
    void GamePurchaseSuccess(params string[] strs) {
        Debug.LogError("GamePurchaseSuccess:" + strs);
        Reset();
        _invoke_ShowIAPPurchaseTips(1);
        DataEncry.PrefsIntSet("BoughtGame", 1);
        TotalMoney += 2000;
        UpdateMoneyDisplay();
    }

    void GamePurchaseFailed(params string[] strs) {
        Debug.LogError("GamePurchaseFailed:" + strs);
        Reset();
    }

    /// <summary>
    /// Opens tip 0; its confirm and cancel handlers below go to IAP_Purchase(0) or close the tips.
    /// </summary>
    void ShowPurchaseGameTip() {
        _invoke_ShowIAPPurchaseTips(0);
    }

    void _invoke_BuyGame_Yes() {
        IAP_Purchase((int)IAPID.PURCHASE_GAME);
    }

    void _invoke_BuyGame_No() {
        _invoke_CloseIAPPurchaseTips();
    }

    public void _invoke_BuyIAPGame() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GAME, new EventResult(GamePurchaseSuccess), new EventResult(GamePurchaseFailed));
    }

    void _invoke_BuyIAP_Cancel() {
        _invoke_CloseIAPPurchaseTips();
    }

    void GemPurchaseFailed(params string[] strs) {
        Debug.LogError("GemPurchaseFailed:" + strs);
        Reset();
    }

    void _invoke_BuyIAPJewels_No() {
        _invoke_CloseIAPPurchaseTips();
    }

    /// <summary>
    /// Credits the Value of pack index-1, so index 3 adds 15000 jewels. Reset comes first so tip 4
    /// can show; index must be 1 to 3.
    /// </summary>
    void GemPurchaseSuccess(int index) {
        Reset();
        _invoke_ShowIAPPurchaseTips(4);
        TotalJewel += gemMoneyNumPair[index - 1].Value;
        UpdateMoneyDisplay();
    }

    /// <summary>
    /// The _LvN wrappers fix the pack level, because an EventResult callback receives only strings.
    /// </summary>
    void GemPurchaseSuccess_Lv1(params string[] strs) {
        Debug.LogError("GemPurchaseSuccess:" + strs);
        GemPurchaseSuccess(1);
    }

    void _invoke_ShowPurchaseGemTip_Lv1() {
        SetNormalPurchaseTipDirectly(1, 1);
    }

    void _invoke_BuyIAPJewels_Lv1() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GEM_LV1, new EventResult(GemPurchaseSuccess_Lv1), new EventResult(GemPurchaseFailed));
    }

    /// <summary>
    /// Jewel packs use IAP_Purchase case 2, with the pack level as detailIndex.
    /// </summary>
    void _invoke_BuyIAPJewels_Lv1_Yes() {
        IAP_Purchase(2, 1);
    }

    void GemPurchaseSuccess_Lv2(params string[] strs) {
        Debug.LogError("GemPurchaseSuccess:" + strs);
        GemPurchaseSuccess(2);
    }

    void _invoke_ShowPurchaseGemTip_Lv2() {
        SetNormalPurchaseTipDirectly(1, 2);
    }

    void _invoke_BuyIAPJewels_Lv2() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GEM_LV2, new EventResult(GemPurchaseSuccess_Lv2), new EventResult(GemPurchaseFailed));
    }

    void _invoke_BuyIAPJewels_Lv2_Yes() {
        IAP_Purchase(2, 2);
    }

    void GemPurchaseSuccess_Lv3(params string[] strs) {
        Debug.LogError("GemPurchaseSuccess:" + strs);
        GemPurchaseSuccess(3);
    }

    void _invoke_ShowPurchaseGemTip_Lv3() {
        SetNormalPurchaseTipDirectly(1, 3);
    }

    void _invoke_BuyIAPJewels_Lv3() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GEM_LV3, new EventResult(GemPurchaseSuccess_Lv3), new EventResult(GemPurchaseFailed));
    }

    void _invoke_BuyIAPJewels_Lv3_Yes() {
        IAP_Purchase(2, 3);
    }

    void GoldPurchaseFailed(params string[] strs) {
        Debug.LogError("GoldPurchaseFailed:" + strs);
        Reset();
    }

    void _invoke_BuyIAPCoins_No() {
        _invoke_CloseIAPPurchaseTips();
    }

    /// <summary>
    /// Credits the Value of gold pack index-1, so index 1 adds 12000 gold, then shows tip 2.
    /// </summary>
    void GoldPurchaseSuccess(int index) {
        Reset();
        _invoke_ShowIAPPurchaseTips(2);
        TotalMoney += goldMoneyNumPair[index - 1].Value;
        UpdateMoneyDisplay();
    }

    void GoldPurchaseSuccess_Lv1(params string[] strs) {
        Debug.LogError("GoldPurchaseSuccess:" + strs);
        GoldPurchaseSuccess(1);
    }

    void _invoke_ShowPurchaseCoinTip_Lv1() {
        SetNormalPurchaseTipDirectly(2, 1);
    }

    void _invoke_BuyIAPCoins_Lv1() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GOLD_LV1, new EventResult(GoldPurchaseSuccess_Lv1), new EventResult(GoldPurchaseFailed));
    }

    void _invoke_BuyIAPCoins_Lv1_Yes() {
        // IAPID.PURCHASE_GOLD_LV1 is 1, the same case number the Lv2 and Lv3 handlers pass as a
        // literal.
        IAP_Purchase((int)IAPID.PURCHASE_GOLD_LV1, 1);
    }

    void GoldPurchaseSuccess_Lv2(params string[] strs) {
        Debug.LogError("GoldPurchaseSuccess:" + strs);
        GoldPurchaseSuccess(2);
    }

    void _invoke_ShowPurchaseCoinTip_Lv2() {
        SetNormalPurchaseTipDirectly(2, 2);
    }

    void _invoke_BuyIAPCoins_Lv2() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GOLD_LV2, new EventResult(GoldPurchaseSuccess_Lv2), new EventResult(GoldPurchaseFailed));
    }

    void _invoke_BuyIAPCoins_Lv2_Yes() {
        IAP_Purchase(1, 2);
    }

    void GoldPurchaseSuccess_Lv3(params string[] strs) {
        Debug.LogError("GoldPurchaseSuccess:" + strs);
        GoldPurchaseSuccess(3);
    }

    void _invoke_ShowPurchaseCoinTip_Lv3() {
        SetNormalPurchaseTipDirectly(2, 3);
    }

    void _invoke_BuyIAPCoins_Lv3() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_GOLD_LV3, new EventResult(GoldPurchaseSuccess_Lv3), new EventResult(GoldPurchaseFailed));
    }

    void _invoke_BuyIAPCoins_Lv3_Yes() {
        IAP_Purchase(1, 3);
    }

    /// <summary>
    /// Opens gift tip 5 on the point-one page and binds confirm and cancel by method name; confirm
    /// leads to IAP_Purchase(4).
    /// </summary>
    void _invoke_PurchasePointOneGift() {
        _invoke_ShowIAPPurchaseTips(5);
        PointOneGift.SetActive(true);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);

        PurchaseGemGold.SetActive(false);

        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_PointOneGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_Cancel";
    }

    void _invoke_BuyIAP_PointOneGift_Yes() {
        IAP_Purchase(4);
    }

    void _invoke_BuyIAP_PointOneGift() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_POINTONEGIFT, new EventResult(PointOneGiftSuccess), new EventResult(PointOneGiftFailed));
    }

    /// <summary>
    /// Grants 1500 gold, 800 jewels and 3 spins, and records the purchase so Init01GiftBtn hides
    /// the button on the next launch. It then swaps the offer to the big gift button and shows tip
    /// 6.
    /// </summary>
    void PointOneGiftSuccess(params string[] strs) {
        Debug.LogError("PointOneGiftSuccess:" + strs);
        Reset();
        TotalMoney += 1500;
        TotalJewel += 800;
        UI_SlotMachine.m_pIns.AddSpinNum(3);
        UpdateMoneyDisplay();
        DataEncry.PrefsIntSet("PointOneGiftPurchase", Common.HAVE_PURCHASE_01_GIFT);
        SetPointOneGiftBtnShow(false);
        SetBigGiftBtnShow(true);
        _invoke_ShowIAPPurchaseTips(6);
    }

    void PointOneGiftFailed(params string[] strs) {
        Debug.LogError("PointOneGiftFailed:" + strs);
        Reset();
    }

    /// <summary>
    /// Opens gift tip 5 on the big gift page; confirm leads to IAP_Purchase(5).
    /// </summary>
    void _invoke_PurchaseBigGift() {
        _invoke_ShowIAPPurchaseTips(5);
        PointOneGift.SetActive(false);
        BigGift.SetActive(true);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);

        PurchaseGemGold.SetActive(false);

        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_BigGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_Cancel";
    }

    void _invoke_BuyIAP_BigGift_Yes() {
        IAP_Purchase(5);
    }

    void _invoke_BuyIAP_BigGift() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_BIGGIFT, new EventResult(BigGiftSuccess), new EventResult(BigGiftFailed));
    }

    /// <summary>
    /// Grants 16000 gold, 2000 jewels and 3 spins, saves the BigGiftSuccess pref and shows tip 6.
    /// </summary>
    void BigGiftSuccess(params string[] strs) {
        Debug.LogError("BigGiftSuccess:" + strs);
        Reset();
        TotalMoney += 16000;
        TotalJewel += 2000;
        UI_SlotMachine.m_pIns.AddSpinNum(3);
        UpdateMoneyDisplay();
        DataEncry.PrefsIntSet("BigGiftSuccess", Common.HAVE_PURCHASE_BIG_GIFT);
        _invoke_ShowIAPPurchaseTips(6);
    }

    /// <summary>
    /// When the offer came from the finish flow, a failed purchase lands on the finish panel and
    /// clears isGameFinish.
    /// </summary>
    void BigGiftFailed(params string[] strs) {
        Debug.LogError("BigGiftFailed:" + strs);
        Reset();

        if (isGameFinish) {
            BringInFinishPanel();
            isGameFinish = false;
        }
    }

    /// <summary>
    /// The free gift page. Confirm grants the gift directly, with no billing; cancel closes the
    /// tips and shows the finish panel.
    /// </summary>
    void _invoke_PurchaseFreeGift() {
        _invoke_ShowIAPPurchaseTips(5);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(true);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(false);

        PurchaseGemGold.SetActive(false);

        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_FreeGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_FreeGift_No";
    }

    void _invoke_BuyIAP_FreeGift_No() {
        _invoke_CloseIAPPurchaseTips();
        BringInFinishPanel();
    }

    /// <summary>
    /// Hides tip 5 directly instead of through _invoke_CloseIAPPurchaseTips, then grants the gift
    /// and shows the finish panel itself.
    /// </summary>
    void _invoke_BuyIAP_FreeGift_Yes() {
        IAPTips[5].SetActive(false);
        FreeGiftSuccess();

        UpdateItemCanBuyNum();
        BringInFinishPanel();
    }

    /// <summary>
    /// Grants 300 gold, 300 jewels and 2 spins, and shows reward tip 6 before clearing billing
    /// state.
    /// </summary>
    void FreeGiftSuccess() {
        TotalMoney += 300;
        TotalJewel += 300;
        UI_SlotMachine.m_pIns.AddSpinNum(2);
        UpdateMoneyDisplay();
        _invoke_ShowIAPPurchaseTips(6);
        Reset();
    }

    /// <summary>
    /// The item gift page. Confirm leads to IAP_Purchase(6); cancel closes the tips and shows the
    /// finish panel.
    /// </summary>
    void _invoke_PurchaseItemGift() {
        _invoke_ShowIAPPurchaseTips(5);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(true);
        ReviveGift.SetActive(false);

        PurchaseGemGold.SetActive(false);

        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_ItemGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_BuyIAP_ItemGift_No";
    }

    void _invoke_BuyIAP_ItemGift_No() {
        _invoke_CloseIAPPurchaseTips();
        BringInFinishPanel();
    }

    void _invoke_BuyIAP_ItemGift_Yes() {
        IAP_Purchase(6);
    }

    void _invoke_BuyIAP_ItemGift() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_8YUANGIFT, new EventResult(ItemGiftSuccess), new EventResult(ItemGiftFailed));
    }

    /// <summary>
    /// Adds two of each consumable and saves the counts through UpdateCanUseItemInfo.
    /// </summary>
    void ItemGiftSuccess(params string[] strs) {
        Debug.LogError("ItemGiftSuccess:" + strs);
        Reset();
        m_DoubleCoins += 2;
        m_DoubleSoul += 2;
        m_BoostAhead += 2;
        UpdateCanUseItemInfo();
        _invoke_ShowIAPPurchaseTips(6);
    }

    void ItemGiftFailed(params string[] strs) {
        Debug.LogError("ItemGiftFailed:" + strs);
        Reset();
        BringInFinishPanel();
    }

    /// <summary>
    /// The revive gift page. Confirm leads to IAP_Purchase(7); cancel falls back to the revive-now
    /// prompt so the player can still revive or decline.
    /// </summary>
    void _invoke_PurchaseReviveGift() {
        _invoke_ShowIAPPurchaseTips(5);
        PointOneGift.SetActive(false);
        BigGift.SetActive(false);
        FreeGift.SetActive(false);
        ItemGift.SetActive(false);
        ReviveGift.SetActive(true);

        PurchaseGemGold.SetActive(false);

        PurchaseConformBtn.methodToInvoke = "_invoke_BuyIAP_ReviveGift_Yes";
        PurchaseCancelBtn.methodToInvoke = "_invoke_PurchaseReviveGift_Cancel";
    }

    void _invoke_PurchaseReviveGift_Cancel() {
        _invoke_CloseIAPPurchaseTips();
        ShowReviveRightNowTip();
    }

    /// <summary>
    /// 提示3(复活次数用完有提示)
    /// </summary>
    void ShowReviveRightNowTip() {
        // Opens the revive prompt in its no-item form, with Yes bound to _invoke_Resurrect_Yes: a
        // gold revive or the revive purchase, depending on the billing settings.
        ShowPurchaseReviveTip();
		
		ReviveCountTxt.Text = ReviveCount.ToString();
		
        ReviveWord.SetActive(true);
        ReviveRightNow.SetActive(false);

		ReviveUseTip.SetActive(false);
		RevivePurchaseTip.SetActive(true);
		
        ReviveTipYesBtn.methodToInvoke = "_invoke_Resurrect_Yes";
    }


    void _invoke_BuyIAP_ReviveGift_Yes() {
        IAP_Purchase(7);
    }

    void _invoke_BuyIAP_ReviveGift() {
        _invoke_ShowIAPPurchaseTipsWithIAPID((int)IAPID.PURCHASE_10YUANGIFT, new EventResult(ReviveGiftSuccess), new EventResult(ReviveGiftFailed));
    }

    /// <summary>
    /// Adds 7 revive items, saved at once, plus 500 gold and 2 spins. It then sets
    /// reviveGiftSuccessFlag so closing tip 6 reopens the revive prompt, which now takes the
    /// use-item path.
    /// </summary>
    void ReviveGiftSuccess(params string[] strs) {
        Debug.LogError("ReviveGiftSuccess:" + strs);
        Reset();
        ReviveCount += 7;
        DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
        TotalMoney += 500;
        UI_SlotMachine.m_pIns.AddSpinNum(2);
        UpdateMoneyDisplay();

        reviveGiftSuccessFlag = true;
        _invoke_ShowIAPPurchaseTips(6);
    }

    /// <summary>
    /// A failed purchase returns to the revive-now prompt, so the death can still be resolved.
    /// </summary>
    void ReviveGiftFailed(params string[] strs) {
        Debug.LogError("ReviveGiftFailed:" + strs);
        Reset();
        ShowReviveRightNowTip();
    }

    void HideIAPTips() {
        for (int a = 0; a < IAPTips.Length; ++a) {
            IAPTips[a].SetActive(false);
        }
    }

    /// <summary>
    /// 购买IAP
    /// </summary>
    public void IAP_Purchase(int PurchaseIndex, int detailIndex = -1) {
        // Starts purchase PurchaseIndex: 0 game, 1 gold pack, 2 jewel pack, 3 revive, 4 point-one
        // gift, 5 big gift, 6 item gift, 7 revive gift. detailIndex gives the pack level for 1 and
        // 2. With a live SMSIAPManager outside debug mode the purchase goes through billing;
        // otherwise callback_IAPPurchaseSuccess runs at once with the same indexes and grants the
        // reward.
        HideIAPTips();

        string kValue = string.Empty;

        switch (PurchaseIndex) {
            case 0:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    _invoke_BuyIAPGame();
                } else {
                    callback_IAPPurchaseSuccess(0);
                }
                kValue = "0";
                break;
            case 1:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    // Invoke by a composed name, so detailIndex 2 calls _invoke_BuyIAPCoins_Lv2;
                    // the method must exist under that exact name.
                    Invoke("_invoke_BuyIAPCoins_Lv" + detailIndex, 0f);
                } else {
                    callback_IAPPurchaseSuccess(1, detailIndex);
                }
                kValue = "1";
                break;
            case 2:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    Invoke("_invoke_BuyIAPJewels_Lv" + detailIndex, 0f);
                } else {
                    callback_IAPPurchaseSuccess(2, detailIndex);
                }
                kValue = "2";
                break;
            case 3:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    _invoke_BuyIAPRevive();
                } else {
                    callback_IAPPurchaseSuccess(3);
                }
                kValue = "3";
                break;
            case 4:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    _invoke_BuyIAP_PointOneGift();
                } else {
                    callback_IAPPurchaseSuccess(4);
                }
                kValue = "4";
                break;
            case 5:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    _invoke_BuyIAP_BigGift();
                } else {
                    callback_IAPPurchaseSuccess(5);
                }
                kValue = "5";
                break;
            case 6:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    _invoke_BuyIAP_ItemGift();
                } else {
                    callback_IAPPurchaseSuccess(6);
                }
                kValue = "6";
                break;
            case 7:
                if (SMSIAPManager.m_pIns != null && !SMSIAPManager.m_pIns.m_DebugMode) {
                    _invoke_BuyIAP_ReviveGift();
                } else {
                    callback_IAPPurchaseSuccess(7);
                }
                kValue = "7";
                break;
            default:
                kValue = "error";
                break;
        }

        // Each click is logged with the index as text, or "error" for an unknown index.
        Debug.LogError("kValue = " + kValue);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("IAP", kValue);
        FlurryManager.m_pIns.LogEventWithParameters("PurchaseClickIAP", dict);
        CallGAEvent("PurchaseClickIAP", dict);
    }

    /// <summary>
    /// Completes a purchase by PurchaseIndex, using the same numbering as IAP_Purchase. Tips are
    /// closed first, then the matching success handler grants the reward, and balances are saved
    /// and recounted. A one-time UniqueIAPUser event fires when that pref reads 0. Only the default
    /// branch assigns kValue, so the logged value is empty for indexes 0 to 7.
    /// </summary>
    public void callback_IAPPurchaseSuccess(int PurchaseIndex, int detailIndex = -1) {
        _invoke_CloseIAPPurchaseTips();
        TipsForCheckBilling.SetActive(false);

        string kValue = string.Empty;

        switch (PurchaseIndex) {
            case 0:
                GamePurchaseSuccess();
                break;
            case 1:
                GoldPurchaseSuccess(detailIndex);
                break;
            case 2:
                GemPurchaseSuccess(detailIndex);
                break;
            case 3:
                ReviveSuccess();
                break;
            case 4:
                PointOneGiftSuccess();
                break;
            case 5:
                BigGiftSuccess();
                break;
            case 6:
                ItemGiftSuccess();
                break;
            case 7:
                ReviveGiftSuccess();
                break;
            default:
                kValue = "error";
                break;
        }

        UpdateMoneyDisplay();
        UpdateItemCanBuyNum();


        SoundController.m_pIns.PlaySoundByName("BuyMoney");

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("IAP", kValue);
        FlurryManager.m_pIns.LogEventWithParameters("PurchaseFinishIAP", dict);
        CallGAEvent("PurchaseFinishIAP", dict);

        int hadPurchase = DataEncry.PrefsIntGet("UniqueIAPUser", -1);
        if (hadPurchase == Common.ProfileZero) {
            FlurryManager.m_pIns.LogEvent("UniqueIAPUser");
            CallGAEvent("UniqueIAPUser");
            DataEncry.PrefsIntSet("UniqueIAPUser", Common.ProfileOne);
        }
    }

    /// <summary>
    /// Closes the tips and the billing check tip; index 5 also declines the revive and ends the
    /// run.
    /// </summary>
    public void callback_IAPPurchaseFailed(int PurchaseIndex) {
        Debug.Log("callback_IAPPurchaseFailed:" + PurchaseIndex);

        _invoke_CloseIAPPurchaseTips();
        TipsForCheckBilling.SetActive(false);

        if (PurchaseIndex == 5)
        {
            _invoke_Resurrect_No();
        }
    }

    public void _invoke_BuyGameSuccess_Sure() {
        _invoke_CloseIAPPurchaseTips();
    }

    /// <summary>
    /// Confirm on the revive success tip: counts the revive, which raises later gold prices, and
    /// brings the hero back paused behind the countdown.
    /// </summary>
    public void _invoke_BuyLifeSuccess_Sure() {
        _invoke_CloseIAPPurchaseTips();
        m_CurrentResurrectTime++;
        Revive();
    }

    /// <summary>
    /// Set by ReviveGiftSuccess and consumed by _invoke_CloseIAPPurchaseTips to reopen the revive
    /// prompt.
    /// </summary>
    bool reviveGiftSuccessFlag = false;

    /// <summary>
    /// Hands a purchase to SMSIAPManager with its success and failure callbacks and records
    /// typeIndex as pending. A second request while one is pending only hides the billing check tip
    /// and is dropped.
    /// </summary>
    public void _invoke_ShowIAPPurchaseTipsWithIAPID(int typeIndex, EventResult success, EventResult fail) {
        Debug.LogError("_invoke_ShowIAPPurchaseTipsWithIAPID\t showIAPTipIndex = " + showIAPTipIndex);
        if (showIAPTipIndex >= 0) {
            TipsForCheckBilling.SetActive(false);
            return;
        }

        showIAPTipIndex = typeIndex;
        SMSIAPManager.m_pIns.BuyItemTrigger(typeIndex, success, fail);
    }

    /// <summary>
    /// Hides every tip, clears the pending index, then picks where to go. After a revive gift
    /// purchase it reopens the revive prompt; after an offer from the finish flow it shows the
    /// finish panel once; otherwise it unpauses a paused game.
    /// </summary>
    public void _invoke_CloseIAPPurchaseTips() {
        for (int a = 0; a < IAPTips.Length; ++a) {
            IAPTips[a].SetActive(false);
        }

        showIAPTipIndex = -1;

        if (reviveGiftSuccessFlag) {
            reviveGiftSuccessFlag = false;
            ShowReviveItemTip();
            return;
        }

        if (isGameFinish) {
            BringInFinishPanel();
            isGameFinish = false;
        } else if (m_PauseGame) {
            PauseGame(false);
        }
    }

    /// <summary>
    /// Shows the tip for typeIndex only when it matches the pending purchase and IAPTips has that
    /// index. Type 100 is the revive-support check and opens the priced resurrect tip.
    /// </summary>
    public void callback_CheckBillingSuccess(int typeIndex) {
        Debug.Log("callback_CheckBillingSuccess:" + typeIndex + ",showIAPTipIndex:" + showIAPTipIndex);
        TipsForCheckBilling.SetActive(false);
        if (typeIndex == showIAPTipIndex && IAPTips.Length > typeIndex) {
            IAPTips[typeIndex].SetActive(true);
        }

        if (typeIndex == 100) //特殊情况，检查是否支持复活
        {
            ShowResurrectTipReal();
        }
    }

    /// <summary>
    /// Clears billing state; a failed type 100 check ends the run.
    /// </summary>
    public void callback_CheckBillingFailed(int typeIndex) {
        Debug.Log("callback_CheckBillingFailed" + typeIndex);
        Reset();

        if (typeIndex == 100) //特殊情况，检查是否支持复活
        {
            RealDeath();
        }
    }

    /// <summary>
    /// Pays PriceDoubleCoins in gold, adds one to the owned count, saves the balance and the count,
    /// and recounts the badge. The double-soul and boost-ahead buys below follow the same steps
    /// with their own prices.
    /// </summary>
    public void _invoke_item_DoubleCoins() {
        if (TotalMoney < Common.PriceDoubleCoins) {
            NotEnoughCoinsTip.SetActive(true);
            return;
        }
        TotalMoney -= Common.PriceDoubleCoins;
        UpdateMoneyDisplay();


        m_DoubleCoins++;
        UpdateCanUseItemInfo();
        UpdateItemCanBuyNum();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Item", "DoubleCoin");

        FlurryManager.m_pIns.LogEventWithParameters("ShopBuyItem", dict);
        CallGAEvent("ShopBuyItem", dict);
    }

    public void _invoke_item_DoubleSoul() {
        if (TotalMoney < Common.PriceDoubleSoul) {
            NotEnoughCoinsTip.SetActive(true);
            return;
        }
        TotalMoney -= Common.PriceDoubleSoul;
        UpdateMoneyDisplay();


        m_DoubleSoul++;
        UpdateCanUseItemInfo();

        UpdateItemCanBuyNum();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Item", "DoubleSoul");

        FlurryManager.m_pIns.LogEventWithParameters("ShopBuyItem", dict);
        CallGAEvent("ShopBuyItem", dict);

    }

    public void _invoke_item_BoostAhead() {
        if (TotalMoney < Common.PriceBoostAhead) {
            NotEnoughCoinsTip.SetActive(true);
            return;
        }
        TotalMoney -= Common.PriceBoostAhead;
        UpdateMoneyDisplay();

        m_BoostAhead++;
        UpdateCanUseItemInfo();
        UpdateItemCanBuyNum();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Item", "BoostAhead");

        FlurryManager.m_pIns.LogEventWithParameters("ShopBuyItem", dict);
        CallGAEvent("ShopBuyItem", dict);

    }

    /// <summary>
    /// Starts the double-coin buff for this run, plays the buff and disappear animations, spends
    /// one owned item and saves the count.
    /// </summary>
    public void _invoke_UseDoubleCoins() {
        m_BuffDoubleCoins = true;
        m_BuffDoubleCoinsObj.animation.Play();
        m_DoubleCoinsObj.animation.Play("ItemDisappear");

        if (m_DoubleCoins > 0) {
            m_DoubleCoins--;
        } else {
            Debug.LogWarning("_invoke_UseDoubleCoins, no Double coins");
        }

        UpdateCanUseItemInfo();
        SoundController.m_pIns.PlaySoundByName("BuyItem");
    }

    /// <summary>
    /// Same steps as the double-coin use, for the double-soul buff and its item count.
    /// </summary>
    public void _invoke_UseDoubleSoul() {
        m_BuffDoubleSoul = true;
        m_BuffDoubleSoulObj.animation.Play();
        m_DoubleSoulObj.animation.Play("ItemDisappear");

        if (m_DoubleSoul > 0) {
            m_DoubleSoul--;
        } else {
            Debug.LogWarning("_invoke_UseDoubleSoul, no Double soul");
        }

        UpdateCanUseItemInfo();
        SoundController.m_pIns.PlaySoundByName("BuyItem");
    }

    /// <summary>
    /// Sets the dash buff and arms the delayed boost for 0.5 s, so InvokeHeadBoost fires shortly
    /// after the tap.
    /// </summary>
    public void _invoke_UseBoostAhead() {
        m_BuffDash = true;
        m_bNeedDashTimer = true;
        m_DashTriggerTimer = 0.5f;

        m_BoostAheadObj.animation.Play("ItemDisappear");

        if (m_BoostAhead > 0) {
            m_BoostAhead--;
        } else {
            Debug.LogWarning("_invoke_UseBoostAhead, no BoostAhead");
        }

        UpdateCanUseItemInfo();
        SoundController.m_pIns.PlaySoundByName("BuyItem");
    }

    public void _invoke_Quit_No() {
        QuitGameTip.SetActive(false);
    }

    public void _invoke_Quit_Yes() {
        Application.Quit();
    }

    public void _invoke_HeroStillLocked_Yes() {
        NeedUnlockHeroTip.SetActive(false);
    }
    /// <summary>
    /// Applies saved settings 0.5 s after Start. Sensitivity defaults to 0.5, music and sound
    /// default to on and set the AudioManager volumes, and each On/Off radio pair gets states 0 and
    /// 1, swapped when the option is off. With the tutorial setting on, which is the default, it
    /// enables the tutorial and starts a run at once.
    /// </summary>
    public void InitSettingData() {
        Debug.LogError("InitSettingData");

        m_SensitivityRate = DataEncry.PrefsFloatGet("SETTING_SENSITIVITY", 0.5f);
        m_SensitivityBar.Value = m_SensitivityRate;

        int musicOption = DataEncry.PrefsIntGet("SETTING_MUSIC", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateMusicVolume(musicOption);
        if (musicOption == Common.ProfileTrue) {
            m_MusicOn.SetState(0);
            m_MusicOff.SetState(1);
        } else {
            m_MusicOn.SetState(1);
            m_MusicOff.SetState(0);
        }
        
        int soundOption = DataEncry.PrefsIntGet("SETTING_SOUND", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateSoundVolume(soundOption);
        if (soundOption == Common.ProfileTrue) {
            m_SoundOn.SetState(0);
            m_SoundOff.SetState(1);
        } else {
            m_SoundOn.SetState(1);
            m_SoundOff.SetState(0);
        }

        int tutorialOption = DataEncry.PrefsIntGet("SETTING_TUTORIAL", Common.ProfileTrue);
        if (tutorialOption == Common.ProfileTrue) {
            m_TutorialOn.SetState(0);
            m_TutorialOff.SetState(1);
            TutorialManager.m_pIns.m_Enable = true;

            _invoke_StartGame();
        } else {
            m_TutorialOn.SetState(1);
            m_TutorialOff.SetState(0);
            TutorialManager.m_pIns.m_Enable = false;
        }
    }

    /// <summary>
    /// Only updates the field; SaveSensitivity writes it to prefs later.
    /// </summary>
    public void _invoke_Sensitivity() {
        m_SensitivityRate = m_SensitivityBar.Value;
    }

    void SaveSensitivity() {
        DataEncry.PrefsFloatSet("SETTING_SENSITIVITY", m_SensitivityRate);
    }

    /// <summary>
    /// Saves the choice and sets full volume. The Disable variant below saves false and sets the
    /// volume to 0.
    /// </summary>
    public void _invoke_EnableMusic() {
        print("_invoke_EnableMusic: ");
        DataEncry.PrefsIntSet("SETTING_MUSIC", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateMusicVolume(1f);
    }

    public void _invoke_DisableMusic() {
        print("_invoke_DisableMusic: ");
        DataEncry.PrefsIntSet("SETTING_MUSIC", Common.ProfileFalse);
        AudioManager.m_pIns.UpdateMusicVolume(0f);
    }

    public void _invoke_EnableSound() {
        DataEncry.PrefsIntSet("SETTING_SOUND", Common.ProfileTrue);
        AudioManager.m_pIns.UpdateSoundVolume(1f);
    }

    public void _invoke_DisableSound() {
        DataEncry.PrefsIntSet("SETTING_SOUND", Common.ProfileFalse);
        AudioManager.m_pIns.UpdateSoundVolume(0f);
    }

    /// <summary>
    /// Saves the choice and flips TutorialManager's flag, which takes effect at the next run
    /// through RestartGame and InitBuff.
    /// </summary>
    public void _invoke_EnableTutorial() {
        DataEncry.PrefsIntSet("SETTING_TUTORIAL", Common.ProfileTrue);
        TutorialManager.m_pIns.m_Enable = true;
        m_TutorialOn.SetState(0);
        m_TutorialOff.SetState(1);
    }

    public void _invoke_DisableTutorial() {
        DataEncry.PrefsIntSet("SETTING_TUTORIAL", Common.ProfileFalse);
        TutorialManager.m_pIns.m_Enable = false;
        m_TutorialOn.SetState(1);
        m_TutorialOff.SetState(0);
    }

    /// <summary>
    /// The reward tip's SpriteText is fetched by type name, given the coin count, and its animation
    /// replayed with a sound.
    /// </summary>
    public void ShowRewardCoinTip(int Coins) {
        SpriteText sp = (SpriteText)m_RewardCoinTip.GetComponent("SpriteText");
        sp.Text = "" + Coins;
        m_RewardCoinTip.animation.Play();

        SoundController.m_pIns.PlaySoundByName("RewardCoins");
    }

    /// <summary>
    /// BackPanel is set here, but the gear's CreditPanel branch goes to OptionPanel on its own.
    /// </summary>
    public void _invoke_Credit() {
        BackPanel = "OptionPanel";
        BringInPanel("CreditPanel");
        ChangeGearIcon("Back");
    }

    public void _invoke_Help() {
        BackPanel = "HelpPanel";
        BringInPanel("HelpPanel");
        ChangeGearIcon("Menu");
    }

    public void _invoke_MoreGames() {
    }

    public void _invoke_Quit() {
        QuitGameTip.SetActive(true);
    }

    /// <summary>
    /// Opens the activity page in the browser, hides the tip and saves ShowedTip as 1; cancel saves
    /// the same value.
    /// </summary>
    public void _invoke_Activity() {
        Debug.Log("_invoke_Activity");
        Application.OpenURL("http://activity.example/event");
        ActivityTip.SetActiveRecursively(false);
        DataEncry.PrefsIntSet("ShowedTip", 1);
    }

    public void _invoke_Activity_Cancel() {
        ActivityTip.SetActiveRecursively(false);
        DataEncry.PrefsIntSet("ShowedTip", 1);
    }

    /// <summary>
    /// Set when a gift offer comes from the finish flow, so closing or failing the offer lands on
    /// the finish panel; cleared once that happens.
    /// </summary>
    bool isGameFinish = false;

    /// <summary>
    /// Sends one event to both Umeng and TalkingDataGA when UseUMeng is set. Flurry logging is done
    /// separately by each caller.
    /// </summary>
    void CallGAEvent(string key, Dictionary<string, string> dict = null) {
        if (UseUMeng) {
            if (dict != null) {
                Umeng.Analytics.Event(key, dict);
                TalkingDataGA.OnEvent(key, dict);
            } else {
                Umeng.Analytics.Event(key);
                TalkingDataGA.OnEvent(key, null);
            }
        }
    }

    /// <summary>
    /// Ends the TalkingDataGA session when the app is paused; Start begins it.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) {
            TalkingDataGA.OnEnd();
        }
    }

    #region gift redeem logic

    /// <summary>
    /// Turns on the Umeng and TalkingDataGA events that CallGAEvent sends.
    /// </summary>
    public bool UseUMeng;

    public GameObject RedeemGiftTip;
    public GameObject RedeemTip;
    public GameObject RedeemSuccessTip;
    public GameObject RedeemFailNoNetTip;
    public GameObject RedeemFailUselessTip;
    /// <summary>
    /// Label holding the code the player entered for redemption.
    /// </summary>
    public SpriteText CDKey;

    void _invoke_redeemsuccess_close() {
        RedeemTip.SetActive(false);
    }

    void _invoke_RedeemGift() {
        RedeemGiftTip.SetActive(true);
    }

    void _invoke_RedeemCancel() {
        RedeemGiftTip.SetActive(false);
    }

    /// <summary>
    /// Sends the entered code and a device id to GiftModule. The id is the MD5 hash of the device
    /// identifier, or a new 32-digit hex GUID when the identifier is empty. On success the reward
    /// string is applied and the success tip shown; on failure, a message starting with Error shows
    /// the invalid-code tip and any other message shows the no-network tip.
    /// </summary>
    void _invoke_Redeem() {
        string deviceId = SystemInfo.deviceUniqueIdentifier.Equals(string.Empty) ? Guid.NewGuid().ToString("N") : ExMethod.Md5Hash(SystemInfo.deviceUniqueIdentifier);
        GiftModule.m_pIns.RedeemGift("YOUR_GIFT_GAME_ID", deviceId, CDKey.Text,
                          (msg) => {
                              AnalyseGift(msg);
                              RedeemGiftTip.SetActive(false);
                              RedeemTip.SetActive(true);
                              RedeemSuccessTip.SetActive(true);
                              RedeemFailNoNetTip.SetActive(false);
                              RedeemFailUselessTip.SetActive(false);
                          },
                          (msg) => {
                              RedeemGiftTip.SetActive(false);
                              RedeemTip.SetActive(true);
                              RedeemSuccessTip.SetActive(false);
                              if (msg.StartsWith("Error")) {
                                  RedeemFailNoNetTip.SetActive(false);
                                  RedeemFailUselessTip.SetActive(true);
                              } else {
                                  RedeemFailNoNetTip.SetActive(true);
                                  RedeemFailUselessTip.SetActive(false);
                              }
                          });
        // Common handler for the HTTP layer that hides the code input tip.
        HttpRequest.Instance.OnCommonLogic = (msg) => {
            RedeemGiftTip.SetActive(false);
        };
    }

    /// <summary>
    /// Reward type codes as they appear before the colon in the redeem reply. Codes not listed here
    /// are ignored by AcceptLogic.
    /// </summary>
    private enum GIFT_REDEEM_TYPE {
        GOLD = 2,
        GEM = 4,
        LOTTERY = 5,
        REVIVE = 6,

        DOUBLE_COIN = 7,
        DOUBLE_SOUL = 8,
        BOOST_AHEAD = 9,
    }

    /// <summary>
    /// Parses "type:count" pairs separated by ';', skipping empty entries and parts without exactly
    /// one colon. It applies each pair and then refreshes once. Example: "2:500;9:1;" adds 500 gold
    /// and one boost-ahead item.
    /// </summary>
    private void AnalyseGift(string msg) {
        string[] giftArr = msg.Split(';');
        foreach (string one in giftArr) {
            if (one.Equals(string.Empty)) {
                continue;
            }

            string[] gift = one.Split(':');
            if (gift.Length == 2) {
                AcceptLogic(int.Parse(gift[0]), int.Parse(gift[1]));
            }
        }

        RefreshView();
    }

    /// <summary>
    /// Revive counts are saved here; gold, jewels and item counts are saved by RefreshView
    /// afterwards.
    /// </summary>
    void AcceptLogic(int type, int count) {
        switch ((GIFT_REDEEM_TYPE)type) {
            case GIFT_REDEEM_TYPE.GOLD:
                TotalMoney += count;
                break;
            case GIFT_REDEEM_TYPE.GEM:
                TotalJewel += count;
                break;
            case GIFT_REDEEM_TYPE.LOTTERY:
                UI_SlotMachine.m_pIns.AddSpinNum(count);
                break;
            case GIFT_REDEEM_TYPE.REVIVE:
                ReviveCount += count;
                DataEncry.PrefsIntSet("REVIVE_COUNT", ReviveCount);
                break;
            case GIFT_REDEEM_TYPE.DOUBLE_COIN:
                m_DoubleCoins += count;
                break;
            case GIFT_REDEEM_TYPE.DOUBLE_SOUL:
                m_DoubleSoul += count;
                break;
            case GIFT_REDEEM_TYPE.BOOST_AHEAD:
                m_BoostAhead += count;
                break;
        }
    }

    /// <summary>
    /// Recounts the badge, saves records and balances, refreshes the money labels and saves the
    /// item counts, so every redeemed reward is saved.
    /// </summary>
    private void RefreshView() {
        UpdateItemCanBuyNum();
        SubmitRecordData();
        UpdateMoneyDisplay();
        UpdateCanUseItemInfo();
    }

    #endregion
}

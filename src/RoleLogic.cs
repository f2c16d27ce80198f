/*
 * Holds the current hero's stats and model. LogicInfoInit reads HP, attack and soul from prefs
 * keys built from m_ID, resets fever, shows each value through GameUIController and loads the
 * model via InitRoleModel. ChangeHero and ChangeTutorialHero both lead into that path. During
 * play, AddFever, BeAttack and GetAttackAnim update fever, HP and the attack combo, and the
 * ItemManager is ticked on each unpaused frame. Other scripts reach the object through the static
 * m_pIns set in Awake.
 */
using System;
using UnityEngine;

public class RoleLogic : MonoBehaviour
{
	//角色ID就是角色等级
	private string _ID;
	/// <summary>
	/// Holds "ROLE" plus the integer value of a RoleType, for example ROLE2. It prefixes the prefs
	/// keys and names the prefab under Prefabs/Hero.
	/// </summary>
	[HideInInspector]
	public string m_ID
	{
		get
		{
			return _ID;
		}
		set
		{
			_ID = value;
		}
	}

	private int m_HP;				//当前角色生命值
	private int m_Attack;			//当前角色连续击杀能力 --- 不需要保存
	private int m_Soul;				//攻击一次获得的Fever值
	private int m_Money;			//攻击使用的金钱
	private int m_Fever;			//当前角色Fever值
	public float m_fLastAttackTime;	//距离最后一次攻击时间
	/// <summary>
	/// The last combo step. GetAttackAnim advances it and compares its integer value with m_Attack.
	/// </summary>
	private AttackLevel m_attackLevel;
	/// <summary>
	/// The role type of the loaded model, which is the teach type while the tutorial runs.
	/// InitRoleModel compares it with m_RoleType to decide whether to reload.
	/// </summary>
	private RoleType m_PreRoleType;
	private RoleType _RoleType;

	public static RoleLogic m_pIns = null;

	public Transform m_ModelRoot;												// 角色模型加载的根节点
	public GameObject m_CurrentModel;											// 当前加载的角色模型
	public Renderer[] m_CurrentRenderer;										// 当前加载的角色模型的Render
	public GameObject m_CurrentLaserEffect;										// 当前加载的角色模型Laser
	public Transform m_CurrentRolePosTransform;									// 当前加载的角色模型Transform
	public RoleAnimEvent m_CurrentAnimEvent;									// 当前加载的角色模型动画




	private ItemManager m_ItemManager = new ItemManager();    // 道具管理，角色磁铁，伞，翅膀，衣服
	
	public RoleType m_RoleType
	{
		get
		{
			return _RoleType;
		}
		set
		{
			_RoleType = value;
		}
	}

	void Awake()
	{
		m_pIns = this;
		m_ID = "ROLE1";
		m_RoleType = RoleType.GIRL_HERO;
		m_ID = "ROLE" + ((int)m_RoleType).ToString();
		// Runs in Awake with the serialized m_TeachRoleType. Later changes to that field don't
		// update the teach ID or name.
		InitTutorial();
	}

	string m_TeachHeroID;                                     // 新手教学使用ID 例如：ROLE1 
	string m_TeachHeroName;											// 新手教学熟悉的英雄名称
	public RoleType m_TeachRoleType = RoleType.MAN_HERO;												// 新手教学熟悉的英雄类型
	/// <summary>
	/// Indexed by (int)RoleType - 1 in InitTutorial and PlayHeroSound, so type value 1 maps to
	/// Hero1_. A value outside 1 to 6 throws IndexOutOfRangeException.
	/// </summary>
	private string[] HeroTypeNameArr = {"Hero1_", "Hero2_", "Dancer_", "Magician_", "Demon_","Robot_"};

	void InitTutorial()
	{
		m_TeachHeroID = "ROLE" + ((int)m_TeachRoleType);
		m_TeachHeroName = HeroTypeNameArr[(int)m_TeachRoleType - 1];
	}

	// Use this for initialization
	void Start()
	{
		LogicInfoInit();
	}
    
	// Update is called once per frame
	void Update()
	{
		if (GameUIController.m_pIns.m_PauseGame)
		{
			return;
		}
		m_ItemManager.Update();
	}

	public Renderer[] GetCurrentHeroRenderer()
	{
		return m_CurrentRenderer;
	}

	// 重新初始化角色数据
	public void LogicInfoInit()
	{
		m_ID = "ROLE" + ((int)m_RoleType).ToString();
		Debug.LogError("m-RoleType = " + m_RoleType);
		string curHP = m_ID + Common.HPID;
		// Each stat key is m_ID plus a Common suffix, read through DataEncry from profile
		// Common.ProfileOne.
		m_HP = DataEncry.PrefsIntGet(curHP, Common.ProfileOne);
		GameUIController.m_pIns.UpdateHPDisplay(m_HP);
		GameUIController.m_pIns.UpdateHPShopDisplay(m_HP);
	
		string curAttack = m_ID + Common.ATTACKID;
		m_Attack = DataEncry.PrefsIntGet(curAttack, Common.ProfileOne);
		GameUIController.m_pIns.UpdateAttackDisplay(m_Attack);
	
		string curSoul = m_ID + Common.SOULID;
		m_Soul = DataEncry.PrefsIntGet(curSoul, Common.ProfileOne);
		GameUIController.m_pIns.UpdateSoulDisplay(m_Soul);

		m_Fever = Common.MIN_FEVER;
		UpdateFeverDisplay();

		// The model is loaded or swapped after the stats, then every active item is ended, so
		// changing hero drops all pickup effects.
		InitRoleModel();
		m_ItemManager.EndAllItem();
	}

	public void InitRoleModel()
	{
		// Reloads only when the role type changed or the tutorial is enabled. Otherwise only the
		// rotations below are reset.
		if (m_PreRoleType != m_RoleType ||
			TutorialManager.m_pIns.m_Enable)
		{
			// The current model is destroyed when the tutorial is on and the loaded type isn't
			// MAN_HERO, or, outside the tutorial, when the type changed. Unused assets are then
			// unloaded and a garbage collection is forced.
			if (( TutorialManager.m_pIns.m_Enable && m_CurrentModel != null && m_PreRoleType != RoleType.MAN_HERO) ||
				(m_PreRoleType != m_RoleType && !TutorialManager.m_pIns.m_Enable && m_CurrentModel != null))
			{
				GameObject.Destroy(m_CurrentModel);
				m_CurrentModel = null;
				m_CurrentRenderer = null;
                m_CurrentAnimEvent = null;
                m_CurrentLaserEffect = null;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
			if (TutorialManager.m_pIns.m_Enable)
			{
                // In the tutorial the teach type and ID replace the player's, so the prefab loaded
                // below is the teach hero.
                m_PreRoleType = m_TeachRoleType;
                m_ID = m_TeachHeroID;
			}
			else
			{
                m_PreRoleType = m_RoleType;
			}
			if (m_CurrentModel == null)
			{
                // Loads Prefabs/Hero/ plus m_ID, for example Prefabs/Hero/ROLE2. The RoleAnimEvent
                // on the prefab root supplies the renderers, anim event, laser, position transform
                // and Animation, which are handed on to SpeedManager and RoleControl.
                m_CurrentModel = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Hero/" + m_ID,typeof(GameObject)));

				RoleAnimEvent animEvent = m_CurrentModel.GetComponent<RoleAnimEvent>();
				m_CurrentRenderer = new Renderer[animEvent.m_HeroRenderers.Length];

				// Copies the references into a new array, so m_CurrentRenderer is a separate array
				// that points to the same Renderer objects.
				for (int i = 0; i < animEvent.m_HeroRenderers.Length; ++i)
				{
					m_CurrentRenderer[i] = animEvent.m_HeroRenderers[i];
				}
				SpeedManager.m_pIns.SetRenderer(m_CurrentRenderer);
                m_CurrentAnimEvent = animEvent.m_RoleAnimEvent;
                m_CurrentLaserEffect = animEvent.m_LaserEffect;
				RoleControl.m_pIns.m_animation = animEvent.animation;
                m_CurrentRolePosTransform = animEvent.m_RolePosObj;
				RoleControl.m_pIns.RefreshAnimation();

				// 调整角色模型
                m_CurrentModel.transform.parent = m_ModelRoot;			// 父节点
                m_CurrentModel.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);  // 父节点下的位置
			}
		}
        // Runs on every call, whether or not a reload happened, so m_CurrentModel must already be
        // non-null.
        m_ModelRoot.transform.localRotation = Quaternion.identity;
        m_CurrentModel.transform.localRotation = Quaternion.identity;
	}

	public void ChangeHero(RoleType kRoleType)
	{
		m_RoleType = kRoleType;
		LogicInfoInit();
	}

	public void ChangeTutorialHero()
	{
		m_ID = m_TeachHeroID;

		//第一次进入教学的时候初始化不从储存数据中初始化
		m_HP = 3;
		GameUIController.m_pIns.UpdateHPDisplay(m_HP);
		GameUIController.m_pIns.UpdateHPShopDisplay(m_HP);

		m_Attack = 3;
		GameUIController.m_pIns.UpdateAttackDisplay(m_Attack);

		m_Soul = 1;
		GameUIController.m_pIns.UpdateSoulDisplay(m_Soul);

		m_Fever = Common.MIN_FEVER;
		UpdateFeverDisplay();

		// InitRoleModel loads the teach hero only while TutorialManager reports the tutorial
		// enabled. Then only the trail controller matching m_TeachRoleType is initialised, and it
		// is skipped when its m_pIns is null.
		InitRoleModel();
        switch (m_TeachRoleType)			// 初始化武器轨迹数据
        {
            case RoleType.MAN_HERO:
                if (WeaponTrailControl.m_pIns != null)
                {
                    WeaponTrailControl.m_pIns.InitWeaponTrail();
                }
                break;
            case RoleType.GIRL_HERO:
                if (GirlWeaponTrailControl.m_pIns != null)
                {
                    GirlWeaponTrailControl.m_pIns.InitWeaponTrail();
                }
                break;
            case RoleType.GIRL_DANCER:
                if (DancerTrailControl.m_pIns != null)
                {
                    DancerTrailControl.m_pIns.InitWeaponTrail();
                }
                break;
            case RoleType.MAN_MAGICIAN:
                if (MagicianTrailControl.m_pIns != null)
                {
                    MagicianTrailControl.m_pIns.InitWeaponTrail();
                }
                break;
            case RoleType.DEMON_HERO:
                if (DemonTrailControl.m_pIns != null)
                {
                    DemonTrailControl.m_pIns.InitWeaponTrail();
                }
                break;
            case RoleType.ROBOT_HERO:
                if (RobotTrailControl.m_pIns != null)
                {
                    RobotTrailControl.m_pIns.InitWeaponTrail();
                }
                break;
        }
	}

	/// <summary>
	/// /////////////////////   Fever相关   ////////////////////////
	/// </summary>
	public void AddFever()
	{
		//随机数保证播放
		UnityEngine.Random.seed = (int )(Time.timeSinceLevelLoad * 1468);
		// Unity's shared Random state is reseeded from the time since level load. Draws of 66 to
		// 99 (34 of the 100 values) play one of three cheer sounds, picked by a second reseeded
		// draw.
		int ran2 = UnityEngine.Random.Range(0, 100);
		if (ran2 > 65)
		{
			UnityEngine.Random.seed = (int)(Time.timeSinceLevelLoad * 643);
			int ran = UnityEngine.Random.Range(0, 3);
			Debug.Log("play which Random:" + ran);
			switch (ran)
			{
				case 0:
					PlayHeroSound("Cheer1");
					break;
				case 1:
					PlayHeroSound("Cheer2");
					break;
				case 2:
					PlayHeroSound("Cheer3");
					break;
				default:
					break;
			}
		}
		// A cheer can still play during a dash, but no fever is gained then.
		if (RoleControl.m_pIns.m_bDash)
		{
			return;
		}
		// The double-soul buff doubles the gain, and the result is capped at MAX_FEVER. For
		// example, if FeverNum gives 10 at fever 95 with a max of 100, fever becomes 100.
		if(GameUIController.m_pIns.m_BuffDoubleSoul)
		{
			m_Fever += 2 * Common.FeverNum(m_Soul);
		}
		else
		{
			m_Fever += Common.FeverNum(m_Soul);
		}
		if (m_Fever >= Common.MAX_FEVER)
		{
			m_Fever = Common.MAX_FEVER;
		}
		UpdateFeverDisplay();
	}

	/// <summary>
	/// More simple func
	/// </summary>
	private void UpdateFeverDisplay()
	{
		// The cast to float comes first so integer division can't truncate the ratio: fever 50
		// with a max of 100 gives 0.5.
		float m_ratio = (float)m_Fever / Common.MAX_FEVER;
		GameUIController.m_pIns.UpdateFeverRatio(m_ratio);
	}

	/// <summary>
	/// ReSet the Fever_Value;
	/// </summary>
	/// <param name="num">The real Fever_Value</param>
	public void SetFeverValue(int num)
	{
		// Clamps the value into the MIN_FEVER to MAX_FEVER range before updating the bar.
		m_Fever = num;
		if (m_Fever < Common.MIN_FEVER)
		{
			m_Fever = Common.MIN_FEVER;
		}
		else if (m_Fever > Common.MAX_FEVER)
		{
			m_Fever = Common.MAX_FEVER;
		}
		UpdateFeverDisplay();
	}
	/// <summary>
	/// /////////////////////   受击相关   //////////////////////////
	/// </summary>
	/// <param name="inDeathType"></param>
	public void BeAttack(DEATH_TYPE inDeathType)
	{
		// Each hit removes one HP. At 0 or below, the camera shakes and RoleControl enters death;
		// otherwise the hurt sound plays. The display updates in both cases, and later hits keep
		// lowering HP below zero.
		m_HP--;
		if(m_HP <= 0)
		{
			Debug.LogWarning("BeKilled  " + Time.time);
			CameraFocus.m_pIns.StartShake();
			RoleControl.m_pIns.enterDeath(inDeathType);
		}
		else
		{
			PlayHeroSound("BeAttack");
		}
		GameUIController.m_pIns.UpdateHPDisplay(m_HP);
	}

	//角色在死亡瞬间任何装备效果都消失
	public void EnterDeath()
	{
		PlayHeroSound("Death");
		m_ItemManager.EndAllItem();
	}

	/// <summary>
	/// ////////////////////    角色动作相关    //////////////////////////
	/// </summary>
	/// <returns></returns>
	public string GetAttackAnim()
	{
		string attackAnim = "attack";
		// An attack within 1.5 s of the last timed one advances the combo attack1, attack2,
		// attack3. Each step is allowed only when m_Attack is greater than the step just done;
		// otherwise the combo falls back to attack1. A later attack always plays attack1 with
		// Swing1.
		if (m_fLastAttackTime + 1.5f > Time.time)
		{
			if (m_attackLevel == AttackLevel.Level_None)
			{
				SoundController.m_pIns.PlaySoundByName("Swing1");
				attackAnim = "attack" + 1;
				m_attackLevel = AttackLevel.Level_One;
			}
			else if (m_attackLevel == AttackLevel.Level_One && m_Attack > 1)
			{
				SoundController.m_pIns.PlaySoundByName("Swing2");
				attackAnim = "attack" + 2;
				m_attackLevel = AttackLevel.Level_Two;
			}
			else if (m_attackLevel == AttackLevel.Level_Two && m_Attack > 2)
			{
				SoundController.m_pIns.PlaySoundByName("Swing3");
				attackAnim = "attack" + 3;
				m_attackLevel = AttackLevel.Level_None;
			}
			else
			{
				// This fallback returns attack1 with no swing sound and without refreshing
				// m_fLastAttackTime, so the window keeps counting from the previous timed attack.
				m_attackLevel = AttackLevel.Level_None;
				return attackAnim + 1;
			}
		}
		else
		{
			SoundController.m_pIns.PlaySoundByName("Swing1");
			attackAnim = "attack" + 1;
			m_attackLevel = AttackLevel.Level_One;
		}
		// When the level's integer value equals m_Attack, the level resets, so the next attack
		// starts the combo over.
		if ((int)m_attackLevel == m_Attack)
		{
			m_attackLevel = AttackLevel.Level_None;
		}
		m_fLastAttackTime = Time.time;

		return attackAnim;
	}

	/// <summary>
	/// ////////////////////     掉落道具相关   ///////////////////////
	/// </summary>
	/// <param name="type"></param>
	public void AddItem(Item_Type type)
	{
         m_ItemManager.AddItem(type);
	}

	public void SetEnableSorbCoin(bool able)
	{
        // Turns the laser renderer on or off together with the item manager's coin-attraction
        // flag. It needs a loaded model that has a laser effect.
        m_CurrentLaserEffect.renderer.enabled = able;
		m_ItemManager.m_bSorbCoin = able;
	}

	public bool BeSorbCoin()
	{
		return m_ItemManager.m_bSorbCoin;
	}

    public bool BeCanCreateItem(int roadID)
    {
        return m_ItemManager.BeCanCreateItem(roadID);
    }

    public void PlayHeroSound(string soundName)
    {
        string preStr = string.Empty;
        // While the tutorial runs, the teach hero's type picks the sound prefix; otherwise the
        // player's type does. For example, prefix Hero1_ with Cheer2 plays Hero1_Cheer2.
        RoleType rl = m_TeachRoleType;
        if(!TutorialManager.m_pIns.m_Enable)
        {
            rl = m_RoleType;
        }
        preStr = HeroTypeNameArr[(int)rl - 1];
        SoundController.m_pIns.PlaySoundByName(preStr + soundName);
    }
}

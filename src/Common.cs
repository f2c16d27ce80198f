using System.Collections.Generic;

/// <summary>
/// The game's constants and tables: profile keys, prices, levels and times.
/// </summary>
public class Common
{
	// 存档的值
	public const int ProfileZero = 0;
	public const int ProfileOne = 1;
	public const int ProfileMinusOne = -1;
	public const int ProfileTrue = 1;
	public const int ProfileFalse = 0;
	public const int INT_MINUS_ONE = -1;

	public const int NOT_PURCHASE_01_GIFT = 0;
	public const int HAVE_PURCHASE_01_GIFT = 1;
	public const int HAVE_PURCHASE_BIG_GIFT = 1;

	// 英雄技能，键名为 "ROLE" + 英雄编号 + 技能名
	public const string HPID = "_HP";
	public const string ATTACKID = "_ATTACK";
	public const string SOULID = "_SOUL";
	/// <summary>
	/// Indexed by RoleSkill - 1; the same keys RoleLogic reads.
	/// </summary>
	public static string[] SkillName = { HPID, ATTACKID, SOULID };
	public const int SKILL_MAX = 3;
	public const int ROLE_SKILL_POINT = 3 * SKILL_MAX;
	/// <summary>
	/// Jewels to raise a hero's skill from the level of the column (plus one); the last column is
	/// read at max level only.
	/// </summary>
	public static int[,] SKILL_PRICE = {
		{ 100, 200, 0 },
		{ 100, 200, 0 },
		{ 150, 300, 0 },
		{ 200, 400, 0 },
		{ 300, 600, 0 },
		{ 400, 800, 0 },
	};
	/// <summary>
	/// Jewels to unlock each hero, by RoleType - 1.
	/// </summary>
	public static int[] HERO_UNLOCK_PRICE = { 200, 200, 500, 800, 1200, 2000 };
	// 英雄每段攻击对死神的伤害
	public static int[] HeroAttackPower = { 10, 15, 25 };

	// 道具，按 Item_Type 排列
	public static string[] ITEM_KEY_NAME = { "ITEM_Magnet", "ITEM_Dash", "ITEM_Treasure", "ITEM_Multi", "ITEM_SlotMachine" };
	public const int ITEM_START = (int)Item_Type.Item_Magnet;
	public const int ITEM_END = (int)Item_Type.Item_Spin;
	public const int ITEM_SLOTMACHINE_MAX = ITEM_END + 1;
	public const int ITEM_MAX_LEVEL = 10;
	public const int ITEM_SPIN_MAX_LEVEL = 5;
	static int[] ITEM_PRICE_BASE = { 500, 500, 800, 600, 1000 };
	/// <summary>
	/// Head-boost distance by slot machine level: SLOTMACHINE[0, level - 1].
	/// </summary>
	public static float[,] SLOTMACHINE = { { 100f, 150f, 200f, 250f, 300f } };

	public const int PriceDoubleCoins = 500;
	public const int PriceDoubleSoul = 500;
	public const int PriceBoostAhead = 800;

	public const int RESURRECT_PRICE_BASE = 500;
	public const float RESURRECT_PRICE_EX = 2f;

	// Fever
	public const int MIN_FEVER = 0;
	public const int MAX_FEVER = 100;

	// 金币
	public const float COIN_INTERVAL = 1.5f;
	public const int COIN_LAYER = 8;
	public const float COIN_SORB_DIS = 8f;
	public const float COIN_SORB_SPEED = 20f;

	// 怪物在不同高度的路上的 Y 轴调整
	public const float Enemy_Normal_Road_Y_Adjust = 0f;
	public const float Enemy_High_Road_Y_Adjust = 0.5f;
	public const float Enemy_Low_Road_Y_Adjust = -0.5f;

	public static ShuffleBag<int> Shuffle_INT = new ShuffleBag<int>();

	static int MaxLevel(Item_Type item)
	{
		return item == Item_Type.Item_Spin ? ITEM_SPIN_MAX_LEVEL : ITEM_MAX_LEVEL;
	}

	public static bool BItemMaxLevel(Item_Type item, int level)
	{
		return level >= MaxLevel(item);
	}

	public static bool BItemCanUpgrade(Item_Type item, int level)
	{
		return level >= 1 && level < MaxLevel(item);
	}

	/// <summary>
	/// Money to raise the item from this level to the next.
	/// </summary>
	public static int GetItemPrice(Item_Type item, int level)
	{
		return ITEM_PRICE_BASE[(int)item] * level;
	}

	/// <summary>
	/// What the item does at this level: seconds for magnet, dash and multi coin, coins for the
	/// treasure, metres of head boost for the slot machine.
	/// </summary>
	public static int GetItemEffectNum(Item_Type item, int level)
	{
		switch (item)
		{
			case Item_Type.Item_Magnet:
			case Item_Type.Item_Multi:
				return 5 + level;
			case Item_Type.Item_Dash:
				return (int)ItemDashTime(level);
			case Item_Type.Item_Treasure:
				return 100 * level;
			case Item_Type.Item_Spin:
				return (int)SLOTMACHINE[0, level - 1];
		}
		return INT_MINUS_ONE;
	}

	/// <summary>
	/// Only the slot machine changes its name with its level.
	/// </summary>
	public static int GetItemNameIndex(Item_Type item, int level)
	{
		if (item == Item_Type.Item_Spin)
		{
			return level - 1;
		}
		return INT_MINUS_ONE;
	}

	public static float ItemDashTime(int level)
	{
		return 3f + level;
	}

	/// <summary>
	/// Fever a kill adds at this soul level.
	/// </summary>
	public static int FeverNum(int soulLevel)
	{
		return 5 + 5 * soulLevel;
	}
}

/// <summary>
/// Draws each value of a bag once, in random order, then refills it.
/// </summary>
public class ShuffleBag<T>
{
	Dictionary<string, T[]> m_Values = new Dictionary<string, T[]>();
	Dictionary<string, List<T>> m_Bags = new Dictionary<string, List<T>>();

	/// <summary>
	/// A bag that already exists is kept as it is.
	/// </summary>
	public void CreateShuffleBag(string key, T[] values)
	{
		if (m_Values.ContainsKey(key))
		{
			return;
		}
		m_Values[key] = values;
		m_Bags[key] = new List<T>();
	}

	public T GetShuffle(string key)
	{
		List<T> bag = m_Bags[key];
		if (bag.Count == 0)
		{
			bag.AddRange(m_Values[key]);
		}
		int index = UnityEngine.Random.Range(0, bag.Count);
		T value = bag[index];
		bag.RemoveAt(index);
		return value;
	}
}

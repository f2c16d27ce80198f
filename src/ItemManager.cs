using UnityEngine;

/// <summary>
/// The items the hero picks up on the road, each for its level's time: the magnet pulls coins in,
/// the dash runs through everything, the multi coin makes coins worth more, the treasure pays
/// coins at once. One runs at a time; they all end on death.
/// </summary>
public class ItemManager
{
	public bool m_bSorbCoin;
	public const int ITEM_ROAD_INTERVAL = 2;
	public const int MULTI_COIN_VALUE = 2;

	private bool m_bItemOn;
	private Item_Type m_CurrentItem;
	private float m_ItemTime;

	public void AddItem(Item_Type type)
	{
		// 道具效果不叠加
		if (m_bItemOn)
		{
			return;
		}
		int level = DataEncry.PrefsIntGet(Common.ITEM_KEY_NAME[(int)type], Common.ProfileOne);
		m_CurrentItem = type;
		m_bItemOn = true;
		switch (type)
		{
			case Item_Type.Item_Magnet:
				m_ItemTime = Common.GetItemEffectNum(type, level);
				RoleLogic.m_pIns.SetEnableSorbCoin(true);
				break;
			case Item_Type.Item_Dash:
				m_ItemTime = Common.ItemDashTime(level);
				SpeedManager.m_pIns.StartDash(m_ItemTime);
				break;
			case Item_Type.Item_Multi:
				m_ItemTime = Common.GetItemEffectNum(type, level);
				break;
			case Item_Type.Item_Treasure:
				int coins = Common.GetItemEffectNum(type, level);
				GameUIController.m_pIns.m_CoinNum += coins;
				GameUIController.m_pIns.UpdateGameNumberDisplay();
				GameUIController.m_pIns.ShowRewardCoinTip(coins);
				m_bItemOn = false;
				break;
		}
	}

	public void Update()
	{
		if (!m_bItemOn)
		{
			return;
		}
		if (m_CurrentItem == Item_Type.Item_Multi)
		{
			SetCoinValue(MULTI_COIN_VALUE);
		}
		m_ItemTime -= Time.deltaTime;
		if (m_ItemTime <= 0f)
		{
			EndAllItem();
		}
	}

	public void EndAllItem()
	{
		if (m_bItemOn && m_CurrentItem == Item_Type.Item_Multi)
		{
			SetCoinValue(1);
		}
		m_bItemOn = false;
		RoleLogic.m_pIns.SetEnableSorbCoin(false);
	}

	/// <summary>
	/// Every second road may carry an item, but none while one runs.
	/// </summary>
	public bool BeCanCreateItem(int roadID)
	{
		return !m_bItemOn && roadID % ITEM_ROAD_INTERVAL == 0;
	}

	void SetCoinValue(int value)
	{
		foreach (Coin coin in Object.FindObjectsOfType<Coin>())
		{
			coin.m_CoinValue = value;
		}
	}
}

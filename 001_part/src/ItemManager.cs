using UnityEngine;

/// <summary>
/// The items the hero picks up on the road: magnet, dash, multi coin and treasure.
/// </summary>
public class ItemManager
{
	public bool m_bSorbCoin;

	public void AddItem(Item_Type type)
	{
	}

	public void Update()
	{
	}

	public void EndAllItem()
	{
	}

	public bool BeCanCreateItem(int roadID)
	{
		return false;
	}
}

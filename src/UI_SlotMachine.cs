using UnityEngine;

/// <summary>
/// The slot machine after a death: each spin uses one of the spins kept in the profile and pays
/// coins; a spin may also land a buff for the next run. With no spin left, the finish panel.
/// </summary>
public class UI_SlotMachine : MonoBehaviour
{
	public static UI_SlotMachine m_pIns = null;
	public int[] m_RewardCoins = { 100, 200, 500, 1000 };
	public float m_SpinTime = 2f;

	void Awake()
	{
		m_pIns = this;
	}

	public int GetSpinNum()
	{
		return DataEncry.PrefsIntGet("SPIN_NUM", Common.ProfileZero);
	}

	public void SetSpinNum(int num)
	{
		DataEncry.PrefsIntSet("SPIN_NUM", num);
	}

	public void AddSpinNum(int num)
	{
		SetSpinNum(GetSpinNum() + num);
	}

	/// <summary>
	/// Stops the spins still to come.
	/// </summary>
	public void Reset()
	{
		CancelInvoke();
	}

	public void BeginSpin()
	{
		if (GetSpinNum() <= 0)
		{
			GameUIController.m_pIns.JudgeFinishPanel();
			return;
		}
		AddSpinNum(-1);

		GameUIController ui = GameUIController.m_pIns;
		int coins = m_RewardCoins[Random.Range(0, m_RewardCoins.Length)];
		ui.TotalMoney += coins;
		ui.UpdateMoneyDisplay();
		ui.ShowRewardCoinTip(coins);
		// 下一局的增益：双倍金币、双倍灵魂或开局冲刺
		switch (Random.Range(0, 4))
		{
			case 1:
				ui.m_SlotNeedDoubleCoins = true;
				break;
			case 2:
				ui.m_SlotNeedDoubleSoul = true;
				break;
			case 3:
				ui.m_SlotNeedDash = true;
				break;
		}
		Invoke("BeginSpin", m_SpinTime);
	}
}

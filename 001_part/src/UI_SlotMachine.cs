using UnityEngine;

/// <summary>
/// The slot machine after a death: each spin pays a reward; spins are kept in the profile.
/// </summary>
public class UI_SlotMachine : MonoBehaviour
{
	public static UI_SlotMachine m_pIns = null;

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

	public void Reset()
	{
	}

	public void BeginSpin()
	{
	}
}

using UnityEngine;

/// <summary>
/// Writes the first-launch profile: every item and every hero skill at level 1.
/// </summary>
public class ProfileManager
{
	const string PROFILE_KEY = "PROFILE_INIT";

	private static ProfileManager m_pInstance = null;

	public static ProfileManager GetSingleton()
	{
		if (m_pInstance == null)
		{
			m_pInstance = new ProfileManager();
		}
		return m_pInstance;
	}

	/// <summary>
	/// Does nothing once the profile exists.
	/// </summary>
	public void Init()
	{
		if (DataEncry.PrefsIntGet(PROFILE_KEY, Common.ProfileFalse) == Common.ProfileTrue)
		{
			return;
		}
		for (int a = Common.ITEM_START; a <= Common.ITEM_END; ++a)
		{
			DataEncry.PrefsIntSet(Common.ITEM_KEY_NAME[a], Common.ProfileOne);
		}
		for (int role = 1; role <= Common.HERO_UNLOCK_PRICE.Length; ++role)
		{
			for (int skill = 0; skill < Common.SkillName.Length; ++skill)
			{
				DataEncry.PrefsIntSet("ROLE" + role + Common.SkillName[skill], Common.ProfileOne);
			}
		}
		DataEncry.PrefsIntSet(PROFILE_KEY, Common.ProfileTrue);
	}

	public void DeleteProfile()
	{
		PlayerPrefs.DeleteAll();
		Init();
	}
}

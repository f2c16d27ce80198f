using UnityEngine;

/// <summary>
/// The tutorial run: the hero is revived on death, and at the end of the first road the tutorial
/// is done.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager m_pIns = null;
	public bool m_Enable;
	public TUTORIAL_STATE m_State = TUTORIAL_STATE.DISACTIVE;

	void Awake()
	{
		m_pIns = this;
	}

	public void StartTutorial()
	{
		if (m_Enable)
		{
			m_State = TUTORIAL_STATE.DOING;
		}
	}

	public void ResetAllTutorial()
	{
		m_State = TUTORIAL_STATE.PREPARE;
	}

	public void ProcessMessage(TUTORIAL_MESSAGE msg)
	{
	}
}

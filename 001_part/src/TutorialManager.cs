using UnityEngine;

/// <summary>
/// The tutorial run: the teaching hero runs the first road and is revived when it dies; at the end
/// of the first road the tutorial is done, turned off, and the game goes back to the start panel.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager m_pIns = null;
	public bool m_Enable;
	public TUTORIAL_STATE m_State = TUTORIAL_STATE.DISACTIVE;
	public string m_FirstRoadName = "Road1";

	void Awake()
	{
		m_pIns = this;
	}

	void Update()
	{
		if (m_State == TUTORIAL_STATE.FAILD && !GameUIController.m_pIns.m_PauseGame)
		{
			m_State = TUTORIAL_STATE.DOING;
		}
		CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
		if (m_Enable && m_State == TUTORIAL_STATE.DOING && road != null && road.m_Obj.name != m_FirstRoadName)
		{
			m_State = TUTORIAL_STATE.FINISH;
			GameUIController.m_pIns._invoke_DisableTutorial();
			GameUIController.m_pIns.BringInPanel("InitPanel");
		}
	}

	public void StartTutorial()
	{
		m_State = m_Enable ? TUTORIAL_STATE.DOING : TUTORIAL_STATE.DISACTIVE;
	}

	public void ResetAllTutorial()
	{
		m_State = TUTORIAL_STATE.PREPARE;
	}

	/// <summary>
	/// A death in the tutorial fails it until the revived hero runs again.
	/// </summary>
	public void ProcessMessage(TUTORIAL_MESSAGE msg)
	{
		if (msg == TUTORIAL_MESSAGE.HERO_DIE && m_State == TUTORIAL_STATE.DOING)
		{
			m_State = TUTORIAL_STATE.FAILD;
		}
	}
}

using UnityEngine;

/// <summary>
/// The tutorial run: the teaching hero runs the first road and is revived when it dies. As it nears
/// the road's obstacle the up tip shows, as it nears the corner the tip for a side the corner has;
/// a tip goes when the hero makes that move or passes the place. At the end of the first road the
/// tutorial is done, turned off, and the game goes back to the start panel.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager m_pIns = null;
	public bool m_Enable;
	public TUTORIAL_STATE m_State = TUTORIAL_STATE.DISACTIVE;
	public string m_FirstRoadName = "Road1";
	// 上、左、右的提示，按 TUTORIAL_MESSAGE 排列
	public GameObject[] m_TipArray;
	// 离障碍或拐角多远时出现提示
	public const float TIP_DISTANCE = 10f;

	bool m_bUpTipShown;
	bool m_bTurnTipShown;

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
		if (!m_Enable || m_State != TUTORIAL_STATE.DOING || road == null)
		{
			return;
		}
		if (road.m_Obj.name != m_FirstRoadName)
		{
			m_State = TUTORIAL_STATE.FINISH;
			HideTips();
			GameUIController.m_pIns._invoke_DisableTutorial();
			GameUIController.m_pIns.BringInPanel("InitPanel");
			return;
		}
		float depth = RoleControl.m_pIns.RoadDepth();
		if (!m_bUpTipShown && depth >= road.m_Block.m_Depth - TIP_DISTANCE)
		{
			m_bUpTipShown = true;
			ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_UP);
		}
		if (RoleControl.m_pIns.IsInAir() || depth > road.m_Block.m_Depth)
		{
			m_TipArray[(int)TUTORIAL_MESSAGE.SHOW_TIP_UP].SetActive(false);
		}
		if (!m_bTurnTipShown && depth >= road.m_TurnDepth + road.m_Turn.m_turnMin.z - TIP_DISTANCE)
		{
			m_bTurnTipShown = true;
			ProcessMessage(SceneBuilder.CanTurn(road.m_Turn, true) ? TUTORIAL_MESSAGE.SHOW_TIP_LEFT : TUTORIAL_MESSAGE.SHOW_TIP_RIGHT);
		}
	}

	public void StartTutorial()
	{
		m_State = m_Enable ? TUTORIAL_STATE.DOING : TUTORIAL_STATE.DISACTIVE;
		m_bUpTipShown = false;
		m_bTurnTipShown = false;
		HideTips();
	}

	public void ResetAllTutorial()
	{
		m_State = TUTORIAL_STATE.PREPARE;
		HideTips();
	}

	void HideTips()
	{
		foreach (GameObject tip in m_TipArray)
		{
			tip.SetActive(false);
		}
	}

	/// <summary>
	/// A tip message shows that tip; a death in the tutorial fails it until the revived hero runs
	/// again.
	/// </summary>
	public void ProcessMessage(TUTORIAL_MESSAGE msg)
	{
		if (msg <= TUTORIAL_MESSAGE.SHOW_TIP_RIGHT)
		{
			m_TipArray[(int)msg].SetActive(true);
		}
		if (msg == TUTORIAL_MESSAGE.HERO_DIE && m_State == TUTORIAL_STATE.DOING)
		{
			m_State = TUTORIAL_STATE.FAILD;
		}
	}
}

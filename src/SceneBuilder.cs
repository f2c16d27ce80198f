/*
 * Builds the run's roads one at a time. CreateFirstRoad lays a road at the origin facing +z, and
 * each Turn lays the next road at the current road's corner, a quarter turn to that side, and
 * makes it current. CreateRoad strings a shape's fixed sections and a random corner along the
 * road's local +z. It then places the block, coins, jewel, scenery, monsters and sometimes an item
 * in that same local frame. RoleControl reads the current road's depths to meet these and calls
 * Turn, and RemoveRoad hands the road's coins back to SceneManager's pool before destroying it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A road as laid in the scene: its GameObject, length, obstacle, item and the corner it ends in,
/// which starts at m_TurnDepth.
/// </summary>
public class CreateRoadInfo
{
	public GameObject m_Obj;
	public RoadInfo m_Info;
	public float m_Length;
	public RoadBlock m_Block;
	/// <summary>
	/// RoleControl sets this when the hero reaches the block, so the block is met only once per
	/// road; m_bWallHit does the same for a missed corner.
	/// </summary>
	public bool m_bBlockPassed;
	/// <summary>
	/// Null when this road got no item; RoleControl destroys the object when it picks the item up
	/// at m_ItemDepth.
	/// </summary>
	public GameObject m_ItemObj;
	public Item_Type m_ItemType;
	public float m_ItemDepth;
	public SectionInfo m_Turn;
	/// <summary>
	/// The z where the corner section starts; RoleControl measures the corner's turnMin, turnMax
	/// and turnPoint z from here.
	/// </summary>
	public float m_TurnDepth;
	public bool m_bWallHit;
}

/// <summary>
/// What a road holds besides its sections: the monsters' z along it and its shape.
/// </summary>
public class RoadInfo
{
	public List<float> m_MonsterPosList = new List<float>();
	public RoadShapeType m_shapeType = RoadShapeType.ROAD_WALL;
}

/// <summary>
/// Lays the roads: the first along +z, each next one from where the hero turns at the current
/// one's corner, in the new direction. The current road and the one just left are kept; the older
/// one goes.
/// </summary>
public class SceneBuilder : MonoBehaviour
{
	public static SceneBuilder m_pIns = null;
	public CreateRoadInfo m_CurrentRoad;

	private List<CreateRoadInfo> m_RoadList = new List<CreateRoadInfo>();
	private SceneRoadQueue m_RoadQueue = new SceneRoadQueue();

	// 每种路的路段，按 RoadShapeType 排列
	private static SectionType[][] ROAD_SECTIONS = {
		new SectionType[] { SectionType.SECTION_NORMAL_COMPLETE, SectionType.SECTION_NORMAL_LEFT_BROKEN, SectionType.SECTION_NORMAL_COMPLETE, SectionType.SECTION_NORMAL_LINK },
		new SectionType[] { SectionType.SECTION_HIGH_SLOPE, SectionType.SECTION_HIGH_COMPLETE, SectionType.SECTION_HIGH_COMPLETE, SectionType.SECTION_HIGH_LINK },
		new SectionType[] { SectionType.SECTION_LOW_SLOPE, SectionType.SECTION_LOW_COMPLETE, SectionType.SECTION_LOW_COMPLETE, SectionType.SECTION_LOW_LINK },
	};
	/// <summary>
	/// Indexed by (int)shape like the two section tables, so the block's shape matches the road's
	/// shape.
	/// </summary>
	private static SectionShapeType[] ROAD_BLOCK_SHAPE = { SectionShapeType.WALL, SectionShapeType.HIGH, SectionShapeType.LOW };
	// 每种路尽头的拐角：左、右、两边
	private static SectionType[][] ROAD_TURNS = {
		new SectionType[] { SectionType.SECTION_NORMAL_LEFT_TURNING, SectionType.SECTION_NORMAL_RIGHT_TURNING, SectionType.SECTION_NORMAL_BOTH_TURNING },
		new SectionType[] { SectionType.SECTION_HIGH_LEFT_TURNING, SectionType.SECTION_HIGH_RIGHT_TURNING, SectionType.SECTION_HIGH_BOTH_TURNING },
		new SectionType[] { SectionType.SECTION_LOW_LEFT_TURNING, SectionType.SECTION_LOW_RIGHT_TURNING, SectionType.SECTION_LOW_BOTH_TURNING },
	};

	public const float COIN_DEPTH = 3f;
	public const float ITEM_DEPTH = 12f;
	public const float SCENERY_SIDE = 4f;
	/// <summary>
	/// These z values are copied into every road's RoadInfo.
	/// </summary>
	public static float[] MONSTER_DEPTH = { 20f, 44f };

	void Awake()
	{
		m_pIns = this;
	}

	public CreateRoadInfo GetCurrentRoad()
	{
		return m_CurrentRoad;
	}

	public void CreateFirstRoad()
	{
		m_CurrentRoad = CreateRoad(RoadShapeType.ROAD_WALL, Vector3.zero, Quaternion.identity);
	}

	public void ClearAllRoads()
	{
		while (m_RoadList.Count > 0)
		{
			// RemoveRoad takes the road out of m_RoadList, so removing index 0 again and again
			// empties the list.
			RemoveRoad(m_RoadList[0]);
		}
		// Stays null until the next CreateFirstRoad; RoleControl and TutorialManager skip their
		// update while the road is null.
		m_CurrentRoad = null;
		m_RoadQueue = new SceneRoadQueue();
	}

	/// <summary>
	/// Whether the corner turns to that side: a zero turn position means it doesn't.
	/// </summary>
	public static bool CanTurn(SectionInfo turn, bool left)
	{
		return (left ? turn.m_leftTurnPos : turn.m_rightTurnPos) != Vector3.zero;
	}

	/// <summary>
	/// Lays the next road from the current one's turn position on that side, turned 90° that way,
	/// and makes it current.
	/// </summary>
	public CreateRoadInfo Turn(bool left)
	{
		Transform from = m_CurrentRoad.m_Obj.transform;
		// The side's turn position is in the corner's frame, so adding m_TurnDepth on z moves it
		// into the road's frame before TransformPoint puts it in world space; left yaws -90°,
		// right +90°.
		Vector3 turnPos = (left ? m_CurrentRoad.m_Turn.m_leftTurnPos : m_CurrentRoad.m_Turn.m_rightTurnPos) + new Vector3(0f, 0f, m_CurrentRoad.m_TurnDepth);
		CreateRoadInfo road = CreateRoad(NextShape(), from.TransformPoint(turnPos), from.rotation * Quaternion.AngleAxis(left ? -90f : 90f, Vector3.up));
		// Keeps two roads. After the first turn the list is [r1, r2] and r1 is at index 0, so
		// nothing goes; at the next turn r2 is at index 1, so r1 is removed, leaving [r2, r3].
		if (m_RoadList.IndexOf(m_CurrentRoad) > 0)
		{
			RemoveRoad(m_RoadList[0]);
		}
		m_CurrentRoad = road;
		return road;
	}

	RoadShapeType NextShape()
	{
		// Random.Range on ints excludes its maximum, hence the +1 so that ROAD_LOW can come up.
		return (RoadShapeType)Random.Range((int)RoadShapeType.ROAD_WALL, (int)RoadShapeType.ROAD_LOW + 1);
	}

	CreateRoadInfo CreateRoad(RoadShapeType shape, Vector3 start, Quaternion rotation)
	{
		m_RoadQueue.AddRoadNum();
		// This number names the road's object and decides whether the road may get an item.
		int roadNum = m_RoadQueue.GetRoadNum();
		CreateRoadInfo road = new CreateRoadInfo();
		road.m_Obj = new GameObject("Road" + roadNum);
		road.m_Obj.transform.position = start;
		road.m_Obj.transform.rotation = rotation;
		road.m_Info = new RoadInfo();
		road.m_Info.m_shapeType = shape;

		// 路段沿 +z 排列，最后是拐角，路长为各路段之和
		float blockDepth = 0f;
		SectionType[] sections = ROAD_SECTIONS[(int)shape];
		// Runs one step past the fixed sections; that last step adds a random corner (left, right
		// or both).
		for (int i = 0; i <= sections.Length; i++)
		{
			SectionType type = i < sections.Length ? sections[i] : ROAD_TURNS[(int)shape][Random.Range(0, 3)];
			SectionInfo info = SectionFactory.GetSingleton().GetSectionInfo(type);
			GameObject section = AddToRoad(road, "Prefabs/Section/" + type, new Vector3(0f, 0f, road.m_Length), info.m_rotateY);
			section.transform.localScale = info.m_localScale;
			if (i == 2)
			{
				// The block stands in the middle of the third section; with sections 10 long, it
				// is at 20 + 10 / 2 = 25.
				blockDepth = road.m_Length + info.m_length / 2f;
			}
			if (i == sections.Length)
			{
				road.m_Turn = info;
				// Taken before the corner's length is added, e.g. 40 for four sections of 10;
				// m_Length then ends past the corner.
				road.m_TurnDepth = road.m_Length;
			}
			road.m_Length += info.m_length;
		}

		// 障碍的种类由路的形状决定
		road.m_Block = new RoadBlock(BlockID.BLOCK_FireWall, blockDepth, 0f, ROAD_BLOCK_SHAPE[(int)shape]);
		// The ID given to the constructor is replaced by GetBlockID's result, and the block prefab
		// is then loaded by that name.
		road.m_Block.m_ID = road.m_Block.GetBlockID();
		AddToRoad(road, "Prefabs/Block/" + road.m_Block.m_ID, new Vector3(0f, 0f, blockDepth), road.m_Block.m_YRotate);

		// 金币列队
		CoinListPosInfo coinList = new CoinListPosInfo((CoinListID)Random.Range(0, 3), new Vector3(0f, 0.5f, COIN_DEPTH));
		for (int i = 0; i < coinList.m_Info.m_PosList.Count; i++)
		{
			GameObject coin = SceneManager.m_pIns.GetCoin();
			coin.transform.parent = road.m_Obj.transform;
			coin.transform.localPosition = coinList.m_Pos + coinList.m_Info.m_PosList[i];
			coin.transform.localRotation = Quaternion.identity;
			// Angles step 30° per coin, so the fifth coin (i = 4) starts at 120°.
			coin.GetComponent<Coin>().SetAngle(i * 30f);
		}

		// The jewel sits 6 units before the end of the road, with the corner counted in the
		// length.
		AddToRoad(road, "Prefabs/Jewel", new Vector3(0f, 0.5f, road.m_Length - 6f), 0f);

		// 路尾的景物和路边的装饰
		int[] endObjs = SceneObjManager.GetSingleTon().ROAD_END_OBJ;
		SceneObj sceneObj = SceneObjManager.GetSingleTon().GetSceneObj((SceneObj_ID)endObjs[Random.Range(0, endObjs.Length)]);
		for (int i = 0; i < sceneObj.m_Num; i++)
		{
			// End scenery goes on the right side (x = +SCENERY_SIDE) at the road's end, and each
			// part is offset by its own position.
			GameObject part = AddToRoad(road, "Prefabs/SceneObj/" + sceneObj.m_TypeArray[i], new Vector3(SCENERY_SIDE, 0f, road.m_Length) + sceneObj.m_PosArray[i], 0f);
			part.transform.localScale = sceneObj.m_ScaleArray[i];
		}
		// The ornament goes on the opposite side, halfway along the road, turned 90°.
		OrnamentPos ornament = new OrnamentPos(new Vector3(-SCENERY_SIDE, 0f, road.m_Length / 2f), OrnamentID.ORNAMENT_01, 90f);
		AddToRoad(road, "Prefabs/Ornament/" + ornament.m_ID, ornament.m_Pos, ornament.m_YRotate);

		road.m_Info.m_MonsterPosList.AddRange(MONSTER_DEPTH);
		// CreateRoadMonster gets the road's object; RemoveRoad later passes that object's name to
		// RemoveMonster.
		MonsterManager.m_pIns.CreateRoadMonster(road.m_Obj, road.m_Info);

		if (RoleLogic.m_pIns.BeCanCreateItem(roadNum))
		{
			road.m_ItemType = (Item_Type)Random.Range((int)Item_Type.Item_Magnet, (int)Item_Type.Item_Multi + 1);
			// Matches the item's placed z, so RoleControl picks the item up when the hero's depth
			// on this road reaches 12.
			road.m_ItemDepth = ITEM_DEPTH;
			road.m_ItemObj = AddToRoad(road, "Prefabs/Item/" + road.m_ItemType, new Vector3(0f, 0.5f, ITEM_DEPTH), 0f);
		}

		m_RoadList.Add(road);
		return road;
	}

	GameObject AddToRoad(CreateRoadInfo road, string prefab, Vector3 pos, float yRotate)
	{
		// Prefab paths are built from enum names, e.g. "Prefabs/Section/" plus a SectionType name.
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(prefab, typeof(GameObject)));
		obj.transform.parent = road.m_Obj.transform;
		obj.transform.localPosition = pos;
		obj.transform.localRotation = Quaternion.AngleAxis(yRotate, Vector3.up);
		return obj;
	}

	void RemoveRoad(CreateRoadInfo road)
	{
		MonsterManager.m_pIns.RemoveMonster(road.m_Obj.name);
		// Pooled coins are children of the road, so they go back to SceneManager, which reparents
		// them, before Destroy would take them with the road.
		foreach (Coin coin in road.m_Obj.GetComponentsInChildren<Coin>())
		{
			SceneManager.m_pIns.RecycleGameObject(coin.gameObject);
		}
		GameObject.Destroy(road.m_Obj);
		m_RoadList.Remove(road);
	}
}

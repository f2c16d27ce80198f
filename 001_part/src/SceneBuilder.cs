using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A road as laid in the scene: its GameObject.
/// </summary>
public class CreateRoadInfo
{
	public GameObject m_Obj;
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
/// Builds the roads ahead of the hero and removes those left behind.
/// </summary>
public class SceneBuilder : MonoBehaviour
{
	public static SceneBuilder m_pIns = null;
	public CreateRoadInfo m_CurrentRoad;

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
	}

	public void ClearAllRoads()
	{
	}
}

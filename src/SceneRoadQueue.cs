using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Only the road counter is read or written; the shape queue, shape count and difficulty are held
/// but not used.
/// </summary>
public class SceneRoadQueue 
{
    private Queue<RoadShapeType> m_QueueShape=new Queue<RoadShapeType>();
    private int m_RoadNum;
    private int m_ShapeNum;

    private RoadHardLevel m_HardLevel = RoadHardLevel.ROAD_SIMPLE;
  
    public SceneRoadQueue()
    {
    }

    public void AddRoadNum()
    {
        m_RoadNum++;
    }
    public int GetRoadNum()
    {
        return m_RoadNum;
    }
}

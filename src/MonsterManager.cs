/*
 * Keeps a map from road name to the monster objects spawned on that road. CreateRoadMonster and
 * RespawnRoadMonster turn each position in a RoadInfo into a monster: they offset it by road
 * shape, pick a prefab by run distance, bind its MonsterControl to the road and register it
 * through addMonster. RemoveMonster destroys a road's group. getNextMonster and AttackMonster read
 * the entry for the current road to find and kill the nearest monster ahead. Awake must run before
 * any other call, because it creates the map and sets m_pIns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks spawned monsters by road name so a road's monsters can be destroyed together. Road names
/// must be unique.
/// </summary>
public class MonsterManager : MonoBehaviour {

    /// <summary>
    /// Keyed by the road GameObject's name; each list holds the root monster objects created for
    /// that road.
    /// </summary>
    public Dictionary<string, List<GameObject>> m_MonsterMap;
    public static MonsterManager m_pIns = null;

	/// <summary>
	/// The last instance to run Awake becomes m_pIns, and any call made before this runs finds the
	/// map null.
	/// </summary>
	void Awake ()
    {
        m_pIns = this;
		m_MonsterMap = new Dictionary<string, List<GameObject>>();
	}

    /// <summary>
    /// Only drops the references; the monster objects themselves are not destroyed here.
    /// </summary>
    public void  Clear()
    {
        m_MonsterMap.Clear();
    }

    /// <summary>
    /// The first monster for a key creates its list. The same object added twice is stored twice.
    /// </summary>
    private void addMonster(string key, GameObject obj)
    {
        if (m_MonsterMap.ContainsKey(key))
        {
            m_MonsterMap[key].Add(obj);
        }
        else
        {
            List<GameObject> m_List = new List<GameObject>();
            m_List.Add(obj);
            m_MonsterMap.Add(key, m_List);
        }
    }

    /// <summary>
    /// Destroys every monster on the road and removes its entry; an unknown key does nothing.
    /// </summary>
    public void RemoveMonster(string key)
    {
        if (!m_MonsterMap.ContainsKey(key))
        {
            return;
        }
        // Each slot is nulled after Destroy, and the key is removed only after the whole list is
        // processed.
        for (int i = 0; i < m_MonsterMap[key].Count; i++)
        {
            GameObject.Destroy(m_MonsterMap[key][i]);
            m_MonsterMap[key][i] = null;
        }
        m_MonsterMap.Remove(key);
    }

    /// <summary>
    /// One monster per entry in m_MonsterPosList; the z value is the distance along the road.
    /// </summary>
    public void CreateRoadMonster(GameObject road, RoadInfo info)
    {
        // An empty position list spawns nothing and creates no entry, so a later RemoveMonster for
        // that road does nothing.
        for (int i = 0; i < info.m_MonsterPosList.Count; i++)
        {
            Vector3 m_Pos = Vector3.zero;
            // Any other shape type leaves the y offset at 0.
            switch (info.m_shapeType)       //根据路的高低来调节怪物的Y轴坐标
            {
                case RoadShapeType.ROAD_LOW:
                    {
                        m_Pos = new Vector3(0, Common.Enemy_Low_Road_Y_Adjust, info.m_MonsterPosList[i]);
                        break;
                    }
                case RoadShapeType.ROAD_WALL:
                    {
                        m_Pos = new Vector3(0, Common.Enemy_Normal_Road_Y_Adjust, info.m_MonsterPosList[i]);
                        break;
                    }
                case RoadShapeType.ROAD_HIGH:
                    {
                        m_Pos = new Vector3(0, Common.Enemy_High_Road_Y_Adjust, info.m_MonsterPosList[i]);
                        break;
                    }
            }

            // The offset is rotated into the road's frame before the road position is added, so
            // monsters follow the road direction.
            m_Pos = road.transform.TransformDirection(m_Pos);
            m_Pos += road.transform.position;  //把Ghost放到路上
            // The road's local rotation becomes the spawned monster's world rotation.
            Quaternion m_Rotation = road.transform.localRotation;

            GameObject m_MonsterObj = null;

            // Skeletons only below 1000 distance, an even mix up to 3000, and bats only after
            // that.
            if (GameUIController.m_pIns.m_Distance < 1000.0f)
            {
                // Example: at distance 500 this is always prefab 0, at 1500 the random branch
                // runs, and from exactly 3000 on it is always prefab 1.
                m_MonsterObj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_MonsterArray[0], m_Pos, m_Rotation);       //Skeleton的生成
            }
            else if (GameUIController.m_pIns.m_Distance >= 1000.0f && GameUIController.m_pIns.m_Distance < 3000.0f)
            {
                // The integer overload excludes the upper bound, so ran is 0 or 1 and each prefab
                // is picked about half the time.
                int ran = UnityEngine.Random.Range(0, 2);
                int ObjNum = 0;
                if (ran == 0)
                {
                    ObjNum = 0;
                }
                else
                {
                    ObjNum = 1;
                }
                m_MonsterObj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_MonsterArray[ObjNum], m_Pos, m_Rotation);       
            }
            else
            {
                m_MonsterObj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_MonsterArray[1], m_Pos, m_Rotation);     //Bet的生成
            }

            // A prefab without MonsterControl is still named and registered, but it is never bound
            // to a road.
            MonsterControl m_monsCont = (MonsterControl)m_MonsterObj.GetComponentInChildren(typeof(MonsterControl));
            if (null != m_monsCont)
            {
                m_monsCont.SetRoadObject(road);
            }
            // The index suffix keeps names unique on one road, for example "Mons_Road3 _ 2".
            m_MonsterObj.name = "Mons_" + road.name + " _ " + i;

            addMonster(road.name, m_MonsterObj);
        }
    }

    /// <summary>
    /// Same as CreateRoadMonster, except the road's existing monsters are destroyed first so none
    /// are doubled.
    /// </summary>
    public void RespawnRoadMonster(GameObject road, RoadInfo info)
    {
        // Runs before spawning, so the new monsters reuse the same names and indices as the
        // destroyed ones.
        RemoveMonster(road.name);

        for (int i = 0; i < info.m_MonsterPosList.Count; i++)
        {
            Vector3 m_Pos = Vector3.zero;
            switch (info.m_shapeType)       //根据路的高低来调节怪物的Y轴坐标
            {
                case RoadShapeType.ROAD_LOW:
                    {
                        m_Pos = new Vector3(0, Common.Enemy_Low_Road_Y_Adjust, info.m_MonsterPosList[i]);
                        break;
                    }
                case RoadShapeType.ROAD_WALL:
                    {
                        m_Pos = new Vector3(0, Common.Enemy_Normal_Road_Y_Adjust, info.m_MonsterPosList[i]);
                        break;
                    }
                case RoadShapeType.ROAD_HIGH:
                    {
                        m_Pos = new Vector3(0, Common.Enemy_High_Road_Y_Adjust, info.m_MonsterPosList[i]);
                        break;
                    }
            }

            m_Pos = road.transform.TransformDirection(m_Pos);
            m_Pos += road.transform.position;
            Quaternion m_Rotation = road.transform.localRotation;


            GameObject m_MonsterObj = null;

            if (GameUIController.m_pIns.m_Distance < 1000.0f)
            {
                m_MonsterObj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_MonsterArray[0], m_Pos, m_Rotation);//Skeleton的生成
            }
            else if (GameUIController.m_pIns.m_Distance >= 1000.0f && GameUIController.m_pIns.m_Distance < 3000.0f)
            {
                int ran = UnityEngine.Random.Range(0, 2);
                int ObjNum = 0;
                if (ran == 0)
                {
                    ObjNum = 0;
                }
                else
                {
                    ObjNum = 1;
                }
                m_MonsterObj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_MonsterArray[ObjNum], m_Pos, m_Rotation);       //Skeleton与Bat随机生成   
            }
            else
            {
                m_MonsterObj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_MonsterArray[1], m_Pos, m_Rotation);     //Bet的生成
            }

            MonsterControl m_monsCont = (MonsterControl)m_MonsterObj.GetComponentInChildren(typeof(MonsterControl));
            if (null != m_monsCont)
            {
                m_monsCont.SetRoadObject(road);
            }
            m_MonsterObj.name = "Mons_" + road.name + " _ " + i;

            addMonster(road.name, m_MonsterObj);
            
        }
    }

    /// <summary>
    /// Returns the closest monster still ahead of the hero on the current road, or null; passed
    /// monsters have negative distance and are skipped.
    /// </summary>
    public GameObject getNextMonster()
    {
        // Starting at infinity lets the first monster ahead win. The strict comparison below keeps
        // the earlier monster on a tie.
        float minDistance = float.PositiveInfinity;
        GameObject monsterObj = null;
        
        foreach(KeyValuePair<string, List<GameObject>> pair in m_MonsterMap)
        {
            // Only the current road's list is searched, so monsters on other roads are never
            // returned.
            if(pair.Key != SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.name)
            {
                continue;
            }
            for (int i = 0; i < pair.Value.Count; i++)
            {
                MonsterControl monsCont = (MonsterControl)pair.Value[i].GetComponentInChildren(typeof(MonsterControl));
                if (null == monsCont)
                {
                    continue;
                }
                float monsterDistance = monsCont.RoleDistance();
                // A distance of exactly 0 still counts as ahead. Dead monsters are not filtered
                // here.
                if (monsterDistance < 0)
                {
                    continue;
                }
                if (monsterDistance < minDistance)
                {
                    minDistance = monsterDistance;
                    monsterObj = pair.Value[i];
                }
            }
        }
        return monsterObj;
    }

    public void AttackMonster()
    {
        // Counted on every call, even when nothing ends up being hit.
        TouchScreenInput.attNum++;
        GameObject m_MonsterObj = getNextMonster();
        if (null == m_MonsterObj)
        {
            return;
        }
        MonsterControl m_monsCont = (MonsterControl)m_MonsterObj.GetComponentInChildren(typeof(MonsterControl));
        if (null == m_monsCont)
        {
            return;
        }

        //角色可以攻击的情况下才可以攻击怪物「暂时屏蔽了受击」
        if (!m_monsCont.CanbeAttack())
        {
            return;
        }

        //当前攻击的怪物距离符合冲刺条件
        if (m_monsCont.DebugRoleDistance() < 13)
        {
            m_monsCont.BeAttack();
        }
    }
}

/*
 * Lazily created singleton that builds, in init, a table from SceneObj_ID to composite scene
 * objects, each listing its parts' prop kind, scale and position relative to the object's origin.
 * GetSceneObj returns the stored instance, shared by every caller, or null for an id that init did
 * not register.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneObjManager
{
    //赛换id的障碍表
    public int[] ROAD_END_OBJ = new int[] { 3,4,5,8,13 };


    private Dictionary<SceneObj_ID, SceneObj> m_ObjMap;

    private SceneObjManager()
    {
        m_ObjMap = new Dictionary<SceneObj_ID, SceneObj>();

        // init runs inside the constructor, so the table is full before GetSingleTon first
        // returns.
        init();
    }


    //单例
    private static SceneObjManager m_pIns = null;

    public static SceneObjManager GetSingleTon()
    {
        if (m_pIns == null)
        {
            m_pIns = new SceneObjManager();
        }
        return m_pIns;
    }

    public SceneObj GetSceneObj(SceneObj_ID id)
    {
        // Returns null rather than throwing for an id that was never added.
        if (m_ObjMap.ContainsKey(id) == false)
        {
            return null;
        }
        return m_ObjMap[id];
    }

    private void init()
    {
        //小型树木（可以撞开）
        SceneObj info = new SceneObj(SceneObj_ID.TREE_SMALL_1, 2);
        // The small tree is half size and sits at y -0.58, 0.33 forward, on top of a widened,
        // flattened stone at the base height of -1.5.
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TREE;
        info.m_ScaleArray[0] = new Vector3(0.5f, 0.5f, 0.5f);
        info.m_PosArray[0] = new Vector3(0, -0.58f, 0.33f);
        info.m_TypeArray[1] = SceneObj_Base_Type.OBJ_STONE2;
        info.m_ScaleArray[1] = new Vector3(1.2f, 0.8f, 1.2f);
        info.m_PosArray[1] = new Vector3(0, -1.5f, 0f);
        // Dictionary.Add throws if an id is added twice, so each id can appear only once in init.
        m_ObjMap.Add(info.m_ID, info);

        //中型树木（可以撞开）
        info = new SceneObj(SceneObj_ID.TREE_MIDDLE_1, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TREE;
        info.m_ScaleArray[0] = new Vector3(1f, 1f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        //大型树木
        info = new SceneObj(SceneObj_ID.TREE_LARGE_1, 2);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TREE;
        info.m_ScaleArray[0] = new Vector3(1f, 2f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        info.m_TypeArray[1] = SceneObj_Base_Type.OBJ_STONE2;
        info.m_ScaleArray[1] = new Vector3(1f, 2f, 1f);
        // A stone of the same stretched size sits 2.5 units behind the tree.
        info.m_PosArray[1] = new Vector3(0, -1.5f, -2.5f);
        m_ObjMap.Add(info.m_ID, info);

        info = new SceneObj(SceneObj_ID.TREE_LARGE_2, 2);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TREE;
        // Scaling x and z by -1 while keeping y equals a 180 degree turn about Y, so this tree is
        // the large tree facing the other way.
        info.m_ScaleArray[0] = new Vector3(
            -1f, 2f, -1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        info.m_TypeArray[1] = SceneObj_Base_Type.OBJ_STONE2;
        info.m_ScaleArray[1] = new Vector3(0.5f, 1f, 0.5f);
        // A half-size stone sits 1 unit to the right and 1.3 behind, slightly lower at -1.8.
        info.m_PosArray[1] = new Vector3(1f, -1.8f, -1.3f);
        m_ObjMap.Add(info.m_ID, info);

        info = new SceneObj(SceneObj_ID.TREE_LARGE_3, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TREE;
        // Negating only z mirrors the tree front to back, which also flips its handedness.
        info.m_ScaleArray[0] = new Vector3(1f, 2f, -1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        //小型石块
        info = new SceneObj(SceneObj_ID.STONE_SMALL_1, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE2;
        info.m_ScaleArray[0] = new Vector3(1f, 1f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);


        //中型石块
        info = new SceneObj(SceneObj_ID.STONE_MIDDLE_1, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE1;
        info.m_ScaleArray[0] = new Vector3(1f, 1f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        //大型石块
        info = new SceneObj(SceneObj_ID.STONE_LARGE_1, 2);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE1;
        info.m_ScaleArray[0] = new Vector3(1f, 1.5f, 1f);
        // Two stones stand side by side at x 0.8 and -1, each stretched to 1.5 in height.
        info.m_PosArray[0] = new Vector3(0.8f, -1.5f, 0f);
        info.m_TypeArray[1] = SceneObj_Base_Type.OBJ_STONE2;
        info.m_ScaleArray[1] = new Vector3(1f, 1.5f, 1f);
        info.m_PosArray[1] = new Vector3(-1f, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        info = new SceneObj(SceneObj_ID.STONE_LARGE_2, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE1;
        // A single stone widened to 1.5 in x and stretched to 1.5 in y.
        info.m_ScaleArray[0] = new Vector3(1.5f, 1.5f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        //火把
        info = new SceneObj(SceneObj_ID.TORCH_SMALL_1, 2);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_STONE2;
        info.m_ScaleArray[0] = new Vector3(1f, 1f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        info.m_TypeArray[1] = SceneObj_Base_Type.OBJ_TORCH;
        info.m_ScaleArray[1] = new Vector3(0.5f, 0.8f, 0.5f);
        // The torch sits 1 unit above its stone base, at -0.5 against the base's -1.5, at half
        // width.
        info.m_PosArray[1] = new Vector3(0f, -0.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        info = new SceneObj(SceneObj_ID.TORCH_MIDDLE_1, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_TORCH;
        info.m_ScaleArray[0] = new Vector3(1f, 1f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);

        //停留鸟
        info = new SceneObj(SceneObj_ID.BIRD_1, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_BIRD;
        info.m_ScaleArray[0] = new Vector3(1f, 1f, 1f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);


        //水晶
        info = new SceneObj(SceneObj_ID.CRYSTAL_1, 1);
        info.m_TypeArray[0] = SceneObj_Base_Type.OBJ_CRYSTAL;
        // The crystal is scaled by 1.2 on every axis.
        info.m_ScaleArray[0] = new Vector3(1.2f, 1.2f, 1.2f);
        info.m_PosArray[0] = new Vector3(0, -1.5f, 0f);
        m_ObjMap.Add(info.m_ID, info);
    }
}

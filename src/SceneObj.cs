/*
 * Defines the basic prop kinds and a composite scene object made of parallel arrays, where index i
 * of the type, scale and position arrays describes part i.
 */
using UnityEngine;

//对象的类型
public enum SceneObj_Base_Type
{
    OBJ_STONE1,
    OBJ_STONE2,
    OBJ_TREE,
    OBJ_TORCH,
    OBJ_BIRD,
    OBJ_CRYSTAL,
}

public class SceneObj  
{
    public SceneObj_ID m_ID;

    public int m_Num;

    public SceneObj_Base_Type[] m_TypeArray;

    //随机缩放比例
    public Vector3[] m_ScaleArray;

    //相对位置
    public Vector3[] m_PosArray;

    public SceneObj(SceneObj_ID id, int num)
    {
        m_ID = id;

        m_Num = num;

        // The constructor only allocates arrays of length num; until a caller fills a slot, its
        // type is OBJ_STONE1 and its vectors are zero.
        m_TypeArray = new SceneObj_Base_Type[num];

        m_ScaleArray = new Vector3[num];

        m_PosArray = new Vector3[num];
    }
}

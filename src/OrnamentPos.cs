/*
 * Records where one decoration goes: its position, ornament id and rotation about Y.
 */
using UnityEngine;

//装饰物品信息
public class OrnamentPos
{
    public Vector3 m_Pos=Vector3.zero;
    public OrnamentID m_ID = OrnamentID.ORNAMENT_01;
    public float m_YRotate;

    public OrnamentPos(Vector3 pos, OrnamentID id, float rotate)
    {
        m_Pos = pos;
        m_ID = id;
        m_YRotate = rotate;
    }
}

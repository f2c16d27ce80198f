/*
 * Keeps a shadow under the hero. Each LateUpdate it casts a ray down from one unit above the hero,
 * ignoring the coin layer, and places itself 0.1 above the hit point.
 */
using UnityEngine;



public class Shadow : MonoBehaviour {

    public static Shadow m_pIns;
    void Awake()
    {
        m_pIns = this;
    }
	
	// Update is called once per frame
	void LateUpdate ()
    {
        Vector3 m_Pos = RoleControl.m_pIns.transform.position;
        m_Pos += Vector3.up;
        RaycastHit hitInfo;
        int Layer_Mask = 1 << Common.COIN_LAYER;
        Layer_Mask = ~Layer_Mask;
        // If nothing is hit within 100 units, the shadow keeps its last position.
        if (Physics.Raycast(m_Pos, -Vector3.up, out hitInfo,100.0f, Layer_Mask))
        {
            transform.position = hitInfo.point + new Vector3(0, 0.1f, 0);
        }

	}
    
    /// <summary>
    /// 当角色处于冲刺状态时，关闭角色阴影，当角色冲刺状态结束 开放角色阴影
    /// </summary>
    /// <param name="able"></param>
    public void SetRenderEnable(bool able)
    {
        renderer.enabled = able;
    }
}

using UnityEngine;

public class SkyDoom : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
        Vector3 m_Pos = RoleControl.m_pIns.transform.position;
        // Follows the hero on x and z only, keeping the dome at a fixed height.
        transform.position = new Vector3(m_Pos.x, -2.0f, m_Pos.z);
	}
}

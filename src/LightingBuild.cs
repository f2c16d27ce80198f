/*
 * Every three seconds, spawns the first prefab in PrefabInterface's effect list at the hero and
 * parents it to the hero. It is then shifted in the hero's local space: 10 up, 35 forward and a
 * random amount sideways.
 */
using UnityEngine;

public class LightingBuild : MonoBehaviour {

    private float m_Timer = 0;

    public GameObject Camera;
	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
    void Update()
    {
        m_Timer += Time.deltaTime;
        if (m_Timer > 3.0f)
        {
            m_Timer = 0;
            Vector3 m_Pos = RoleControl.m_pIns.gameObject.transform.position;
            GameObject pp = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_EffectList[0], m_Pos, Quaternion.identity);
            pp.transform.parent = RoleControl.m_pIns.gameObject.transform;

            // Both bounds are ints, so the int overload of Random.Range runs and the sideways
            // offset is a whole number from -15 to 14.
            float random = UnityEngine.Random.Range(-15,15);
            pp.transform.localPosition += new Vector3(random, 10.0f, 35.0f);
        }
    }
}

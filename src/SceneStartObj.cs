/*
 * Controls the opening scene's objects and its breakable door. Awake publishes the instance in
 * m_pIns, and Start records each door piece's local pose. PlayAnimDoorBreak plays the break once,
 * and ResetAnimDoorBreak stops the animation and puts the pieces back, which needs Start to have
 * filled the saved arrays first.
 */
using UnityEngine;

public class SceneStartObj : MonoBehaviour
{
    public GameObject m_StartObj;
    public GameObject[] m_StartRoad;
    public GameObject m_StartRoadSceneObj;
    public GameObject m_StartFirstObj;

    public Animation m_DoorAnim;
    public GameObject[] m_DoorArray;
    private Vector3[] m_PosArray;
    private Quaternion[] m_RotationArr;

    public static SceneStartObj m_pIns = null;

    void Awake()
    {
        // Awake runs before any Start in the scene, so other scripts can reach m_pIns from their
        // own Start.
        m_pIns = this;
    }

    // Use this for initialization
    void Start()
    {
        m_PosArray = new Vector3[m_DoorArray.Length];
        m_RotationArr = new Quaternion[m_DoorArray.Length];
        for (int i = 0; i < m_DoorArray.Length; i++)
        {
            // The saved arrays follow m_DoorArray index for index, which is what the reset loop
            // relies on.
            m_PosArray[i] = m_DoorArray[i].transform.localPosition;
            m_RotationArr[i] = m_DoorArray[i].transform.localRotation;
        }
    }

    public void SetActive(bool able)
    {
        // SetActiveRecursively switches the whole hierarchy under each object, not just its root.
        m_StartObj.SetActiveRecursively(able);
        for (int i = 0; i < m_StartRoad.Length; i++)
        {
            m_StartRoad[i].SetActiveRecursively(able);
        }
        m_StartRoadSceneObj.SetActiveRecursively(able);
    }

    //-----------------------------------------

    //初始关卡的第一段路
    public void SetFirstRoadActive(bool able)
    {
        // Only drawing is toggled; the object stays active, so its colliders and scripts keep
        // running.
        m_StartFirstObj.renderer.enabled = able;
    }

    public void PlayAnimDoorBreak()
    {
        // WrapMode.Once plays the clip a single time instead of looping it.
        m_DoorAnim["DoorBreak"].wrapMode = WrapMode.Once;
        m_DoorAnim.Play("DoorBreak");
    }

    public void ResetAnimDoorBreak()
    {
        m_DoorAnim.Stop();
        for (int i = 0; i < m_DoorArray.Length; i++)
        {
            m_DoorArray[i].transform.localPosition = m_PosArray[i];
            m_DoorArray[i].transform.localRotation = m_RotationArr[i];
        }
    }
}

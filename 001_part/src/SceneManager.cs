using UnityEngine;

/// <summary>
/// Keeps the coins of the roads in a pool.
/// </summary>
public class SceneManager : MonoBehaviour
{
	public static SceneManager m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public void RecycleGameObject(GameObject obj)
	{
		obj.SetActiveRecursively(false);
	}
}

using UnityEngine;

/// <summary>
/// A tap on the play area makes the hero attack.
/// </summary>
public class TouchScreenInput : MonoBehaviour
{
	public static TouchScreenInput m_pIns = null;
	public static int attNum;
	public static string ttt = string.Empty;
	public bool m_bStart;

	void Awake()
	{
		m_pIns = this;
	}

	public void Reset()
	{
		m_bStart = false;
	}
}

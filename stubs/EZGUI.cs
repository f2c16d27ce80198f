// Stand-in for the EZGUI widgets the menus use: texts, the panel manager, bars, sliders, radio
// buttons, buttons and the scroll list. Nothing is drawn; each keeps the state the game sets.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string Text = string.Empty;
}

// Shows one child panel at a time; it starts on its initial panel.
public class UIPanelManager : MonoBehaviour
{
    public string initialPanel = "InitPanel";
    public GameObject CurrentPanel;

    void Awake()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == initialPanel);
            if (child.name == initialPanel) CurrentPanel = child.gameObject;
        }
    }

    public void BringIn(string panelName)
    {
        Transform panel = transform.Find(panelName);
        if (panel == null)
        {
            Debug.LogWarning("no panel " + panelName);
            return;
        }
        if (CurrentPanel != null) CurrentPanel.SetActive(false);
        CurrentPanel = panel.gameObject;
        CurrentPanel.SetActive(true);
    }
}

public class UIProgressBar : MonoBehaviour
{
    public float Value;
}

// Moving the slider calls methodToInvoke on scriptWithMethodToInvoke.
public class UISlider : MonoBehaviour
{
    public float Value;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;

    public void Slide(float value)
    {
        Value = value;
        if (scriptWithMethodToInvoke != null) PlayerLoop.Call(scriptWithMethodToInvoke, methodToInvoke, null);
    }
}

public class UIRadioBtn : MonoBehaviour
{
    public int State;
    public void SetState(int s) { State = s; }
}

// A tap calls methodToInvoke on scriptWithMethodToInvoke.
public class UIButton : MonoBehaviour
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;

    public void Tap() { PlayerLoop.Call(scriptWithMethodToInvoke, methodToInvoke, null); }
}

public class UIListItem : MonoBehaviour
{
}

public class UIScrollList : MonoBehaviour
{
    public float ScrollPosition;
    public void ScrollListTo(float pos) { ScrollPosition = pos; }
}

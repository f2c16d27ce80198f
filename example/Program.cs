// The start: does what Unity does for the scene. It builds the scene, wakes it, draws the first
// frame, then reads commands from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Main calls Start once, then hands each input line to Execute; nearly every command that changes
/// the game runs one or more frames, so its effects are visible to the next "show".
/// </summary>
public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        // HasQuit is tested before ReadLine, so after "quit" no further line is read; the loop
        // also ends when standard input closes and ReadLine returns null.
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>
    /// The order matters: the scene's objects must exist before PlayerLoop.Load wakes them, and the
    /// first Frame runs only after that.
    /// </summary>
    public static void Start()
    {
        Scene.Build();
        PlayerLoop.Load();
        PlayerLoop.Frame();
    }

    public static void Execute(string line)
    {
        // At most three words are kept, so the third keeps the rest of the line: "type Name hello
        // world" gives arg "Name" and text "hello world".
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line does nothing.
        if (words.Length == 0) return;
        // With no argument, arg is the empty string.
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            // A button is looked up by its name or its invoked method; if none can be tapped, no
            // frame runs.
            case "tap":
                UIButton button = FindButton(arg);
                if (button == null)
                {
                    Console.WriteLine("no button " + arg);
                    return;
                }
                button.Tap();
                PlayerLoop.Frame();
                break;
            case "touch":
                // Unlike "tap", this presses the screen through Input and hits no particular
                // button.
                Input.Tap();
                PlayerLoop.Frame();
                break;
            case "swipe":
                // The distance defaults to 300 pixels and is parsed invariantly, so "swipe left
                // 150.5" needs a dot.
                Swipe(arg, words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 300f);
                break;
            case "key":
                // Enum.Parse is called without ignoreCase, so the word must match a KeyCode name
                // in exact case.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                PlayerLoop.Frame();
                break;
            case "focus":
                // bool.Parse accepts "true" or "false" in any case; the value goes to every
                // OnApplicationFocus handler that PlayerLoop.Broadcast reaches.
                PlayerLoop.Broadcast("OnApplicationFocus", bool.Parse(arg));
                PlayerLoop.Frame();
                break;
            case "type":
                // A slider is checked first, so an object with both a UISlider and a SpriteText is
                // slid. The text goes straight into the field and no frame is run.
                GameObject field = GameObject.Find(arg);
                string text = words.Length > 2 ? words[2] : string.Empty;
                if (field != null && field.GetComponent<UISlider>() != null)
                {
                    field.GetComponent<UISlider>().Slide(float.Parse(text, CultureInfo.InvariantCulture));
                }
                else if (field != null && field.GetComponent<SpriteText>() != null)
                {
                    field.GetComponent<SpriteText>().Text = text;
                }
                else
                {
                    Console.WriteLine("no text field " + arg);
                }
                break;
            case "wait":
                // The parsed number is handed to PlayerLoop.Run, which advances the game itself.
                PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                // Show only reads the scene; no frame is run.
                Console.Write(Show());
                break;
            case "quit":
                // Quitting sets the flag that Main tests before reading the next line.
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    // A finger put down mid-screen, moved that far that way over three frames, and lifted.
    static void Swipe(string way, float pixels)
    {
        // Only "up", "left" and "right" are known; any other word gives a zero step.
        Vector3 step = way == "up" ? Vector3.up : way == "left" ? -Vector3.right : way == "right" ? Vector3.right : Vector3.zero;
        if (step == Vector3.zero)
        {
            Console.WriteLine("no swipe " + way);
            return;
        }
        // The finger starts at (240, 400). For "swipe up 300" it moves to y = 500, 600 and 700,
        // one third of the distance per frame.
        Vector3 at = new Vector3(240f, 400f, 0f);
        // A frame between the press and the first move lets the touch-down be seen on its own.
        Input.Press(at);
        PlayerLoop.Frame();
        for (int i = 1; i <= 3; i++)
        {
            Input.Move(at + step * (pixels * i / 3f));
            PlayerLoop.Frame();
        }
        // The lift gets its own frame too, so the release is handled.
        Input.Release();
        PlayerLoop.Frame();
    }

    // A button of the scene by its name, or one that invokes this method, that a finger can tap:
    // shown, its collider on, and no shown cover over it.
    static UIButton FindButton(string name)
    {
        // The first match in FindObjectsOfType's order is returned.
        foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>())
        {
            GameObject cover;
            // Covers is keyed by button name; a cover blocks only while it is active in the
            // hierarchy.
            bool covered = Scene.Covers.TryGetValue(b.name, out cover) && cover.activeInHierarchy;
            // A button with no renderer or no collider is not excluded for that.
            if ((b.name == name || b.methodToInvoke == name) && (b.renderer == null || b.renderer.enabled) && (b.gameObject.collider == null || b.gameObject.collider.enabled) && !covered) return b;
        }
        return null;
    }

    static bool OnScreen(SpriteText text)
    {
        // A text counts as on screen only when it is non-empty, active in the hierarchy, and its
        // renderer is enabled.
        return text != null && text.Text != string.Empty && text.gameObject.activeInHierarchy && text.renderer.enabled;
    }

    // The screen, as lines: the panel, the texts shown, the dialogs shown, the tutorial's tip, the
    // road and the hero.
    public static string Show()
    {
        GameUIController ui = GameUIController.m_pIns;
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("panel " + ui.m_PanelManager.CurrentPanel.name);
        // Reflection walks GameUIController's public instance fields: a single SpriteText prints
        // as "name = text", an array element as "name[i] = text".
        foreach (FieldInfo f in typeof(GameUIController).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = f.GetValue(ui);
            SpriteText text = value as SpriteText;
            if (OnScreen(text)) sb.AppendLine(f.Name + " = " + text.Text);
            SpriteText[] texts = value as SpriteText[];
            for (int i = 0; texts != null && i < texts.Length; i++)
            {
                if (OnScreen(texts[i])) sb.AppendLine(f.Name + "[" + i + "] = " + texts[i].Text);
            }
        }
        // In a second pass, only fields that Scene.IsDialog accepts are checked, as either one
        // GameObject or an array, so an open element prints as "open IAPTips[5]".
        foreach (FieldInfo f in typeof(GameUIController).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!Scene.IsDialog(f.Name)) continue;
            GameObject dialog = f.GetValue(ui) as GameObject;
            if (dialog != null && dialog.activeInHierarchy) sb.AppendLine("open " + f.Name);
            GameObject[] dialogs = f.GetValue(ui) as GameObject[];
            for (int i = 0; dialogs != null && i < dialogs.Length; i++)
            {
                if (dialogs[i].activeInHierarchy) sb.AppendLine("open " + f.Name + "[" + i + "]");
            }
        }
        for (int i = 0; i < TutorialManager.m_pIns.m_TipArray.Length; i++)
        {
            // The tip's name is its TUTORIAL_MESSAGE name, lowercased, with its first nine
            // characters dropped. This needs m_TipArray to be in that enum's order.
            if (TutorialManager.m_pIns.m_TipArray[i].activeInHierarchy) sb.AppendLine("tip " + ((TUTORIAL_MESSAGE)i).ToString().Substring(9).ToLowerInvariant());
        }
        CreateRoadInfo road = SceneBuilder.m_pIns.GetCurrentRoad();
        string panel = ui.m_PanelManager.CurrentPanel.name;
        // The road line is printed only on the main or pause panel.
        if (road != null && (panel == "MainPanel" || panel == "PausePanel"))
        {
            // Both sides are tested; "both" is printed when both are allowed.
            bool left = SceneBuilder.CanTurn(road.m_Turn, true), right = SceneBuilder.CanTurn(road.m_Turn, false);
            // The turn window is the road's turn depth plus the turn's min and max z; all decimals
            // are rounded to two places.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "road {0} at={1:0.##} obstacle={2:0.##} turn={3} window={4:0.##}-{5:0.##}",
                road.m_Obj.name, RoleControl.m_pIns.RoadDepth(), road.m_Block.m_Depth,
                left && right ? "both" : left ? "left" : "right", road.m_TurnDepth + road.m_Turn.m_turnMin.z, road.m_TurnDepth + road.m_Turn.m_turnMax.z));
        }
        int hp = 0;
        // hp is the number of blood icons whose renderer is enabled.
        foreach (GameObject blood in ui.m_Bloods) if (blood.renderer.enabled) hp++;
        // fever comes from the progress bar and boss from the death hurting bar.
        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "hero distance={0:0.##} hp={1} fever={2:0.##} boss={3:0.##} dead={4} dash={5} air={6}",
            ui.m_Distance, hp, ui.m_ProgressBar.Value, ui.m_DeathHurtingBar.Value, RoleControl.m_pIns.m_bDead, RoleControl.m_pIns.m_bDash, RoleControl.m_pIns.IsInAir()));
        return sb.ToString();
    }
}

// The player's commands: each line read is one command that feeds the input or shows the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns text command lines into simulated play: Run splits a line into a command word and its
/// argument and dispatches on the word. Buttons and tap targets are looked up by name among the
/// objects of Host.AllObjects that are active at that moment, and placed on screen through a camera
/// on their layer. Touches are fed as mouse down and up through Input.SetMouse, with Host.Run or
/// Host.Step called between them. Look prints a summary of what is active and visible.
/// </summary>
public static class Commands
{
    /// <summary>
    /// This is one frame at 30 per second; each input change is followed by a step of this length.
    /// </summary>
    const float Frame = 1f / 30f;

    // Runs one command line; false when the player should stop.
    public static bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return true;
        // arg keeps everything after the first space, inner spaces included, for names and typed
        // text, while args splits it into words for numbers. For example, "hold Play Button 2"
        // gives arg "Play Button 2" and args Play, Button, 2.
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "wait":
                Host.Run(Number(args, 0));
                break;
            case "press":
                Press(arg);
                break;
            case "tap":
                Tap(arg);
                break;
            case "hold":
                // The last space separates the seconds from the name, so names may contain spaces:
                // "hold Play Button 2" holds "Play Button" for 2 seconds, read from the last entry
                // of args.
                int last = arg.LastIndexOf(' ');
                if (last < 0)
                    Console.WriteLine("hold <button> <seconds>");
                else
                    Hold(arg.Substring(0, last).Trim(), Number(args, args.Length - 1));
                break;
            case "drag":
                Drag(Number(args, 0), Number(args, 1));
                break;
            case "type":
            case "enter":
                // Both commands need an open keyboard, and both step a frame even when none is
                // open.
                TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
                if (keyboard == null)
                    Console.WriteLine("no keyboard is open");
                else if (command == "type")
                    keyboard.Type(arg);
                else
                    keyboard.Enter();
                Host.Step(Frame);
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                Host.Step(Frame);
                break;
            case "gps":
                // "gps off" clears the location; otherwise exactly two words are needed. Because
                // Number gives 0 for a word it can't parse, "gps a b" prints the error and then
                // sets 0, 0.
                if (arg == "off")
                    Input.location.SetNone();
                else if (args.Length == 2)
                    Input.location.SetDevice(Number(args, 0), Number(args, 1));
                else
                    Console.WriteLine("gps <latitude> <longitude>, or gps off");
                break;
            case "look":
                Look();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + command + " (wait, press, tap, hold, drag, type, enter, back, gps, look, quit)");
                break;
        }
        return true;
    }

    /// <summary>
    /// Parses with the invariant culture, so 1.5 reads the same on any locale. A missing or bad
    /// value prints a message and gives 0, so a bare "wait" passes 0 to Host.Run.
    /// </summary>
    static float Number(string[] args, int i)
    {
        float value;
        if (i < args.Length && float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return value;
        Console.WriteLine("expected a number");
        return 0f;
    }

    static List<GameObject> Active()
    {
        // Builds a fresh list on each call, so every lookup sees objects enabled or disabled by
        // the frames run before it.
        return Host.AllObjects.Where(go => go.activeInHierarchy).ToList();
    }

    // The active, enabled button of that name that shows on the screen; else says why not and gives null.
    static tk2dButton ShownButton(string name)
    {
        // Candidates are active objects of that name with an enabled tk2dButton, and the first one
        // on screen wins. The messages below tell apart three cases: a candidate that is off
        // screen, a button of that name among all objects that is inactive or disabled, and no
        // such button at all.
        List<tk2dButton> buttons = Active().Where(go => go.name == name).Select(go => go.GetComponent<tk2dButton>())
            .Where(b => b != null && b.enabled).ToList();
        tk2dButton button = buttons.FirstOrDefault(b => OnScreen(b.gameObject));
        if (button == null && buttons.Count > 0)
            Console.WriteLine(name + " is off screen");
        else if (button == null)
        {
            bool exists = Host.AllObjects.Any(go => go.name == name && go.GetComponent<tk2dButton>() != null);
            Console.WriteLine(exists ? name + " is not active or is off" : "no button " + name);
        }
        return button;
    }

    // Presses the button of that name that shows on the screen, then runs a frame.
    static void Press(string name)
    {
        tk2dButton button = ShownButton(name);
        if (button == null)
            return;
        button.Press();
        Host.Step(Frame);
    }

    // Holds a finger down on the button of that name that shows on the screen while the game runs that long, then
    // lifts it and runs a frame.
    static void Hold(string name, float seconds)
    {
        tk2dButton button = ShownButton(name);
        if (button != null)
            Touch(button.gameObject, seconds);
    }

    // The camera an object shows through: an enabled camera on its layer, else Camera.main.
    static Camera CameraFor(GameObject target)
    {
        foreach (GameObject go in Active())
        {
            Camera camera = go.GetComponent<Camera>();
            // Takes the first match in Host.AllObjects order; the Camera.main fallback can be
            // null.
            if (camera != null && camera.enabled && go.layer == target.layer)
                return camera;
        }
        return Camera.main;
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        Camera camera = CameraFor(go);
        Collider collider = go.GetComponent<Collider>();
        // Aims at the centre of the collider's bounds when there is a collider, else at the
        // transform position. With no camera the point is (0, 0, 0), which OnScreen counts as on
        // screen.
        Vector3 world = collider != null ? collider.bounds.center : go.transform.position;
        return camera != null ? camera.WorldToScreenPoint(world) : Vector3.zero;
    }

    // Taps the screen where the object shows (the n-th active one of that name for "<name> #n"): down for a frame,
    // then up for a frame.
    static void Tap(string name)
    {
        int nth = 1;
        int hash = name.LastIndexOf(" #", StringComparison.Ordinal);
        // "Coin #3" gives name Coin and nth 3, so the third active Coin is taken. When the text
        // after # is not an integer, TryParse leaves nth at 0, the else sets it back to 1, and the
        // whole text stays the name.
        if (hash >= 0 && int.TryParse(name.Substring(hash + 2), out nth))
            name = name.Substring(0, hash).Trim();
        else
            nth = 1;
        GameObject target = Active().Where(go => go.name == name).Skip(nth - 1).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine(nth > 1 ? "no active " + name + " #" + nth : "nothing active named " + name);
            return;
        }
        Touch(target, Frame);
    }

    // A finger down where the object shows while the game runs that long, then up for a frame.
    static void Touch(GameObject target, float seconds)
    {
        Vector3 point = ScreenPoint(target);
        // WorldToScreenPoint puts the depth from the camera in z, so z is cleared before the point
        // is used as a mouse position.
        point.z = 0f;
        Input.SetMouse(point, true);
        // The button stays down across Host.Run, and the release gets a step of its own, so a tap
        // is down for one frame and up for one.
        Host.Run(seconds);
        Input.SetMouse(point, false);
        Host.Step(Frame);
    }

    // Drags from the middle of the screen by (dx, dy) pixels over ten frames, then lets go.
    static void Drag(float dx, float dy)
    {
        // This takes twelve steps in all: one down at the centre, ten moves of a tenth of the
        // offset each (dx 100 gives 10, 20, ... 100), then the release at the end point.
        Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Input.SetMouse(start, true);
        Host.Step(Frame);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMouse(start + new Vector3(dx * i / 10f, dy * i / 10f, 0f), true);
            Host.Step(Frame);
        }
        Input.SetMouse(start + new Vector3(dx, dy, 0f), false);
        Host.Step(Frame);
    }

    public static bool OnScreen(GameObject go)
    {
        Vector3 p = ScreenPoint(go);
        // Points on either edge count as on screen, and z plays no part.
        return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
    }

    static string OneLine(string text)
    {
        // Null prints as empty, and line breaks become " / " so each entry stays on one console
        // line.
        return (text ?? "").Replace("\n", " / ");
    }

    // Prints what the screen shows: texts, buttons, popups, faded sprites, coins, states and objectives.
    static void Look()
    {
        List<GameObject> active = Active();
        Console.WriteLine("Scene: " + Application.loadedLevelName);

        List<GUIPopup> popups = active.Select(go => go.GetComponent<GUIPopup>()).Where(p => p != null).ToList();
        foreach (GUIPopup popup in popups)
            Console.WriteLine("Popup " + popup.name + ": " + OneLine(popup.titleTextMesh.text) + " - " + OneLine(popup.textTextMesh.text));

        int hidden = 0;
        Console.WriteLine("Texts:");
        foreach (GameObject go in active)
        {
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            // Disabled or empty texts are skipped, and texts off screen are only counted.
            if (text == null || !text.enabled || string.IsNullOrEmpty(text.text))
                continue;
            if (OnScreen(go))
                Console.WriteLine("  " + go.name + ": " + OneLine(text.text));
            else
                hidden++;
        }
        if (hidden > 0)
            Console.WriteLine("  (" + hidden + " more off screen)");

        List<string> buttons = new List<string>();
        List<string> offScreen = new List<string>();
        foreach (GameObject go in active)
        {
            tk2dButton button = go.GetComponent<tk2dButton>();
            if (button != null && button.enabled)
                (OnScreen(go) ? buttons : offScreen).Add(go.name);
        }
        Console.WriteLine("Buttons: " + string.Join(", ", buttons));
        if (offScreen.Count > 0)
            Console.WriteLine("Buttons off screen: " + string.Join(", ", offScreen));

        List<string> faded = new List<string>();
        foreach (GameObject go in active)
        {
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            // Any active sprite with alpha below 1 is listed, on screen or not, with its alpha to
            // two decimals.
            if (sprite != null && sprite.color.a < 1f)
                faded.Add(go.name + " " + sprite.color.a.ToString("0.00", CultureInfo.InvariantCulture));
        }
        if (faded.Count > 0)
            Console.WriteLine("Faded: " + string.Join(", ", faded));

        foreach (GameObject go in active)
        {
            foreach (StateMachineBehaviourEx machine in go.GetComponents<StateMachineBehaviourEx>())
            {
                string type = machine.GetType().Name;
                // Only enabled machines whose type name starts with GUI, or GameCameraBehaviour
                // ones, are printed.
                if (machine.enabled && (type.StartsWith("GUI") || machine is GameCameraBehaviour))
                    Console.WriteLine("State " + type + ": " + machine.currentState);
            }
        }

        Camera main = Camera.main;
        if (main != null)
            Console.WriteLine("Camera " + main.name + ": at " + main.transform.position.x.ToString("0", CultureInfo.InvariantCulture) + ", "
                + main.transform.position.y.ToString("0", CultureInfo.InvariantCulture) + ", size " + main.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));

        // Only the first active Mission is shown, and the Objectives header prints even when its
        // list is null.
        Mission mission = active.Select(go => go.GetComponent<Mission>()).FirstOrDefault(m => m != null);
        if (mission != null)
        {
            Console.WriteLine("Coins: " + mission.coinsAvailable + " (minted " + mission.coinsMinted + ")");
            Console.WriteLine("Objectives:");
            if (mission.objectives != null)
            {
                foreach (Objective objective in mission.objectives)
                    Console.WriteLine("  [" + objective.state + "] " + OneLine(objective.GetPrimaryText()) + " - " + OneLine(objective.GetSecondaryText()));
            }
        }
    }
}

/*
 * Drives the engine from text commands. Start registers the scenes and loads the first one. Run
 * parses a line into input held for some frames, a teleport, a button click or a printout. Axes
 * are set, Engine.Frame is run, and the axes are set back to zero, so one command's input does not
 * leak into the next. ended is raised by the quit command, or by Application.quitRequested after
 * any frame, and Frames stops once it is set. A bad argument ends only that command, with a
 * printed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The commands that play the game: each line runs frames, presses, walks, looks or shows.
/// </summary>
public static class Shell
{
    /// <summary>
    /// Program's read loop stops once this is true.
    /// </summary>
    public static bool ended;

    public static void Start(int scene)
    {
        Scenes.Register();
        // Both flags are reset so a fresh Start begins with no quit pending.
        ended = Application.quitRequested = false;
        Engine.Load(scene);
    }

    /// <summary>
    /// The first match in load order wins for duplicate names, and null means no match.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    static GameObject Player => Engine.Objects.FirstOrDefault(o => o.CompareTag("Player"));

    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait": Frames(Seconds(words[1])); break;
                // The key counts for one frame only, because Engine.Frame clears it at the frame's
                // end. Parsing ignores case, so "press e" works.
                case "press": Input.Press(Enum.Parse<KeyCode>(words[1], true)); Frames(1); break;
                case "walk": Walk(words[1], Seconds(words[2])); break;
                case "look": Look(Target(words[1])); break;
                case "goto": Goto(Target(words[1])); break;
                case "click": Click(words[1]); break;
                case "choose": Target(words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(words[2]); break;
                case "load": Engine.Load(int.Parse(words[1])); break;
                case "show": Show(); break;
                case "quit": ended = true; break;
                default: Engine.Print($"unknown command: {line}"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            Engine.Print($"can't do '{line}': {e.Message}");
        }
    }

    /// <summary>
    /// Seconds become whole frames of 0.02: "1" gives 50, "0.03" gives 1.5 and so 2, and "0.01"
    /// gives 0.5, which Math.Round takes to the even 0. The invariant culture keeps "." as the
    /// decimal point.
    /// </summary>
    static int Seconds(string text) => (int)Math.Round(float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) / Engine.Step);

    static GameObject Target(string name) => Find(name) ?? throw new ArgumentException($"no object named {name}");

    static void Frames(int count)
    {
        for (int i = 0; i < count && !ended; i++)
        {
            Engine.Frame();
            ended = Application.quitRequested;
        }
    }

    static void Walk(string direction, int frames)
    {
        string axis = direction == "left" || direction == "right" ? "Horizontal" : "Vertical";
        // An unknown direction throws before any axis is set, so no frames run.
        float value = direction == "forward" || direction == "right" ? 1 : direction == "back" || direction == "left" ? -1 : throw new ArgumentException($"no direction {direction}");
        Input.SetAxis(axis, value);
        Frames(frames);
        Input.SetAxis(axis, 0);
    }

    // Turns the view through the mouse axes for one frame, so PlayerMovement does the turning.
    static void Look(GameObject target)
    {
        PlayerMovement movement = Player?.GetComponent<PlayerMovement>();
        if (movement == null) throw new ArgumentException("no player here");
        (float yaw, float pitch) = View(movement.playerCamera.transform.forward);
        (float toYaw, float toPitch) = View(target.transform.position - movement.playerCamera.transform.position);
        // Wraps the difference into -180..180 so the turn takes the short way: yaw 170 to toYaw
        // -170 gives (-340 + 540) % 360 - 180 = 20.
        float turn = ((toYaw - yaw) % 360 + 540) % 360 - 180;
        // The axes hold the degree differences divided by mouseSensitivity for a single frame.
        // Since pitch grows downwards, pitch - toPitch is positive when the target is above.
        Input.SetAxis("Mouse X", turn / movement.mouseSensitivity);
        Input.SetAxis("Mouse Y", (pitch - toPitch) / movement.mouseSensitivity);
        Frames(1);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
    }

    // Yaw from the z axis towards x, pitch positive downwards, as PlayerMovement counts them.
    static (float yaw, float pitch) View(Vector3 direction)
    {
        Vector3 d = direction.normalized;
        // Facing +x gives yaw 90; straight up gives pitch -90. The clamp keeps rounding just past
        // 1 from sending Asin out of range.
        return ((float)(Math.Atan2(d.x, d.z) * Mathf.Rad2Deg), (float)(-Math.Asin(Mathf.Clamp(d.y, -1, 1)) * Mathf.Rad2Deg));
    }

    static void Goto(GameObject target)
    {
        GameObject player = Player ?? throw new ArgumentException("no player here");
        Vector3 to = target.transform.position;
        // Only x and z move onto the target, and the height is kept. The following frame lets
        // triggers at the new spot fire.
        player.transform.position = new Vector3(to.x, player.transform.position.y, to.z);
        Frames(1);
    }

    static void Click(string name)
    {
        Button button = Target(name).GetComponent<Button>();
        // Only a shown, enabled button can be clicked. Its onClick is invoked directly, then one
        // frame runs.
        if (button == null || !button.isActiveAndEnabled) throw new ArgumentException($"{name} is not a button shown");
        button.onClick.Invoke();
        Frames(1);
    }

    static void Show()
    {
        Engine.Print($"scene {Engine.sceneIndex} {Engine.scenes[Engine.sceneIndex].name}, {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}, cursor {Cursor.lockState}{(Cursor.visible ? "" : " hidden")}");
        GameObject player = Player;
        if (player != null)
        {
            (float yaw, float pitch) = View(player.GetComponentInChildren<Camera>().transform.forward);
            // Adding 0f turns a negative zero into 0, so it prints without a minus sign.
            Engine.Print($"player at {player.transform.position}, view yaw {yaw + 0f:0} pitch {pitch + 0f:0}");
        }
        // Prints one line for each object active in the hierarchy, in load order, listing only the
        // parts it has.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            List<string> parts = new List<string>();
            if (o.GetComponent<Renderer>() != null || o.GetComponent<Collider>() != null) parts.Add($"at {o.transform.position}");
            if (o.transform is RectTransform rect) parts.Add($"at {rect.anchoredPosition}");
            // Newlines become " / " so each object stays on one line.
            if (o.GetComponent<TMP_Text>() is TMP_Text text) parts.Add($"text \"{text.text.Replace("\n", " / ")}\" alpha {text.color.a:0.##}");
            if (o.GetComponent<Image>() is Image image) parts.Add($"image alpha {image.color.a:0.##}");
            if (o.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) parts.Add($"value {dropdown.value}");
            // A material with the _EMISSION keyword is marked "lit".
            if (o.GetComponent<Renderer>()?.material is Material m) parts.Add($"material {m.name}{(m.keywords.Contains("_EMISSION") ? " lit" : "")}");
            if (o.GetComponent<Animator>() is Animator a && a.triggers.Count > 0) parts.Add($"animator {a.triggers.Last()}");
            if (o.GetComponent<Rigidbody>() is Rigidbody body && body.isKinematic) parts.Add("frozen");
            foreach (AudioSource s in o.GetComponents<AudioSource>())
            {
                if (s.isPlaying) parts.Add($"playing {s.clip.name}");
                if (s.shots.Count > 0) parts.Add($"{s.shots.Count} one-shots, last {s.shots.Last().clip.name}");
            }
            Engine.Print($"  {o.name}{(parts.Count > 0 ? ": " : "")}{string.Join(", ", parts)}");
        }
    }
}

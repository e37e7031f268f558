/*
 * Registers the game's scene builders with the engine, and supplies the small factories the level
 * builders use for objects, colliders, sounds and UI. Register fills Engine.scenes in order, so a
 * scene's position is the index Engine.Load and Shell take: 0 menu, 1 Level1, 2 Level2, 3 credits,
 * 4 dropdown sample. Each builder runs inside Engine.Load, after the old objects are cleared and
 * before the active ones are awakened. The builders here only create objects, assign fields and
 * add listeners. The helpers return what they made, so calls nest, as in Hidden(Prop(...)).
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's scenes, built in code in build order, each object wired as the scripts' fields say.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        // Clearing first lets Register run on each Shell.Start without doubling the list.
        Engine.scenes.Clear();
        Engine.scenes.Add(("MainMenu", MenuScene));
        Engine.scenes.Add(("Level1", Level1Scene));
        Engine.scenes.Add(("Level2", Level2Scene));
        Engine.scenes.Add(("Credits", CreditsScene));
        Engine.scenes.Add(("DropdownSample", DropdownScene));
    }

    /// <summary>
    /// Transparent black, for overlays and panels that start invisible.
    /// </summary>
    static readonly Color Clear = new Color(0, 0, 0, 0);

    static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so the position is relative to the parent.
        // Without a parent it is a world position.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        // Engine.AwakeActive skips inactive objects, so their behaviours are not awakened with the
        // rest of the scene.
        go.SetActive(false);
        return go;
    }

    // A visible thing in the world: a renderer with a blank placeholder material.
    static GameObject Prop(string name, Vector3 position, GameObject parent = null)
    {
        GameObject go = Make(name, position, parent);
        // Each material is named after its object, and that name is what Show prints as
        // "material".
        go.AddComponent<MeshRenderer>().material = new Material(name);
        return go;
    }

    static BoxCollider Solid(GameObject go, Vector3 size)
    {
        // The box is centred on the object's origin. Trigger and the enemy raise the centre
        // themselves.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    // A trigger volume standing on the ground at the position, on layer 2 so it doesn't block aims.
    static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Make(name, position);
        go.layer = 2;
        BoxCollider box = Solid(go, size);
        // Lifting the centre by half the height puts the bottom on the position: size (4,2,2) at y
        // 0 spans y 0..2.
        box.center = new Vector3(0, size.y / 2, 0);
        box.isTrigger = true;
        return go;
    }

    static AudioSource Sound(GameObject go, string clip, float length)
    {
        // Each call adds a new AudioSource, so an object given two sounds has two separate
        // sources.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }

    static TextMeshProUGUI Text(string name, string text, GameObject parent = null)
    {
        TextMeshProUGUI label = Make(name, default, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Panel(string name, Color color, GameObject parent = null)
    {
        Image image = Make(name, default, parent).AddComponent<Image>();
        image.color = color;
        return image;
    }

    // A hidden dialogue box NAMEBox holding a black NAMEPanel and a NAMEText.
    static (GameObject box, Image panel, TextMeshProUGUI text) Box(string name)
    {
        GameObject box = Hidden(Make(name + "Box"));
        // The panel and text are children of the hidden box, so showing or hiding the box covers
        // both.
        return (box, Panel(name + "Panel", Color.black, box), Text(name + "Text", "", box));
    }

    static (GameObject prompt, TextMeshProUGUI text) Prompt(string name)
    {
        // Same pattern as Box: a hidden parent with one child label, named NAMEText.
        GameObject prompt = Hidden(Make(name));
        return (prompt, Text(name + "Text", "", prompt));
    }

    static Button Button(string name, string label)
    {
        // The button's object is a white Image panel, with its label as a child.
        Button button = Panel(name, Color.white).gameObject.AddComponent<Button>();
        Text(name + "Text", label, button.gameObject);
        return button;
    }

    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    // Two or three beeps for a voice that types its lines.
    static AudioClip[] Beeps() => new[] { new AudioClip("beep1", 0.1f), new AudioClip("beep2", 0.1f), new AudioClip("beep3", 0.1f) };

    static void Floor(string name, Vector3 top, Vector3 size, string tag)
    {
        // top is the upper surface, so the centre is top minus half the height: size.y 1 at top 0
        // gives y -0.5.
        GameObject floor = Make(name, top - new Vector3(0, size.y / 2, 0));
        floor.tag = tag;
        Solid(floor, size);
    }

    // The player standing on the ground: a character controller with a child camera, walking and
    // footsteps.
    static GameObject Player(Vector3 feet)
    {
        // The body's centre is 1 above the feet and the camera 0.6 above that, so the eyes are 1.6
        // above the ground. The "Player" tag is how Shell finds the player.
        GameObject player = Make("Player", feet + new Vector3(0, 1, 0));
        player.tag = "Player";
        // The CharacterController makes the player count as moving in Engine's trigger pass, so
        // the player can enter trigger volumes.
        player.AddComponent<CharacterController>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.playerCamera = Make("Camera", new Vector3(0, 0.6f, 0), player).AddComponent<Camera>();
        FootstepManager steps = player.AddComponent<FootstepManager>();
        steps.footstepSource = player.AddComponent<AudioSource>();
        steps.tileClip = new AudioClip("tile step", 0.3f);
        steps.gravelClip = new AudioClip("gravel step", 0.3f);
        return player;
    }

    // The dialogue box (parent, panel, text), hidden, and its DialogueManager with a beeping source.
    static DialogueManager Dialogue()
    {
        DialogueManager dialogue = Make("Dialogue").AddComponent<DialogueManager>();
        (dialogue.speakParent, dialogue.panelImage, dialogue.interactTXT) = Box("Dialogue");
        dialogue.audioSource = dialogue.gameObject.AddComponent<AudioSource>();
        dialogue.typingSounds = Beeps();
        return dialogue;
    }

    static void MenuScene()
    {
        GameObject menu = Make("Menu");
        MainMenu main = menu.AddComponent<MainMenu>();
        MainMenuCutscene cutscene = menu.AddComponent<MainMenuCutscene>();
        cutscene.titleText = Text("Title", "W4IT");
        cutscene.playButton = Button("Play", "Play");
        cutscene.quitButton = Button("Quit", "Quit");
        cutscene.blackOverlay = Panel("BlackOverlay", Clear);
        cutscene.car = Prop("Car", Vector3.zero);
        cutscene.carTarget = Make("CarTarget", new Vector3(0, 0, 20)).transform;
        cutscene.drive = Sound(cutscene.car, "drive", 4f);
        cutscene.stop = Sound(cutscene.car, "stop", 1f);
        // The menu buttons are wired here: Play to the cutscene and Quit to MainMenu.
        cutscene.playButton.onClick.AddListener(cutscene.PlayGame);
        cutscene.quitButton.onClick.AddListener(main.QuitGame);
    }

    static void CreditsScene()
    {
        GameObject root = Make("Credits");
        Credits credits = root.AddComponent<Credits>();
        GameObject content = Make("CreditsContent");
        credits.creditsContent = content.AddComponent<RectTransform>();
        // The credits text and title are children of the content object, while the final message
        // stands on its own.
        credits.creditsText = Text("CreditsText", "", content);
        credits.gameTitleText = Text("GameTitle", "", content);
        credits.finalMessageText = Text("FinalMessage", "");
        credits.musicSource = Sound(root, "credits music", 40f);
    }

    static void DropdownScene()
    {
        DropdownSample sample = Make("DropdownSample").AddComponent<DropdownSample>();
        // DropdownSample's fields are private, so they are filled by name through SetPrivate.
        SetPrivate(sample, "text", Text("Result", ""));
        SetPrivate(sample, "dropdownWithoutPlaceholder", Make("Dropdown").AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Make("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // The placeholder dropdown starts at -1 rather than the first option.
        withPlaceholder.value = -1;
        SetPrivate(sample, "dropdownWithPlaceholder", withPlaceholder);
        Button("Submit", "Submit").onClick.AddListener(sample.OnButtonClick);
    }
}

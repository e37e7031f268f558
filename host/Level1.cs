/*
 * Builds the gas-station level by making each object through the Scenes helpers and filling the
 * scripts' public fields. The whole builder runs before Engine.Load awakens the active objects, so
 * every reference is set before any script's Awake. One prompt and its label are shared by the
 * pump, freezer, clerk and newspaper spot, and one DialogueManager by the opening, the shop door
 * and the car trigger. Objects passed through Hidden start inactive, so their behaviours get no
 * Awake, Start or Update until they are activated. GameManagerGas is made last and holds the pump,
 * door, freezer, clerk and car trigger.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The gas station: gravel outside, the tiled shop at x 8..20, z 0..12, the car behind the
    /// player's start, and the scare behind the station.
    /// </summary>
    static void Level1Scene()
    {
        // Floor takes the top surface, so this 1-high slab is centred at y -0.5 with its top at 0.
        // The shop floor's top at 0.02 sits just above the gravel.
        Floor("Gravel", Vector3.zero, new Vector3(200, 1, 200), "Gravel");
        Floor("ShopFloor", new Vector3(14, 0.02f, 6), new Vector3(12, 1, 12), "Tiles");
        GameObject player = Player(Vector3.zero);
        Camera camera = player.GetComponentInChildren<Camera>();
        DialogueManager dialogue = Dialogue();

        (GameObject prompt, TextMeshProUGUI promptText) = Prompt("Prompt");
        promptText.text = "E";
        GameObject questUI = Hidden(Make("QuestUI"));
        TextMeshProUGUI questText = Text("QuestText", "", questUI);
        // Clear is transparent black, and the logo's alpha is 0, so the scare panel and logo are
        // in the scene but show nothing until their alpha is raised.
        Image scarePanel = Panel("ScarePanel", Clear);
        TextMeshProUGUI scareLogo = Text("ScareLogo", "W4IT");
        scareLogo.color = new Color(1, 1, 1, 0);
        GameObject newsPage = Hidden(Panel("NewsPage", Color.white).gameObject);

        Awake opening = Make("Opening").AddComponent<Awake>();
        opening.blackPanel = Panel("AwakePanel", Color.black);
        // The logo is a child of the black panel, so hiding the panel's object hides the logo with
        // it.
        opening.gameLogoText = Text("AwakeLogo", "W4IT", opening.blackPanel.gameObject);
        opening.Player = player;
        opening.awakeSound = Sound(opening.gameObject, "wake", 2f);
        opening.backgroundMusic = Sound(opening.gameObject, "music", 120f);
        opening.dialogueManager = dialogue;

        GameObject pumpZone = Trigger("Pump", new Vector3(3, 0, 5), new Vector3(2, 2, 2));
        GasPump pump = pumpZone.AddComponent<GasPump>();
        pump.UI = prompt;
        pump.Hose1 = Prop("Hose1", new Vector3(3, 1, 5));
        // The second hose starts hidden, one unit off the first, at (2,1,4).
        pump.Hose2 = Hidden(Prop("Hose2", new Vector3(2, 1, 4)));
        pump.sound = Sound(pumpZone, "fuel", 3f);

        // The door's trigger fills the shop, so being in the shop is being through its doors.
        GameObject shop = Trigger("ShopDoor", new Vector3(14, 0, 6), new Vector3(12, 3, 12));
        // Trigger lifts the box centre by half its height, so this volume spans x 8..20, y 0..3
        // and z 0..12.
        GasDoor door = shop.AddComponent<GasDoor>();
        // Both door animators stand on the shop's x 8 wall, at z 5 and z 7.
        door.Door1 = Prop("Door1", new Vector3(8, 1, 5)).AddComponent<Animator>();
        door.Door2 = Prop("Door2", new Vector3(8, 1, 7)).AddComponent<Animator>();
        door.gas = pump;
        door.sound = Sound(shop, "door", 1f);
        door.dialogueManager = dialogue;

        // The freezer at (18,0,10) and the clerk at (18,0,2) both lie inside the shop volume.
        GameObject freezerZone = Trigger("Freezer", new Vector3(18, 0, 10), new Vector3(2, 2, 2));
        FreezerDoor freezer = freezerZone.AddComponent<FreezerDoor>();
        freezer.UI = prompt;
        freezer.Interactext = promptText;
        freezer.sound = Sound(freezerZone, "freezer", 1f);

        GameObject clerkZone = Trigger("Clerk", new Vector3(18, 0, 2), new Vector3(3, 2, 3));
        DialogueNPC clerk = clerkZone.AddComponent<DialogueNPC>();
        (clerk.speakParent, clerk.panelImage, clerk.dialogueTXT) = Box("Clerk");
        clerk.interUI = prompt;
        clerk.dialogueUI = promptText;
        clerk.freezer = freezer;
        // The energy drink starts hidden beside the clerk.
        clerk.energy = Hidden(Prop("EnergyDrink", new Vector3(17, 1, 2)));
        clerk.audioSource = clerkZone.AddComponent<AudioSource>();
        clerk.bleeps = Beeps();

        Prop("Car", new Vector3(0, 0, -4));
        // The car trigger covers the car's spot at z -4, behind the player's start at the origin,
        // but starts inactive.
        GameObject carZone = Hidden(Trigger("CarTrigger", new Vector3(0, 0, -4), new Vector3(3, 2, 4)));
        MainTrigger car = carZone.AddComponent<MainTrigger>();
        car.dialogueManager = dialogue;
        car.barrel1 = Prop("Barrel1", new Vector3(22, 0.5f, 14));
        car.barrel2 = Hidden(Prop("Barrel2", new Vector3(23, 0.5f, 15)));
        car.news = Hidden(Prop("Newspaper", new Vector3(25, 0, 16)));
        // The newspaper and its spot share (25,0,16). Both start hidden, and the spot gets the
        // EndTrigger below.
        car.endTrigger = Hidden(Trigger("NewspaperSpot", new Vector3(25, 0, 16), new Vector3(2, 2, 2)));
        car.audioSource = carZone.AddComponent<AudioSource>();
        // This is a bare clip, not a source; the only source MainTrigger is given is its
        // audioSource.
        car.scarySound = new AudioClip("bang", 3f);

        GameObject enemy = Hidden(Prop("Enemy", new Vector3(25, 0, 25)));
        // Solid centres the box on the enemy's origin, so raising the centre to y 1 makes the
        // 2-high box span y 0..2.
        Solid(enemy, new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);
        LookAtTrigger scare = enemy.AddComponent<LookAtTrigger>();
        scare.playerCamera = camera;
        scare.blackPanel = scarePanel;
        scare.gameLogoText = scareLogo;
        scare.scareStinger = Sound(enemy, "stinger", 1.5f);
        scare.buildupMusic = Sound(enemy, "buildup", 8f);

        // EndTrigger goes on the hidden spot made for the car, so it wakes only once that spot is
        // activated.
        EndTrigger examine = car.endTrigger.AddComponent<EndTrigger>();
        examine.UI = prompt;
        examine.Interactext = promptText;
        examine.News = newsPage;
        // News sits on the hidden page itself, and its news field points back at that same page.
        News news = newsPage.AddComponent<News>();
        news.enemy = enemy;
        news.news = newsPage;

        GameManagerGas quests = Make("Quests").AddComponent<GameManagerGas>();
        quests.gaspump = pump;
        quests.gasdoor = door;
        quests.freezerdoor = freezer;
        quests.dialogueNPC = clerk;
        quests.mainTrigger = car;
        // The manager gets both the MainTrigger component and its inactive GameObject.
        quests.MainTrigger = carZone;
        quests.QuestUI = questUI;
        quests.quest = questText;
    }
}

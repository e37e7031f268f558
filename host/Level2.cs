/*
 * Builds the puzzle level as rooms strung along +z, from the entry trigger at z 3 to the mirror
 * trigger at z 40. Speaker makes each speaking NPC the same way, and most rooms give one to their
 * script's npc field. Some links run through UnityEvents: the entry's Speak ends by calling
 * AlsoSpawnNextTrigger.Spawn, and the player's Collect and PickupSystem call
 * Inventory.PickUpKnife. Things the player can carry are told apart by layers 8 and 9, which the
 * player's scripts receive as bit masks. As in Level1, hidden objects stay unawakened until
 * activated.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These are layer numbers. The player's scripts get them as masks: 1 &lt;&lt; 8 is 256 and 1
    /// &lt;&lt; 9 is 512. The crates and watch go on the pickup layer, and the knife on the collect
    /// layer.
    /// </summary>
    const int PickupLayer = 8, CollectLayer = 9;

    /// <summary>
    /// Static, so every speaker in every load of this scene shares the same two material instances.
    /// </summary>
    static readonly Material Yellow = new Material("Yellow"), Green = new Material("Green");

    // A speaker with its own dialogue box; its dot, door animator and door sound on one object.
    static EnemyNPC Speaker(string name, Vector3 position, string message)
    {
        EnemyNPC npc = Prop(name, position).AddComponent<EnemyNPC>();
        (npc.speakParent, npc.panelImage, npc.dialogueTXT) = Box(name);
        npc.message = message;
        npc.anim = npc.gameObject.AddComponent<Animator>();
        // Prop added a MeshRenderer, so the dot is the speaker's own renderer.
        npc.dot = npc.GetComponent<Renderer>();
        npc.yellow = Yellow;
        npc.green = Green;
        // Sound adds one AudioSource for the door, and the next line adds a second for the voice,
        // so the two never share a source.
        npc.door = Sound(npc.gameObject, "door", 1.5f);
        npc.audioSource = npc.gameObject.AddComponent<AudioSource>();
        npc.bleeps = Beeps();
        return npc;
    }

    /// <summary>
    /// The puzzles, room after room along +z: the entry, the sorting room, the valve, the animal,
    /// the shredder, the altar and the mirror.
    /// </summary>
    static void Level2Scene()
    {
        // Centred at the origin, the 40 by 100 floor spans x -20..20 and z -50..50, under every
        // room up to the mirror at z 44.
        Floor("Floor", Vector3.zero, new Vector3(40, 1, 100), "Tiles");
        GameObject player = Player(Vector3.zero);
        Camera camera = player.GetComponentInChildren<Camera>();
        Inventory inventory = player.AddComponent<Inventory>();
        DialogueManager dialogue = Dialogue();
        (GameObject prompt, TextMeshProUGUI promptText) = Prompt("Prompt");

        GameObject entry = Trigger("EntryTrigger", new Vector3(0, 0, 3), new Vector3(4, 2, 2));
        Speak speak = entry.AddComponent<Speak>();
        speak.dialogueManager = dialogue;
        speak.message = "Where is this place?";
        // The Spawn listener is added before spawn.Trigger is set. That field is filled further
        // down, but still before any frame runs.
        AlsoSpawnNextTrigger spawn = entry.AddComponent<AlsoSpawnNextTrigger>();
        speak.onDialogueEnd = new UnityEvent();
        speak.onDialogueEnd.AddListener(spawn.Spawn);

        EnemyNPC first = Speaker("Speaker1", new Vector3(0, 0, 7), "Welcome. Do as you are told.");
        // The first speaker is on layer 2 with a trigger box. Solid does not lift the centre, so
        // unlike Trigger's volumes this box spans y -1..1.
        first.gameObject.layer = 2;
        Solid(first.gameObject, new Vector3(4, 2, 2)).isTrigger = true;

        spawn.Trigger = Hidden(Trigger("SortTrigger", new Vector3(0, 0, 12), new Vector3(4, 2, 2)));
        spawn.Trigger.AddComponent<BeforeSort>().npc = Speaker("Speaker2", new Vector3(-4, 0, 12), "Put the five boxes in the corner.");
        for (int i = 1; i <= 5; i++)
        {
            // For i from 1 to 5, x runs -1.6, -0.8, 0, 0.8, 1.6. y 0.25 is half the 0.5 height, so
            // each crate rests on the floor.
            GameObject crate = Prop("Box" + i, new Vector3(-2.4f + 0.8f * i, 0.25f, 13.8f));
            crate.tag = "Box";
            crate.layer = PickupLayer;
            // A Rigidbody makes a crate count as moving in Engine's trigger pass, which is what
            // lets it enter GoalZone.
            crate.AddComponent<Rigidbody>();
            Solid(crate, new Vector3(0.5f, 0.5f, 0.5f));
        }
        // The goal volume spans x 4..8 and z 11..15.
        GameObject goal = Trigger("GoalZone", new Vector3(6, 0, 13), new Vector3(4, 3, 4));
        GoalAreaTrigger sorted = goal.AddComponent<GoalAreaTrigger>();
        sorted.npc = Speaker("Speaker3", new Vector3(8, 0, 16), "Good. Now shut the water off.");

        GameObject valveZone = Trigger("Valve", new Vector3(0, 0, 20), new Vector3(3, 2, 3));
        Valve valve = valveZone.AddComponent<Valve>();
        (valve.UI, valve.text) = Prompt("ValvePrompt");
        valve.anim = Prop("ValveWheel", new Vector3(0, 1, 21)).AddComponent<Animator>();
        valve.valveAudio = Sound(valveZone, "valve", 1f);
        valve.Dog1 = Prop("Dog1", new Vector3(4, 0, 22));
        RandomBarker barker = valve.Dog1.AddComponent<RandomBarker>();
        barker.audioSource = Sound(valve.Dog1, "bark", 0.5f);
        valve.Dog1.AddComponent<DogIdle>();
        // Dog2 starts hidden on Dog1's exact spot and carries the whimper source. Dog1 carries the
        // barking and idle scripts.
        valve.Dog2 = Hidden(Prop("Dog2", new Vector3(4, 0, 22)));
        valve.dogAudio = Sound(valve.Dog2, "whimper", 2f);
        valve.npc = Speaker("Speaker4", new Vector3(-4, 0, 20), "Quiet at last. Go on.");
        // The animal room's trigger starts hidden, with BeforeAnimal already on it.
        valve.nextTrigger = Hidden(Trigger("AnimalTrigger", new Vector3(0, 0, 26), new Vector3(2, 2, 2)));
        BeforeAnimal animal = valve.nextTrigger.AddComponent<BeforeAnimal>();
        animal.npc = Speaker("Speaker5", new Vector3(-4, 0, 26), "Look what you have done.");
        animal.animal = Hidden(Prop("Animal", new Vector3(4, 0, 27)));

        GameObject watch = Prop("Watch", new Vector3(-1.5f, 0.1f, 27.5f));
        watch.tag = "Watch";
        watch.layer = PickupLayer;
        // As with the crates, the Rigidbody is what lets the watch enter the shredder volume.
        watch.AddComponent<Rigidbody>();
        Solid(watch, new Vector3(0.2f, 0.2f, 0.2f));
        WatchDestroy shredder = Trigger("Shredder", new Vector3(6, 0, 28), new Vector3(3, 3, 3)).AddComponent<WatchDestroy>();
        shredder.shred = Sound(shredder.gameObject, "shred", 1f);
        shredder.npc = Speaker("Speaker6", new Vector3(8, 0, 28), "Time means nothing here.");

        GameObject knife = Prop("Knife", new Vector3(-1.5f, 0.1f, 33.5f));
        // The knife has no Rigidbody, so Engine's trigger pass never counts it. Only the layer-9
        // masks given to Collect and PickupSystem refer to it.
        knife.layer = CollectLayer;
        Solid(knife, new Vector3(0.3f, 0.2f, 0.3f));
        GameObject altar = Trigger("Altar", new Vector3(0, 0, 32), new Vector3(2, 2, 2));
        Offer offer = altar.AddComponent<Offer>();
        (offer.interactionPrompt, offer.UItext) = Prompt("AltarPrompt");
        // A world-space TextMeshPro above the altar, starting at "0g".
        offer.text = Make("WeightText", new Vector3(0, 1, 33)).AddComponent<TextMeshPro>();
        offer.text.text = "0g";
        offer.red = Hidden(Prop("Red", new Vector3(0, 1, 32)));
        offer.dialogueManager = dialogue;
        offer.message1 = "It wants more.";
        offer.message2 = "More.";
        offer.message3 = "Enough.";
        offer.npc = Speaker("Speaker7", new Vector3(-4, 0, 32), "Now face yourself.");
        offer.slash = Sound(altar, "slash", 0.5f);
        offer.inv = inventory;
        Prop("Fan", new Vector3(4, 3, 32)).AddComponent<ConstantRotation>();

        Collect collect = player.AddComponent<Collect>();
        collect.playerCamera = camera;
        collect.collectableLayer = 1 << CollectLayer;
        collect.interactionPrompt = prompt;
        collect.UItext = promptText;
        collect.onCollect = new UnityEvent();
        collect.onCollect.AddListener(inventory.PickUpKnife);
        // A second listener reuses the entry's Speak component to voice a line when the knife is
        // collected.
        collect.onCollect.AddListener(() => speak.StartSpeak("A knife. Heavy and cold."));
        PickupSystem pickup = player.AddComponent<PickupSystem>();
        pickup.playerCamera = camera;
        pickup.pickupLayer = 1 << PickupLayer;
        pickup.collectLayer = 1 << CollectLayer;
        pickup.interactionPrompt = prompt;
        pickup.UItext = promptText;
        // Make sets localPosition after parenting, so the hold point sits 1.5 ahead of the camera
        // and follows it.
        pickup.holdPosition = Make("HoldPoint", new Vector3(0, 0, 1.5f), camera.gameObject).transform;
        pickup.onCollect = new UnityEvent();
        // PickupSystem's own event only adds the knife to the inventory, without the spoken line.
        pickup.onCollect.AddListener(inventory.PickUpKnife);

        // The ending trigger sits at z 40. The mirror is at (3,1.5,44), with the hidden black
        // figure just in front of it at z 43.5.
        FinalMirrorEnd ending = Trigger("MirrorTrigger", new Vector3(0, 0, 40), new Vector3(4, 2, 2)).AddComponent<FinalMirrorEnd>();
        ending.playerBody = player;
        ending.playerCamera = camera;
        ending.movementScript = player.GetComponent<PlayerMovement>();
        ending.lookAtTarget = Prop("Mirror", new Vector3(3, 1.5f, 44)).transform;
        // This is the MeshRenderer that Prop added to the mirror.
        ending.mirrorRenderer = ending.lookAtTarget.GetComponent<MeshRenderer>();
        ending.mirrorMaterial = new Material("Reflection");
        ending.blackCharacter = Hidden(Prop("BlackCharacter", new Vector3(3, 1, 43.5f)));
        ending.blackOverlay = Panel("EndOverlay", Clear);
        // Text returns the label, so its object is hidden and then the component is fetched back
        // from it.
        ending.dialogueText = Hidden(Text("EndText", "", null).gameObject).GetComponent<TextMeshProUGUI>();
        ending.slashAudio = Sound(ending.gameObject, "slash", 0.5f);
    }
}

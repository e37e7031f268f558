/*
 * Drives scene 2 through a scripted harness and checks each of its puzzles: talking speakers, the
 * entry dialogue, the box-sorting zone, the valve and dogs, the shredder, the knife and altar
 * offerings, the fan and the mirror ending. Each test restarts the scene with Game.Start(2), feeds
 * Game.Run command strings such as goto, look, press E and wait, then reads state back through
 * Game.Find, Game.Get, Game.Log and Game.Line. Speakers are tracked by material name: their own
 * name while idle, Yellow while talking, Green when finished.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level2Tests
{
    /// <summary>
    /// Uses activeInHierarchy, so an object also counts as hidden when any parent is inactive.
    /// </summary>
    static bool Shown(string name) => Game.Find(name).activeInHierarchy;

    static string Text(string name) => Game.Get<TMP_Text>(name).text;

    static string Material(string name) => Game.Get<Renderer>(name).material.name;

    /// <summary>
    /// Builds the command sequence for one box: pick it up at the sort trigger, carry it to the
    /// goal zone, wait a second, then press E there.
    /// </summary>
    static string[] Carry(string box) => new[] { "goto SortTrigger", "look " + box, "press E", "goto GoalZone", "wait 1", "press E" };

    [Fact]
    public void SpeakerTalksOnceThenOpensItsDoorAndTurnsGreen()
    {
        Game.Start(2);
        EnemyNPC speaker = Game.Get<EnemyNPC>("Speaker1");
        // Half a second after arrival the speaker is already Yellow, its text has started, and
        // every recorded audio shot has a pitch between 0.45 and 0.75.
        Game.Run("goto Speaker1", "wait 0.5");
        Assert.Equal("Yellow", Material("Speaker1"));
        Assert.StartsWith("Wel", Text("Speaker1Text"));
        Assert.All(Game.Get<AudioSource>("Speaker1").shots, s => Assert.InRange(s.pitch, 0.45f, 0.75f));
        // After Go(), four seconds are not enough to finish and no animator trigger has fired yet;
        // by seven seconds the speaker is Done.
        speaker.Go();
        Game.Run("wait 4");
        Assert.False(speaker.Done);
        Assert.Empty(Game.Get<Animator>("Speaker1").triggers);

        Game.Run("wait 3");
        Assert.True(speaker.Done);
        Assert.Equal("Green", Material("Speaker1"));
        Assert.Equal(new[] { "Open" }, Game.Get<Animator>("Speaker1").triggers);
        // This overload of Assert.Single passes only if exactly one log entry equals the string,
        // so the door sound must play once.
        Assert.Single(Game.Log, "[sound] door on Speaker1");
        Assert.False(Shown("Speaker1Box"));
    }

    [Fact]
    public void EntryLinePlaysOnceThenShowsTheSortingTrigger()
    {
        Game.Start(2);
        // The entry line shows after one second, but the sort trigger stays hidden until about
        // five seconds have passed.
        Game.Run("goto EntryTrigger", "wait 1");
        Assert.StartsWith("Where", Text("DialogueText"));
        Assert.False(Shown("SortTrigger"));
        Game.Run("wait 4");
        Assert.True(Shown("SortTrigger"));
        // Leaving and re-entering the trigger must not replay the line, so the dialogue box stays
        // hidden.
        Game.Run("goto Valve", "goto EntryTrigger", "wait 0.5");
        Assert.False(Shown("DialogueBox"));
    }

    [Fact]
    public void FiveBoxesInTheZoneStartTheSpeakerAndFreezeThem()
    {
        Game.Start(2);
        // Waiting five seconds first makes the sort trigger visible. Aiming at Box1 turns on its
        // _EMISSION keyword and sets the prompt to "Pick up".
        Game.Run("goto EntryTrigger", "wait 5", "goto SortTrigger", "look Box1");
        Assert.Equal("Yellow", Material("Speaker2"));
        Assert.Equal("Pick up", Text("PromptText"));
        Assert.Contains("_EMISSION", Game.Get<Renderer>("Box1").material.keywords);

        Game.Run("press E", "wait 1");
        Transform box = Game.Find("Box1").transform;
        Assert.True(Vector3.Distance(box.position, Game.Find("HoldPoint").transform.position) < 0.1f);
        // Drops Box1 in the goal zone, takes it out again and drops it at the sort trigger;
        // removing it logs a total of 0, and the box ends with z between 12.5 and 14.
        Game.Run("goto GoalZone", "wait 1", "press E", "look Box1", "press E", "goto SortTrigger", "wait 1", "press E", "goto Valve", "wait 1");
        Assert.Contains("Box removed! Total: 0", Game.Log);
        Assert.InRange(box.position.z, 12.5f, 14f);

        // Four boxes in the zone leave Speaker3 idle and the boxes still physical; the fifth
        // starts Speaker3 and makes all five rigidbodies kinematic.
        foreach (string name in new[] { "Box1", "Box2", "Box3", "Box4" }) Game.Run(Carry(name));
        Assert.Equal("Speaker3", Material("Speaker3"));
        Assert.False(Game.Get<Rigidbody>("Box1").isKinematic);
        Game.Run(Carry("Box5"));
        Assert.Equal("Yellow", Material("Speaker3"));
        Assert.All(Enumerable.Range(1, 5), i => Assert.True(Game.Get<Rigidbody>("Box" + i).isKinematic));
        Game.Run("wait 8", "goto SortTrigger");
        Assert.Equal("Green", Material("Speaker2"));
    }

    [Fact]
    public void ValveSilencesTheDogThenTheSpeakerAndTheAnimalFollow()
    {
        Game.Start(2);
        Game.Run("wait 20");
        // Takes the fourth space-separated word of each "Dog barked" entry as the wait; twenty
        // seconds must give at least three barks, each 2 to 6 seconds apart.
        float[] waits = Game.Log.Where(l => l.StartsWith("Dog barked")).Select(l => float.Parse(l.Split(' ')[3])).ToArray();
        Assert.True(waits.Length >= 3);
        Assert.All(waits, w => Assert.InRange(w, 2f, 6f));
        Assert.InRange(Game.Get<AudioSource>("Dog1").pitch, 0.9f, 1.1f);
        Assert.NotEqual(1f, Game.Get<AudioSource>("Dog1").pitch);

        Game.Run("goto Valve");
        Assert.Equal("Close", Text("ValvePromptText"));
        Game.Run("press E", "wait 1");
        // Bark count taken right after the valve closes; the last assertion requires it to stay
        // the same.
        int barks = Game.Log.Count(l => l == "[sound] bark on Dog1");
        Assert.False(Shown("ValvePrompt") || Shown("Dog1"));
        Assert.True(Shown("Dog2"));
        Assert.Equal(new[] { "Close" }, Game.Get<Animator>("ValveWheel").triggers);
        // Game.Line gives log positions, so the valve sound must come before the whimper.
        Assert.True(Game.Line("[sound] valve on Valve") < Game.Line("[sound] whimper on Dog2"));
        Assert.Equal("Speaker4", Material("Speaker4"));
        Assert.False(Shown("AnimalTrigger"));

        // Speaker4 stays idle for the first second after closing and is talking by 2.5 seconds.
        Game.Run("wait 1.5");
        Assert.Equal("Yellow", Material("Speaker4"));
        Game.Run("goto AnimalTrigger");
        Assert.True(Shown("Animal"));
        Assert.Equal("Yellow", Material("Speaker5"));
        Game.Run("wait 7", "goto Valve", "goto AnimalTrigger");
        Assert.Equal("Green", Material("Speaker5"));
        Assert.Equal(barks, Game.Log.Count(l => l == "[sound] bark on Dog1"));
    }

    [Fact]
    public void WatchCarriedIntoTheShredderIsDestroyedAndStartsTheSpeaker()
    {
        Game.Start(2);
        Game.Run("goto AnimalTrigger", "look Watch", "press E", "goto Shredder", "wait 1");
        Assert.Contains("[sound] shred on Shredder", Game.Log);
        Assert.Equal("Yellow", Material("Speaker6"));
        Assert.Null(Game.Find("Watch"));

        Game.Start(2);
        // With destroyOnTouch off, the shred sound still plays but the watch survives.
        Game.Get<WatchDestroy>("Shredder").destroyOnTouch = false;
        Game.Run("goto AnimalTrigger", "look Watch", "press E", "goto Shredder", "wait 1");
        Assert.Contains("[sound] shred on Shredder", Game.Log);
        Assert.NotNull(Game.Find("Watch"));
    }

    [Fact]
    public void KnifeIsLitWhenAimedAtAndCollectedIntoTheInventory()
    {
        Game.Start(2);
        Game.Run("goto Altar", "look Knife");
        Assert.Equal("Collect", Text("PromptText"));
        Assert.Contains("_EMISSION", Game.Get<Renderer>("Knife").material.keywords);
        // Aiming away hides the prompt and clears the knife's emission keyword.
        Game.Run("look Fan");
        Assert.False(Shown("Prompt"));
        Assert.Empty(Game.Get<Renderer>("Knife").material.keywords);

        Game.Run("look Knife", "press E", "wait 1");
        Assert.True(Game.Get<Inventory>("Player").KnifePickedUp);
        Assert.Null(Game.Find("Knife"));
        Assert.StartsWith("A kn", Text("DialogueText"));
    }

    [Fact]
    public void AltarTakesThreeOfferingsAfterTheKnifeOneStepAPress()
    {
        Game.Start(2);
        // Before the knife is collected, E at the altar does nothing: weight stays 0g and no
        // prompt shows.
        Game.Run("goto Altar", "press E", "look Knife");
        Assert.Equal("0g", Text("WeightText"));
        Assert.False(Shown("AltarPrompt"));

        // Walking away and back after collecting the knife brings up the "Offer" prompt.
        Game.Run("press E", "goto Fan", "goto Altar");
        Assert.Equal("Offer", Text("AltarPromptText"));
        // Each press adds weight: 50g, then 150g, then 200g, and the prompt changes to "Offer
        // more" and then "Offer more...". Speaker7 is still idle 3.5 seconds after the third
        // offering and talking by 4.5.
        Game.Run("press E");
        Assert.Equal("50g", Text("WeightText"));
        Assert.Contains("[sound] slash on Altar", Game.Log);
        Assert.False(Shown("AltarPrompt"));
        Game.Run("wait 5");
        Assert.Equal("It wants more.", Text("DialogueText"));
        Assert.Equal("Offer more", Text("AltarPromptText"));
        Game.Run("press E", "wait 5");
        Assert.Equal("150g", Text("WeightText"));
        Assert.Equal("Offer more...", Text("AltarPromptText"));
        Game.Run("press E", "wait 3.5");
        Assert.Equal("200g", Text("WeightText"));
        Assert.Equal("Speaker7", Material("Speaker7"));
        Game.Run("wait 1");
        Assert.Equal("Yellow", Material("Speaker7"));
    }

    [Fact]
    public void FanTurnsAboutItsZAxis()
    {
        Game.Start(2);
        Game.Run("wait 1");
        // After one second the fan's right axis must lie 50 degrees round in the XY plane: cos 50°
        // ≈ 0.64 and sin 50° ≈ 0.77, checked to two decimals, so it turns about Z only.
        Vector3 side = Game.Find("Fan").transform.rotation * Vector3.right;
        Assert.Equal((float)System.Math.Cos(50 * Mathf.Deg2Rad), side.x, 2);
        Assert.Equal((float)System.Math.Sin(50 * Mathf.Deg2Rad), side.y, 2);
    }

    [Fact]
    public void MirrorEndingTakesControlTurnsToTheMirrorAndLoadsCredits()
    {
        Game.Start(2);
        // Walking forward has no effect because control is taken: the player stays at z 40,
        // movement and footsteps are disabled, and the camera faces the mirror within about 8
        // degrees (dot above 0.99).
        Game.Run("goto MirrorTrigger", "wait 1", "walk forward 1");
        Transform camera = Game.Find("Camera").transform;
        Vector3 toMirror = (Game.Find("Mirror").transform.position - camera.position).normalized;
        Assert.True(Vector3.Dot(camera.forward, toMirror) > 0.99f);
        Assert.Equal(40f, Game.Find("Player").transform.position.z, 2);
        Assert.False(Game.Get<PlayerMovement>("Player").enabled || Game.Get<FootstepManager>("Player").enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal("Reflection", Material("Mirror"));

        // The timing is the black character by 2 seconds, the slash and an opaque overlay by 2.7,
        // and the credits scene (index 3) by 3.8.
        Game.Run("wait 1");
        Assert.True(Shown("BlackCharacter"));
        Game.Run("wait 0.7");
        Assert.Contains("[sound] slash on MirrorTrigger", Game.Log);
        Assert.Equal(1f, Game.Get<Image>("EndOverlay").color.a);
        Game.Run("wait 1.1");
        Assert.Equal(3, Engine.sceneIndex);

        Game.Start(2);
        // The credits scene is chosen by name, so "MainMenu" loads index 0.
        Game.Get<FinalMirrorEnd>("MirrorTrigger").creditsSceneName = "MainMenu";
        Game.Run("goto MirrorTrigger", "wait 6");
        Assert.Equal(0, Engine.sceneIndex);
    }
}

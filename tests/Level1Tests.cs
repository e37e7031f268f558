/*
 * Plays level 1 through the Game helper's text commands and checks each stage of its quest by what
 * the scene exposes: objects shown or hidden, animator triggers, logged sound lines and recorded
 * one-shots, UI texts and alpha values, and the scene index. PlayTo starts the scene and runs the
 * first n entries of Steps, so a test can begin at any stage. A step only takes effect after the
 * ones before it, as the out-of-order test checks, so Steps must stay in quest order. Shown reads
 * activeInHierarchy, and Prompt gives null while the prompt object is hidden.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level1Tests
{
    // The quest in order: pump, shop doors, freezer, clerk, car.
    static readonly string[][] Steps =
    {
        new[] { "goto Pump", "press E" },
        new[] { "goto ShopFloor" },
        new[] { "goto Freezer", "press E" },
        new[] { "goto Clerk", "press E", "wait 9" },
        new[] { "goto CarTrigger", "wait 12" },
    };

    // Loads the level and waits out the opening, then plays the first steps of the quest.
    static void PlayTo(int steps)
    {
        Game.Start(1);
        // 16 seconds is past the 15 by which the opening test shows the monologue has closed and
        // the controller is back on.
        Game.Run("wait 16");
        foreach (string[] step in Steps.Take(steps)) Game.Run(step);
    }

    static bool Shown(string name) => Game.Find(name).activeInHierarchy;

    static string Prompt => Shown("Prompt") ? Game.Get<TMP_Text>("PromptText").text : null;

    [Fact]
    public void OpeningFadesFromBlackThenTheMonologueThenThePlayerMayWalk()
    {
        Game.Start(1);
        CharacterController controller = Game.Get<CharacterController>("Player");
        // The controller is off during the fade, so half a unit of walking must leave z at 0; the
        // wake sound also comes later than this.
        Game.Run("walk forward 0.5");
        Assert.Equal(1f, Game.Get<Image>("AwakePanel").color.a);
        Assert.Equal(1f, Game.Get<TMP_Text>("AwakeLogo").color.a);
        Assert.Equal(0f, Game.Find("Player").transform.position.z);
        Assert.DoesNotContain("[sound] wake on Opening", Game.Log);

        Game.Run("wait 2");
        Assert.Contains("[sound] wake on Opening", Game.Log);
        Assert.Contains("[sound] music on Opening", Game.Log);
        // Two seconds in, the black panel is partway through its fade from alpha 1.
        Assert.InRange(Game.Get<Image>("AwakePanel").color.a, 0.4f, 0.8f);
        Game.Run("wait 2");
        Assert.False(Shown("AwakePanel"));
        Assert.True(Shown("DialogueBox"));
        Assert.NotEmpty(Game.Get<AudioSource>("Dialogue").shots);
        Assert.False(controller.enabled);

        // At 15 seconds (2 + 2 + 11) the first line has been written out and closed, and movement
        // is given back.
        Game.Run("wait 11");
        Assert.StartsWith("Ugh... my head is pounding", Game.Get<TMP_Text>("DialogueText").text);
        Assert.False(Shown("DialogueBox"));
        Assert.True(controller.enabled);
    }

    [Fact]
    public void WalkingFollowsTheViewOnTheGroundAndPitchStaysWithinLimits()
    {
        PlayTo(0);
        // Game.Start set an unlocked visible cursor and a 1920×1080 window, so these values show
        // the level itself locks the cursor and switches to 320×240 full screen.
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Assert.Equal((320, 240, true), (Screen.width, Screen.height, Screen.fullScreen));
        Transform player = Game.Find("Player").transform;
        Game.Run("walk forward 1");
        // From z 0, walk forward 1 gives about 3 units of travel, with y held near 1 so the player
        // neither climbs nor sinks.
        Assert.InRange(player.position.z, 2.9f, 3.1f);
        Assert.InRange(player.position.y, 0.99f, 1.01f);

        // After turning to the Pump, half as much walking also moves x by about 1.25, so motion
        // follows the view rather than a fixed axis.
        Game.Run("look Pump", "walk forward 0.5");
        Assert.InRange(player.position.x, 1.15f, 1.35f);
        Assert.InRange(player.position.z, 3.7f, 3.95f);

        // The player's own centre lies straight below the camera.
        Game.Run("look Player");
        // Straight down would be a pitch of 90; expecting 80 within one degree shows the view is
        // capped at 80 below the horizon.
        Assert.Equal(80f, Pitch(Game.Find("Camera").transform), 1);
    }

    /// <summary>
    /// Degrees below the horizon, positive when looking down: forward.y of -1 gives 90 and 0 gives
    /// 0.
    /// </summary>
    static float Pitch(Transform camera) => -Mathf.Rad2Deg * (float)System.Math.Asin(camera.forward.y);

    [Fact]
    public void FootstepsSoundTheFloorAtMostOncePerInterval()
    {
        PlayTo(0);
        AudioSource steps = Game.Get<AudioSource>("Player");
        Game.Run("walk forward 1");
        // One to three steps in one walk bounds the footstep interval; every shot so far is the
        // gravel clip.
        Assert.InRange(steps.shots.Count, 1, 3);
        Assert.All(steps.shots, s => Assert.Equal("gravel step", s.clip.name));

        Game.Run("wait 1");
        int count = steps.shots.Count;
        // goto and standing still play no steps, so the count from before must hold.
        Game.Run("goto ShopFloor", "wait 1");
        Assert.Equal(count, steps.shots.Count);
        Game.Run("walk forward 1");
        // On the shop floor the clip changes to tile, at the same one-to-three rate.
        Assert.Equal("tile step", steps.shots.Last().clip.name);
        Assert.InRange(steps.shots.Count - count, 1, 3);
    }

    [Fact]
    public void ObjectivesFollowTheQuestAndFadeOut()
    {
        PlayTo(0);
        TMP_Text quest = Game.Get<TMP_Text>("QuestText");
        // The first objective is set but still hidden, at alpha 0, once the opening is over.
        Assert.Equal(("Go fill up your car", 0f), (quest.text, quest.color.a));
        string[] objectives = { "Go pay", "Take an energy drink", "Go pay", "Go in the car", "Check the sound..." };
        for (int i = 0; i < Steps.Length; i++)
        {
            Game.Run(Steps[i]);
            Assert.Equal(objectives[i], quest.text);
            // Only the first change is checked for the fade-in, above 0.9 alpha straight after the
            // step.
            if (i == 0) Assert.True(quest.color.a > 0.9f);
        }
        // 3.1 seconds after the last step the text has faded back to 0.
        Game.Run("wait 3.1");
        Assert.Equal(0f, quest.color.a);
    }

    [Fact]
    public void PumpSwapsTheHosesOnce()
    {
        PlayTo(0);
        Game.Run("goto Pump");
        Assert.True(Shown("Prompt"));
        // The second press must do nothing: one fuel sound, and the hoses stay swapped.
        Game.Run("press E", "press E");
        Assert.False(Shown("Hose1") || Shown("Prompt"));
        Assert.True(Shown("Hose2"));
        Assert.Single(Game.Log, "[sound] fuel on Pump");
    }

    [Fact]
    public void ShopDoorsOpenAfterRefuellingAndCloseOnLeaving()
    {
        PlayTo(1);
        Animator door1 = Game.Get<Animator>("Door1"), door2 = Game.Get<Animator>("Door2");
        // After refuelling, reaching the shop floor opens both doors once, plays the door sound
        // and starts the energy drink line within 4 seconds.
        Game.Run("goto ShopFloor", "wait 4");
        Assert.Equal(new[] { "Open" }, door1.triggers);
        Assert.Equal(new[] { "Open" }, door2.triggers);
        Assert.Contains("[sound] door on ShopDoor", Game.Log);
        Assert.Equal("I think I should buy an energy drink...", Game.Get<TMP_Text>("DialogueText").text);

        // Leaving adds Close and coming back adds Open again, with no dialogue box on the second
        // entry.
        Game.Run("wait 4", "goto Pump", "goto ShopFloor");
        Assert.Equal(new[] { "Open", "Close", "Open" }, door1.triggers);
        Assert.Equal(new[] { "Open", "Close", "Open" }, door2.triggers);
        Assert.False(Shown("DialogueBox"));
    }

    [Fact]
    public void FreezerOpensOnE()
    {
        PlayTo(2);
        Game.Run("goto Freezer");
        Assert.Equal("Open", Prompt);
        Game.Run("press E");
        Assert.Contains("[sound] freezer on Freezer", Game.Log);
        Assert.True(Game.Get<FreezerDoor>("Freezer").Done);
        Assert.Null(Prompt);
    }

    [Fact]
    public void ClerkTakesPaymentAndLeavingMidTalkStopsIt()
    {
        PlayTo(3);
        DialogueNPC clerk = Game.Get<DialogueNPC>("Clerk");
        Game.Run("goto Clerk");
        Assert.Equal("Pay", Prompt);
        // Leaving one second into the talk and waiting 9 seconds leaves the clerk not done and the
        // box hidden, so walking off cancels the exchange.
        Game.Run("press E", "wait 1", "goto Pump", "wait 9");
        Assert.False(clerk.Done || Shown("ClerkBox"));

        // On a second full try the drink shows during the talk, every voice shot has a pitch from
        // 0.45 to 0.75, and 9 seconds after the press the clerk is done and the drink gone.
        Game.Run("goto Clerk", "press E", "wait 1");
        Assert.True(Shown("EnergyDrink"));
        Assert.StartsWith("Forty", Game.Get<TMP_Text>("ClerkText").text);
        Assert.All(Game.Get<AudioSource>("Clerk").shots, s => Assert.InRange(s.pitch, 0.45f, 0.75f));
        Game.Run("wait 8");
        Assert.True(clerk.Done);
        Assert.False(Shown("EnergyDrink"));
    }

    [Fact]
    public void CarScaresSwapsTheBarrelsAndShowsTheNewspaper()
    {
        PlayTo(4);
        MainTrigger car = Game.Get<MainTrigger>("CarTrigger");
        Assert.True(Shown("CarTrigger"));
        Game.Run("goto CarTrigger");
        // Single throws unless exactly one shot was recorded, so the bang plays once on entry.
        Assert.Equal("bang", Game.Get<AudioSource>("CarTrigger").shots.Single().clip.name);
        Assert.False(Shown("Barrel1"));
        Assert.True(Shown("Barrel2") && Shown("Newspaper") && Shown("NewspaperSpot"));

        // The line starts between 2.5 and 3.5 seconds after entering, and the trigger is done by
        // 12.5, when the last objective shows.
        Game.Run("wait 2.5");
        Assert.False(Shown("DialogueBox"));
        Game.Run("wait 1");
        Assert.StartsWith("W", Game.Get<TMP_Text>("DialogueText").text);
        Assert.False(car.done);
        Game.Run("wait 9");
        Assert.True(car.done);
        Assert.Equal("Check the sound...", Game.Get<TMP_Text>("QuestText").text);
    }

    [Fact]
    public void NewspaperShowsTheNewsThenTheEnemy()
    {
        PlayTo(5);
        Game.Run("goto NewspaperSpot");
        Assert.Equal("Examine", Prompt);
        Game.Run("press E");
        Assert.True(Shown("NewsPage"));
        Assert.False(Shown("Enemy"));
        Assert.Null(Prompt);
        Game.Run("press E");
        Assert.True(Shown("Enemy"));
        Assert.False(Shown("NewsPage"));
    }

    [Fact]
    public void LookingAtTheEnemyBlacksOutFadesTheLogoInAndLoadsLevel2AfterTheMusic()
    {
        PlayTo(5);
        // Looking at the Car before the second press keeps the Enemy out of view when it appears,
        // so no stinger plays until the view turns to it.
        Game.Run("goto NewspaperSpot", "look Car", "press E", "press E", "wait 1");
        Assert.DoesNotContain("[sound] stinger on Enemy", Game.Log);
        Game.Run("look Enemy");
        Assert.Equal(1f, Game.Get<Image>("ScarePanel").color.a);
        Assert.Contains("[sound] stinger on Enemy", Game.Log);

        // Four seconds after the look the buildup is playing and the logo is about half faded in;
        // level 2 loads between 8 and 9.6 seconds.
        Game.Run("wait 4");
        Assert.Contains("[sound] buildup on Enemy", Game.Log);
        Assert.InRange(Game.Get<TMP_Text>("ScareLogo").color.a, 0.4f, 0.6f);
        Game.Run("wait 4");
        Assert.Equal(1, Engine.sceneIndex);
        Game.Run("wait 1.6");
        Assert.Equal(2, Engine.sceneIndex);
    }

    [Fact]
    public void ANewLineReplacesTheRunningOneAndDropsItsCallback()
    {
        PlayTo(0);
        DialogueManager dialogue = Game.Get<DialogueManager>("Dialogue");
        bool firstClosed = false, secondClosed = false;
        // The second line arrives 0.3 seconds into the first, and 0.2 seconds later the text
        // already begins with it.
        dialogue.StartDialogue("First line", () => firstClosed = true);
        Game.Run("wait 0.3");
        dialogue.StartDialogue("Second", () => secondClosed = true);
        Game.Run("wait 0.2");
        Assert.StartsWith("Se", Game.Get<TMP_Text>("DialogueText").text);
        // Only the callback of the line that finished runs; the replaced line's callback is never
        // called.
        Game.Run("wait 8");
        Assert.False(firstClosed);
        Assert.True(secondClosed);
    }

    [Fact]
    public void AQuestStepOutOfOrderDoesNothing()
    {
        PlayTo(0);
        // Talking to the clerk before refuelling changes nothing: the doors, drink, clerk box,
        // prompt and objective all stay as they were at the start.
        Game.Run("goto Clerk", "press E", "wait 1");
        Assert.Empty(Game.Get<Animator>("Door1").triggers);
        Assert.DoesNotContain("[sound] door on ShopDoor", Game.Log);
        Assert.False(Shown("EnergyDrink") || Shown("ClerkBox") || Shown("Prompt"));
        Assert.Equal("Go fill up your car", Game.Get<TMP_Text>("QuestText").text);
    }
}

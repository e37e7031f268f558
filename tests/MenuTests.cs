/*
 * Runs the main menu, credits and dropdown scenes through the same harness and checks the cursor
 * and screen setup, the Play cutscene, quitting, the credits roll and dropdown validation. Scenes
 * are picked by index in Game.Start and checked through Engine.sceneIndex, Game.Log ordering and
 * UI text and colour values.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayFadesTheMenuDrivesTheCarAndLoadsLevel1Once()
    {
        Game.Start(0);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        // The menu frees and shows the cursor and runs fullscreen at 320 by 240.
        Assert.Equal((320, 240, true), (Screen.width, Screen.height, Screen.fullScreen));

        // The second Play click must be ignored: the drive sound is logged only once. Half a
        // second in, the title and Play text are partly faded.
        Game.Run("click Play", "wait 0.5", "click Play");
        Assert.InRange(Game.Get<TMP_Text>("Title").color.a, 0.3f, 0.7f);
        Assert.InRange(Game.Get<TMP_Text>("PlayText").color.a, 0.3f, 0.7f);
        Game.Run("wait 3");
        Assert.False(Game.Find("Title").activeSelf || Game.Find("Play").activeSelf || Game.Find("Quit").activeSelf);
        Assert.InRange(Game.Find("Car").transform.position.z, 1f, 19f);

        Game.Run("wait 10");
        Assert.Equal(1, Engine.sceneIndex);
        Assert.Single(Game.Log, "[sound] drive on Car");
        // The car drives, stops, and only then does Level1 load.
        Assert.True(Game.Line("[sound] drive on Car") < Game.Line("[sound] stop on Car"));
        Assert.True(Game.Line("[sound] stop on Car") < Game.Line("[scene] 1 Level1 loaded"));

        Game.Start(0);
        // The first level is loaded by name, so pointing it at Level2 loads scene index 2.
        Game.Get<MainMenuCutscene>("Menu").firstLevelScene = "Level2";
        Game.Run("click Play", "wait 13");
        Assert.Equal(2, Engine.sceneIndex);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Game.Start(0);
        Game.Run("click Quit", "wait 1");
        Assert.True(Shell.ended);
        Assert.Contains("[quit]", Game.Log);
    }

    [Fact]
    public void CreditsScrollFadeInTheMessageThenLoadTheMenuByName()
    {
        Game.Start(3);
        Game.Run("wait 1");
        Assert.Equal("W4IT", Game.Get<TMP_Text>("GameTitle").text);
        Assert.StartsWith("LEAD DEVELOPER", Game.Get<TMP_Text>("CreditsText").text);
        Assert.Equal("Thanks 4 playing", Game.Get<TMP_Text>("FinalMessage").text);

        // At 26.5 seconds the credits have scrolled to about y 1301, and the final message is
        // still fully transparent; it reaches full alpha within 3.2 more seconds.
        Game.Run("wait 25.5");
        Assert.InRange(Game.Get<RectTransform>("CreditsContent").anchoredPosition.y, 1300f, 1302f);
        Assert.Equal(0f, Game.Get<TMP_Text>("FinalMessage").color.a);
        Game.Run("wait 3.2");
        Assert.True(Game.Get<TMP_Text>("FinalMessage").color.a >= 1f);
        Game.Run("wait 2");
        Assert.Equal(0, Engine.sceneIndex);
    }

    [Fact]
    public void SubmitNeedsAValueInThePlaceholderDropdown()
    {
        Game.Start(4);
        Game.Run("click Submit");
        Assert.Equal("Error: Please make a selection", Game.Get<TMP_Text>("Result").text);
        // Submit reports an error until both dropdowns have a value, then lists the two chosen
        // values.
        Game.Run("choose Dropdown 1", "choose DropdownWithPlaceholder 2", "click Submit");
        Assert.Equal("Selected values:\n1 - 2", Game.Get<TMP_Text>("Result").text);
    }
}

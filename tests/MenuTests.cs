/*
 * Drives the menus through the same Run scripts as the level tests and checks start-up, moving
 * between the main menu, seasons and level boxes, quitting, the animated menu background, progress
 * kept across a restart, and the game settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void StartInitialisesEverySingletonAndShowsTheMainMenu()
    {
        Run("frames 1");
        string printed = Printed();
        foreach (string name in new[] { "MainMenu", "Seasons", "Levels", "Map", "Game", "GameUI", "Particles", "Sounds" })
        {
            // Each of the eight singletons must print "<name> initilized", spelt as the game
            // prints it, within the first frame.
            Assert.Contains(name + " initilized", printed);
        }
        Assert.True(MainMenu.Get().gameObject.activeSelf);
        Assert.False(new Level { levelID = Level.LevelID.Level001 }.IsLevelLocked());
        Assert.True(GameConfiguration.easyMode);
    }

    [Fact]
    public void PlayOpensTheSeasonsAndBackReturns()
    {
        Run("frames 1", "click Play");
        Assert.False(MainMenu.Get().gameObject.activeSelf);
        Assert.True(Seasons.Get().gameObject.activeSelf);
        Run("click Back");
        Assert.True(MainMenu.Get().gameObject.activeSelf);
        Assert.False(Seasons.Get().gameObject.activeSelf);
    }

    [Fact]
    public void ASeasonOpensTwelveBoxesInFourColumnsAndThreeRows()
    {
        // Set before the menu is built, so the first box shows a star.
        Level.SetStar(Level.LevelID.Level001, true);
        Run("frames 1", "click Play", "click Season01", "frames 1");
        LevelButton[] boxes = Levels.Get().GetComponentsInChildren<LevelButton>();
        Assert.Equal(12, boxes.Length);
        Assert.Equal(4, boxes.Select(b => b.transform.position.x).Distinct().Count());
        // Twelve boxes over 4 distinct x and 3 distinct y positions form the 4 by 3 grid.
        Assert.Equal(3, boxes.Select(b => b.transform.position.y).Distinct().Count());
        tk2dBaseSprite first = boxes[0].GetComponent<tk2dBaseSprite>();
        Assert.Equal("box_level", first.CurrentSprite.name);
        Assert.Equal("1", boxes[0].GetComponentInChildren<tk2dTextMesh>().text);
        Assert.Equal("star", boxes[0].GetComponentsInChildren<tk2dBaseSprite>()[1].CurrentSprite.name);
        Assert.Equal("box_locked", boxes[1].GetComponent<tk2dBaseSprite>().CurrentSprite.name);
        // A locked box carries no number text.
        Assert.Null(boxes[1].GetComponentInChildren<tk2dTextMesh>());

        Run("click Back", "frames 1");
        Assert.True(Seasons.Get().gameObject.activeSelf);
        // With includeInactive true an empty result means the boxes are gone, not merely hidden.
        Assert.Empty(Levels.Get().GetComponentsInChildren<LevelButton>(true));
    }

    [Fact]
    public void EscapeOnTheMainMenuQuitsThreeFramesLater()
    {
        // Escape is pressed, released and pressed again, yet the farewell prints only once.
        Run("frames 1", "key Escape", "frames 1", "keyup Escape", "key Escape", "frames 1");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Printed(), "Goodbye traveler.."));
        Run("frames 1");
        Assert.False(Engine.QuitRequested);
        Run("frames 1");
        // The first press is seen on frame 2; QuitRequested is still false after frame 4 and true
        // after frame 5, three frames later.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheMenusBackgroundDropsFireEverySixSecondsAndItsSpaceshipMovesLoopsAndFlashes()
    {
        Run("frames 1");
        Transform spaceship = Find("Spaceship").transform;
        tk2dBaseSprite flame = Find("SpaceshipIgnition").GetComponent<tk2dBaseSprite>();
        float x = spaceship.position.x;
        Run("frames 25");
        Assert.Equal(x + 0.5f, spaceship.position.x, 3);
        Assert.Equal(0.75f, flame.color.a, 1);
        Run("frames 230");
        // The ship has moved 0.5 in 25 frames, on average 0.02 a frame, and after 255 frames it is
        // past x -25 locally.
        Assert.True(spaceship.localPosition.x < -25);
        Assert.Null(Find("FireDrop(Clone)"));
        Run("frames 50");
        Transform drop = Find("FireDrop(Clone)").transform;
        // Precision 0 rounds both values to whole units, so these checks only place the drop near
        // the storm's height.
        Assert.Equal(Find("DropStorm").transform.position.y, drop.position.y, 0);
        Run("frames 10");
        Assert.Equal(Find("DropStorm").transform.position.y - 0.8f, drop.position.y, 0);
    }

    [Fact]
    public void LocksAndStarsAreKeptAcrossARestart()
    {
        string file = System.IO.Path.GetTempFileName();
        // Pointing PlayerPrefs at the same file again and making a new Program stands for a
        // restart; the star and the lock of box 2 must both come back.
        PlayerPrefs.UseFile(file);
        StartLevel(1);
        Run("key UpArrow", "frames 40");
        Assert.True(Level.GetStar(Level.LevelID.Level001));

        PlayerPrefs.UseFile(file);
        game = new Program();
        Run("frames 2", "click Play", "click Season01", "frames 2");
        LevelButton[] boxes = Levels.Get().GetComponentsInChildren<LevelButton>();
        Assert.Equal("star", boxes[0].GetComponentsInChildren<tk2dBaseSprite>()[1].CurrentSprite.name);
        Assert.Equal("box_locked", boxes[1].GetComponent<tk2dBaseSprite>().CurrentSprite.name);
        System.IO.File.Delete(file);
    }

    [Fact]
    public void TheSettingsChooseTheSpeedTheControlsAndTheSpareButtons()
    {
        PlayerPrefs.SetInt("speed", 1);
        StartLevel(1);
        Assert.False(GameConfiguration.easyMode);
        // Object arrays are compared element by element with their boxed types, so the multiplier
        // must be an int and both floats must match exactly.
        Assert.Equal(new object[] { 0.4f, 2, 2.8f }, new object[] { GameConfiguration.GetBlockSpeed(), GameConfiguration.GetPointsMultiplier(), GameConfiguration.GetGenerationPauseTime() });
        GameConfiguration.easyMode = true;
        Assert.Equal(new object[] { 0.25f, 1, 5.5f }, new object[] { GameConfiguration.GetBlockSpeed(), GameConfiguration.GetPointsMultiplier(), GameConfiguration.GetGenerationPauseTime() });

        Assert.True(Find("JoyStick").activeSelf);
        Assert.False(GameUI.Get().buttonIgnition.gameObject.activeSelf);
        GameUI.useJoystick = false;
        // With useJoystick off, RefreshButtons removes the joystick and shows the ignition button.
        GameUI.Get().RefreshButtons();
        Assert.Null(Find("JoyStick"));
        Assert.True(GameUI.Get().buttonIgnition.gameObject.activeSelf);

        int pressed = 0;
        GameUI.Get().SetAlt1("drop", b => pressed++);
        Assert.Equal("drop", GameUI.Get().buttonAlt1.GetSprite().CurrentSprite.name);
        Run("click Alt1");
        Assert.Equal(1, pressed);
        GameUI.Get().buttonAlt1.DisableButton(true);
        Run("click Alt1");
        // A disabled button ignores the click, so the count stays at 1.
        Assert.Equal(1, pressed);
        GameUI.Get().SetAlt1("button_empty", b => pressed++);
        // Setting the picture to button_empty hides the button.
        Assert.False(GameUI.Get().buttonAlt1.gameObject.activeSelf);
    }
}

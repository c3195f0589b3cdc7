/*
 * Each test checks one game rule on a fresh Play, whose constructor wipes PlayerPrefs and turns
 * the joystick on, so saved records and the control mode start the same in every test. Most tests
 * start level 1 through the menu with StartLevel. They then drive the player with typed key, tilt,
 * press and drag commands for a counted number of frames, and read the result off the player, the
 * map control or the UI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that play rests on.
public class RuleTests : Play
{
    [Fact]
    public void LevelRecordsKeepLocksBestScoresAndStarsUnderTheLevelsName()
    {
        // Marks Level001 unlocked under its prefs key; the next assertion expects the level after
        // Undefined to read as not locked.
        PlayerPrefs.SetInt("Level001_locked", 0);
        Run("frames 1");
        Assert.False(Level.IsNextLocked(Level.LevelID.Undefined));

        Level level = new GameObject().AddComponent<Level>();
        level.levelID = Level.LevelID.Level005;
        // Prefs were wiped, so Level005 starts locked, and unlocking the level after Level004 is
        // what frees it.
        Assert.True(level.IsLevelLocked());
        Level.UnlockNextLevel(Level.LevelID.Level004);
        Assert.False(level.IsLevelLocked());
        // Unlocking past Level012 still writes a record, 1 under the key 13_locked, and Level012
        // counts as the end level while Level011 does not.
        Level.UnlockNextLevel(Level.LevelID.Level012);
        Assert.Equal(1, PlayerPrefs.GetInt("13_locked"));
        Assert.True(Level.IsEndLevel(Level.LevelID.Level012));
        Assert.False(Level.IsEndLevel(Level.LevelID.Level011));

        // Only the best score is kept: 5 then 3 leaves 5, and 7 then replaces it under
        // Level005_score.
        level.SetLevelScore(5);
        level.SetLevelScore(3);
        Assert.Equal(5, level.GetLevelScore());
        level.SetLevelScore(7);
        Assert.Equal(7, PlayerPrefs.GetInt("Level005_score"));
        Level.SetStar(Level.LevelID.Level005, true);
        Assert.Equal(1, PlayerPrefs.GetInt("Level005_star"));
        Level.SetStar(Level.LevelID.Level005, false);
        Assert.False(Level.GetStar(Level.LevelID.Level005));
    }

    [Fact]
    public void TheHealthBarRoundsUpSoAnyHealthLeftShowsASegment()
    {
        StartLevel(1);
        tk2dBaseSprite[] segments = Find("HealthBar").GetComponentsInChildren<tk2dBaseSprite>();
        // Pairs of hit points and expected full segments. 100 fills 5, so each segment is worth
        // 20; 35 shows 2, and 1 still shows 1.
        foreach (int[] hitPointsAndFull in new[] { new[] { 100, 5 }, new[] { 35, 2 }, new[] { 20, 1 }, new[] { 1, 1 } })
        {
            Player.vitalBehaviour.hitPoints = hitPointsAndFull[0];
            Run("frames 1");
            Assert.Equal(hitPointsAndFull[1], segments.Count(s => s.CurrentSprite.name == "hb_full"));
        }
    }

    [Fact]
    public void LeavingTheMapFailsTheLevel()
    {
        StartLevel(1);
        // Flying straight up leaves the map. The player is switched off with full health, so the
        // failure is not damage, and the failed panel shows about 110 frames later.
        Run("key UpArrow", "frames 200");
        Assert.False(Player.gameObject.activeSelf);
        Assert.Equal(100, Player.vitalBehaviour.hitPoints);
        Run("frames 110");
        Assert.True(GameUI.Get().levelFailed.activeSelf);
    }

    [Fact]
    public void LandingOnThePadCostsNothing()
    {
        // With the joystick off, a 20-frame burst up and then 100 frames of fall end at rest at y
        // -8.25 with no health lost.
        GameUI.useJoystick = false;
        StartLevel(1);
        Run("key UpArrow", "frames 20", "keyup UpArrow", "frames 100");
        Assert.Equal(-8.25f, Player.transform.position.y, 2);
        Assert.Equal(100, Player.vitalBehaviour.hitPoints);
    }

    [Fact]
    public void AHazardCostsItsDamage()
    {
        StartLevel(1);
        GameObject rock = new GameObject("Rock");
        // The rock sits 1.25 to the right and its box is 1.5 wide, so it overlaps the player on
        // the first frame and costs its damage of 10 with the hit sound.
        rock.transform.position = Player.transform.position + new Vector3(1.25f, 0, 0);
        rock.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.5f, 1);
        rock.AddComponent<DemageCollider>().demage = 10;
        Run("frames 1");
        Assert.Contains("sound enemy_hit", Printed());
        Assert.Equal(90, Player.vitalBehaviour.hitPoints);
        Object.Destroy(rock);

        // Flying right into the level's own hazards costs a further 25, from 90 to 65.
        Run("key RightArrow", "frames 140");
        Assert.Contains("sound enemy_hit", Printed());
        Assert.Equal(65, Player.vitalBehaviour.hitPoints);
    }

    [Fact]
    public void TheJoystickSteersByTheDragOffsetUpToItsRadius()
    {
        StartLevel(1);
        // A drag of 25, -25 reads as 0.5, -0.5, an offset over a radius of 50. A drag of 100 is
        // held to length 1, and release zeroes both axes.
        Run("press JoyStick", "drag 25 -25", "frames 1");
        Assert.Equal(0.5f, Player.playerInput.xJoyIgnition);
        Assert.Equal(-0.5f, Player.playerInput.yJoyIgnition);
        Run("drag 0 50", "frames 10");
        Assert.True(Player.rigidbody.velocity.x > 0 && Player.rigidbody.velocity.y > 0);
        Run("drag 100 0", "frames 1");
        Assert.Equal(1, new Vector3(Player.playerInput.xJoyIgnition, Player.playerInput.yJoyIgnition, 0).magnitude, 3);
        Run("release");
        Assert.Equal(0, Player.playerInput.xJoyIgnition);
        Assert.Equal(0, Player.playerInput.yJoyIgnition);
    }

    [Fact]
    public void WithTheJoystickOffTiltAndTheIgnitionButtonSteer()
    {
        GameUI.useJoystick = false;
        StartLevel(1);
        Assert.Null(Find("JoyStick"));
        Assert.NotNull(Find("Ignition"));
        // Tilt 0.15 gives a sideways force of 10 and tilt 0.6 gives 20; the ignition button alone
        // lifts the player.
        Run("tilt 0.15", "frames 1");
        Assert.Equal(10, Player.constantForce.force.x, 3);
        Run("tilt 0.6", "frames 1");
        Assert.Equal(20, Player.constantForce.force.x, 3);
        Run("tilt 0", "press Ignition", "frames 20");
        Assert.True(Player.playerInput.ignitionButton);
        Assert.True(Player.rigidbody.velocity.y > 0);
        Run("release");
        Assert.False(Player.playerInput.ignitionButton);
    }

    [Fact]
    public void APrizeCarriedAcrossThePadInUnderASecondIsNotCollected()
    {
        StartLevel(1);
        // Takes the prize from the right, turns back and hops across the pad quickly. The player
        // ends left of x -17 still holding the prize, yet nothing is counted.
        Run("key RightArrow", "frames 15", "keyup RightArrow", "frames 10", "key LeftArrow", "frames 1", "key UpArrow", "frames 3", "keyup UpArrow", "frames 60");
        Assert.True(Player.transform.position.x < -17);
        Assert.NotNull(Player.GetPrizeItem());
        Assert.Equal(0, MapControll.Get().prizeCollected);
    }
}

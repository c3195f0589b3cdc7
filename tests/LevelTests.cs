/*
 * Plays levels through scripted input and checks what ends up in the scene. Each Run takes steps
 * such as frames N, click on a named object, key and keyup, and a key pressed in one step stays
 * down over the frames after it until its keyup. Results are read back by object name with Find,
 * through the singletons' Get methods and the Level queries, and from Printed, where sounds show
 * up as "sound <name>". StartLevel(n) opens level n directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void AnUnlockedBoxLoadsItsLevelBehindTheLoadingScreenAndFliesIn()
    {
        // A fresh start shows the second box locked (MenuTests sees it as box_locked), so clicking
        // it leaves the levels menu up and shuts no door.
        Run("frames 2", "click Play", "click Season01", "frames 2", "click New Game Object 2", "frames 1");
        Assert.True(Levels.Get().gameObject.activeSelf);
        Assert.DoesNotContain("door_on", Printed());

        // The first box shuts the loading door within one frame: door_on sounds and the levels
        // menu is already hidden.
        Run("click New Game Object 1", "frames 1");
        Assert.Contains("sound door_on", Printed());
        Assert.True(Find("LeftArm").activeSelf);
        Assert.False(Levels.Get().gameObject.activeSelf);
        // Fifty frames on, the door has opened on Level001 while the camera is still zoomed out
        // below 1 and the ship takes no input.
        Run("frames 50");
        Assert.Contains("sound door_off", Printed());
        Assert.Equal(Level.LevelID.Level001, MapControll.Get().currentLevel);
        Assert.NotNull(Find("Level001(Clone)"));
        Assert.True(MapControll.Get().gameCamera.ZoomFactor < 1);
        Assert.False(Player.inputEnabled);
        Assert.Null(Object.FindObjectOfType(typeof(DropStorm)));

        // After 110 more frames the zoom is exactly 1, input is on and the in-game UI shows.
        Run("frames 110");
        Assert.Equal(1, MapControll.Get().gameCamera.ZoomFactor);
        Assert.True(Player.inputEnabled);
        Assert.True(GameUI.Get().ingameUI.activeSelf);
    }

    [Fact]
    public void TheShipFliesOnItsThrustersUpToItsSpeedCap()
    {
        StartLevel(1);
        float y = Player.transform.position.y;
        Run("key UpArrow", "frames 20");
        Assert.True(Player.transform.position.y > y + 1);
        Assert.Contains("sound burst", Printed());
        Run("keyup UpArrow", "key RightArrow", "frames 10");
        // eulerAngles gives z from 0 to 360, so 350 means the ship image has turned 10 degrees
        // clockwise after ten frames of RightArrow, compared to one decimal.
        Assert.Equal(350, Player.playerImage.rotation.eulerAngles.z, 1);
        Run("frames 30");
        // The speed cap is checked as a band: after 30 more frames of RightArrow the x speed must
        // lie between 7 and 8.5.
        Assert.InRange(Player.rigidbody.velocity.x, 7, 8.5f);
    }

    [Fact]
    public void TouchingABoxLiftsItAndDropReleasesItWithTheShipsVelocity()
    {
        StartLevel(1);
        Run("key RightArrow", "frames 25");
        Assert.Contains("sound pick_box", Printed());
        ItemExtension box = Find("Box").GetComponent<ItemExtension>();
        // Picking the box up parents it to the ship and turns the spare Alt2 button into the drop
        // picture.
        Assert.Equal(Player.transform, box.transform.parent);
        Assert.Equal("drop", GameUI.Get().buttonAlt2.GetSprite().CurrentSprite.name);

        Run("key D", "frames 1");
        // D drops it: the box returns under the ship's own parent, keeps the ship's x velocity to
        // one decimal, and Alt2 hides.
        Assert.Equal(Player.transform.parent, box.transform.parent);
        Assert.Equal(Player.rigidbody.velocity.x, box.rigidbody.velocity.x, 1);
        Assert.False(GameUI.Get().buttonAlt2.gameObject.activeSelf);
        Run("keyup RightArrow", "keyup D", "frames 20");
        Assert.Null(Player.GetPrizeItem());
        // Twenty idle frames after the drop the box is still not liftable; after 20 frames of
        // UpArrow it is again.
        Assert.False(box.liftable);
        Run("key UpArrow", "frames 20");
        Assert.True(box.liftable);
    }

    [Fact]
    public void DeliveringEveryPrizeBoxCompletesTheLevelAndUnlocksTheNext()
    {
        StartLevel(1);
        // In 115 frames the box is carried right and back; by then it has vanished, success has
        // sounded and the in-game UI is hidden, but the level-complete panel only appears 100
        // frames later.
        Run("key RightArrow", "frames 15", "keyup RightArrow", "frames 10", "key LeftArrow", "frames 30", "keyup LeftArrow", "frames 60");
        string printed = Printed();
        Assert.Contains("sound dissaper", printed);
        Assert.Contains("sound success", printed);
        Assert.NotNull(Find("BoxDisapear(Clone)"));
        Assert.False(GameUI.Get().ingameUI.activeSelf);
        Assert.False(GameUI.Get().levelComplete.activeSelf);
        Run("frames 100");
        Assert.True(GameUI.Get().levelComplete.activeSelf);
        Assert.False(GameUI.Get().starObject.activeSelf);
        Assert.False(Level.IsNextLocked(Level.LevelID.Level001));
        tk2dBaseSprite bulb = Find("Bulb").GetComponent<tk2dBaseSprite>();
        float green = bulb.color.g;
        Run("frames 51");
        // The bulb's green is sampled 51 frames apart and the higher of the two samples must be
        // 183/255 to three places, so either sample may be the lower one.
        Assert.Equal(183 / 255f, System.Math.Max(green, bulb.color.g), 3);
        // Passes only if the head has moved away from local (0, 0.4, 0).
        Assert.NotEqual(Vector3.zero, Find("Head").transform.localPosition - new Vector3(0, 0.4f, 0));
    }

    [Fact]
    public void FlyingThroughTheStarTakesItForTheLevel()
    {
        StartLevel(1);
        Run("key UpArrow", "frames 40");
        Assert.Null(Find("Star"));
        Assert.NotNull(Find("StarDisapear(Clone)"));
        Assert.True(Level.GetStar(Level.LevelID.Level001));
    }

    [Fact]
    public void AHardLandingCostsTheSquaredSpeedAndAtZeroTheShipExplodesAndTheLevelFails()
    {
        // Set before the level is built; MenuTests shows that with this false the joystick goes
        // and the ignition button shows.
        GameUI.useJoystick = false;
        StartLevel(1);
        // Seventy frames of thrust up and right, then 150 coasting, end with hitPoints at zero or
        // below.
        Run("key UpArrow", "key RightArrow", "frames 70", "keyup UpArrow", "keyup RightArrow", "frames 150");
        string printed = Printed();
        Assert.True(Player.vitalBehaviour.hitPoints <= 0);
        Assert.Contains("sound player_destroy", printed);
        Assert.True(Player.smokeParticles.isPlaying);
        Assert.True(Player.explosionGenerator.GetComponentInChildren<ParticleSystem>().isPlaying);
        // The level-failed panel only shows 100 frames later, and input stays off.
        Run("frames 100");
        Assert.True(GameUI.Get().levelFailed.activeSelf);
        Assert.False(Player.inputEnabled);
    }

    [Fact]
    public void HittingTheDestructableWallCrushesItAndBreaksItWhenItsHitPointsRunOut()
    {
        StartLevel(1);
        // A short hop, 100 frames to settle, then 200 frames pushing right into the wall; the wall
        // breaks only after 30 further frames.
        Run("key UpArrow", "frames 3", "keyup UpArrow", "frames 100", "key RightArrow", "frames 200");
        string printed = Printed();
        Assert.Contains("sound stone_break", printed);
        Assert.Contains("sound player_crush", printed);
        Assert.NotNull(Find("Crush(Clone)"));
        Run("frames 30");
        Assert.Null(Find("Wall"));
        Assert.NotNull(Find("WallBreak(Clone)"));
    }

    [Fact]
    public void WaterSplashesSlowsAndLiftsTheShipAndRightsTheCrabThatJumpsOffWhenHit()
    {
        // Written before StartLevel(2), since a fresh start shows the second level locked.
        PlayerPrefs.SetInt("Level002_locked", 1);
        StartLevel(2);
        Assert.Equal(BackGround.BackGroundType.BGWater, MapControll.Get().currentBg.bgType);
        Assert.Null(Find("BGFlat"));
        Transform crab = Find("Crab").transform;
        // A z above 350 means the crab starts turned less than 10 degrees clockwise.
        Assert.True(crab.rotation.eulerAngles.z > 350);
        Run("key RightArrow", "frames 105");
        Assert.Contains("sound splash", Printed());
        Assert.NotNull(Find("WaterSplash(Clone)"));
        Assert.True(Player.GetComponent<WaterFloater>().waterSlow);
        Assert.True(Player.rigidbody.velocity.y > 0);
        Run("frames 10");
        Assert.Contains("sound jump", Printed());
        Assert.False(crab.collider.enabled);
        Run("keyup RightArrow", "key LeftArrow", "frames 1");
        // One frame after switching to LeftArrow the ship's constant force is -10 along x, to
        // three places.
        Assert.Equal(-10, Player.constantForce.force.x, 3);
        Run("frames 50");
        Assert.True(crab.position.y < -10);
    }

    [Fact]
    public void CarryingTheWeaponFFiresAFireDrop()
    {
        StartLevel(1);
        Run("key RightArrow", "frames 25", "key D", "frames 1", "keyup D", "frames 60");
        Assert.IsType<WeaponExtension>(Player.GetComponentInChildren<ItemExtension>());
        int hitPoints = Player.GetComponent<VitalBehaviour>().hitPoints;
        Run("key F", "frames 1");
        GameObject drop = Find("FireDrop(Clone)");
        float x = drop.transform.position.x;
        Run("frames 5");
        // A move of 0.5 over five frames is on average 0.1 along x per frame; firing leaves the
        // ship's hit points unchanged.
        Assert.Equal(x + 0.5f, drop.transform.position.x, 2);
        Assert.Equal(hitPoints, Player.GetComponent<VitalBehaviour>().hitPoints);
    }

    [Fact]
    public void TheCompassPointsGreenToThePrizeRedToThePadAndHidesWhenNoneIsLeft()
    {
        StartLevel(1);
        tk2dBaseSprite arrow = Find("Arrow").GetComponent<tk2dBaseSprite>();
        Transform compass = Find("Compass").transform;
        // Both colours have alpha 0.5: green toward the box while it is out, red toward StartField
        // once it is carried.
        Assert.Equal(new Color(0, 1, 0, 0.5f), arrow.color);
        Assert.True(PointsAt(compass, Find("Box").transform.position));
        Run("key RightArrow", "frames 15", "keyup RightArrow", "frames 10", "key LeftArrow", "frames 10");
        Assert.Equal(new Color(1, 0, 0, 0.5f), arrow.color);
        Assert.True(PointsAt(compass, Find("StartField").transform.position));
        Run("frames 20", "keyup LeftArrow", "frames 160");
        // The in-game UI is hidden after delivery, so it is shown again by hand; the arrow being
        // off then comes from no target being left.
        GameUI.Get().ingameUI.SetActive(true);
        Run("frames 1");
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraFollowsTheShipOutsideTheMiddleBandButNotPastTheMap()
    {
        StartLevel(1);
        tk2dCamera camera = MapControll.Get().gameCamera;
        // The screen is 20 wide at zoom 1, so a camera at x -10 shows x -20 to 0.
        Assert.Equal(-10, camera.transform.position.x, 2);
        Run("key RightArrow", "frames 150");
        float x = camera.transform.position.x;
        Assert.True(x > -10);
        // The ship may lead the camera by 0.2 of the 20-unit width, that is 4 units, plus 0.01
        // slack.
        Assert.InRange(Player.transform.position.x - x, 0, 0.2f * 20 + 0.01f);
        Player.playerInput.burst = true;
        Run("frames 1");
        Assert.InRange(Player.transform.position.x - camera.transform.position.x, -0.2f * 20 - 0.01f, 0);
        Run("keyup RightArrow", "key UpArrow", "frames 200");
        // 7.5 is half the 15-unit screen height at zoom 1, so the camera stops with its top edge
        // at y 10.
        Assert.Equal(10 - 7.5f, camera.transform.position.y, 2);
    }

    [Fact]
    public void PauseStopsTheLevelAndResumeGoesOn()
    {
        StartLevel(1);
        Run("key RightArrow", "frames 5", "click Pause");
        Vector3 position = Player.transform.position;
        Assert.True(GameUI.Get().levelPaused.activeSelf);
        Run("frames 20");
        Assert.Equal(position, Player.transform.position);
        Run("click Resume", "frames 20");
        Assert.False(GameUI.Get().levelPaused.activeSelf);
        Assert.True(GameUI.Get().ingameUI.activeSelf);
        // After Resume the ship moves on right, as RightArrow is still held.
        Assert.True(Player.transform.position.x > position.x);
    }

    [Fact]
    public void AfterAResultNextReplayAndExitLeadOn()
    {
        PlayerPrefs.SetInt("Level012_locked", 1);
        StartLevel(12);
        // Set again before each result; the script then clicks Replay or Next once 110 frames have
        // passed.
        MapControll.Get().customEnd = true;
        Run("frames 110", "click Replay", "frames 160");
        Assert.Equal(Level.LevelID.Level012, MapControll.Get().currentLevel);
        Assert.NotNull(Find("Level012(Clone)"));

        MapControll.Get().customEnd = true;
        // Next from Level012, the last of the season's 12 boxes, returns to the seasons screen and
        // unloads the level.
        Run("frames 110", "click Next", "frames 60");
        Assert.True(Seasons.Get().gameObject.activeSelf);
        Assert.Null(Find("Level012(Clone)"));

        // New Game Object 1 is the first box, which loads Level001 as in the first test; Next from
        // there loads Level002.
        Run("click Season01", "frames 2", "click New Game Object 1", "frames 160");
        MapControll.Get().customEnd = true;
        Run("frames 110", "click Next", "frames 160");
        Assert.Equal(Level.LevelID.Level002, MapControll.Get().currentLevel);
        Run("click Pause", "click Exit", "frames 1");
        Assert.True(Levels.Get().gameObject.activeSelf);
        Assert.Equal(12, Levels.Get().GetComponentsInChildren<LevelButton>().Length);
        Assert.Null(MapControll.Get().loadedLevel);
    }

    static bool PointsAt(Transform compass, Vector3 target)
    {
        // Moving the target to the compass's depth leaves only the direction in the screen plane;
        // a dot above 0.999 allows about 2.6 degrees off the compass's forward axis.
        target.z = compass.position.z;
        return Vector3.Dot(compass.rotation * Vector3.forward, (target - compass.position).normalized) > 0.999f;
    }
}

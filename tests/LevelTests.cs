using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void AnUnlockedBoxLoadsItsLevelBehindTheLoadingScreenAndFliesIn()
    {
        Run("frames 2", "click Play", "click Season01", "frames 2", "click New Game Object 2", "frames 1");
        Assert.True(Levels.Get().gameObject.activeSelf);
        Assert.DoesNotContain("door_on", Printed());

        Run("click New Game Object 1", "frames 1");
        Assert.Contains("sound door_on", Printed());
        Assert.True(Find("LeftArm").activeSelf);
        Assert.False(Levels.Get().gameObject.activeSelf);
        Run("frames 50");
        Assert.Contains("sound door_off", Printed());
        Assert.Equal(Level.LevelID.Level001, MapControll.Get().currentLevel);
        Assert.NotNull(Find("Level001(Clone)"));
        Assert.True(MapControll.Get().gameCamera.ZoomFactor < 1);
        Assert.False(Player.inputEnabled);
        Assert.Null(Object.FindObjectOfType(typeof(DropStorm)));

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
        Assert.Equal(350, Player.playerImage.rotation.eulerAngles.z, 1);
        Run("frames 30");
        Assert.InRange(Player.rigidbody.velocity.x, 7, 8.5f);
    }

    [Fact]
    public void TouchingABoxLiftsItAndDropReleasesItWithTheShipsVelocity()
    {
        StartLevel(1);
        Run("key RightArrow", "frames 25");
        Assert.Contains("sound pick_box", Printed());
        ItemExtension box = Find("Box").GetComponent<ItemExtension>();
        Assert.Equal(Player.transform, box.transform.parent);
        Assert.Equal("drop", GameUI.Get().buttonAlt2.GetSprite().CurrentSprite.name);

        Run("key D", "frames 1");
        Assert.Equal(Player.transform.parent, box.transform.parent);
        Assert.Equal(Player.rigidbody.velocity.x, box.rigidbody.velocity.x, 1);
        Assert.False(GameUI.Get().buttonAlt2.gameObject.activeSelf);
        Run("keyup RightArrow", "keyup D", "frames 20");
        Assert.Null(Player.GetPrizeItem());
        Assert.False(box.liftable);
        Run("key UpArrow", "frames 20");
        Assert.True(box.liftable);
    }

    [Fact]
    public void DeliveringEveryPrizeBoxCompletesTheLevelAndUnlocksTheNext()
    {
        StartLevel(1);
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
        Assert.Equal(183, System.Math.Max(green, bulb.color.g));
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
}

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
        Level.SetStar(Level.LevelID.Level001, true);
        Run("frames 1", "click Play", "click Season01", "frames 1");
        LevelButton[] boxes = Levels.Get().GetComponentsInChildren<LevelButton>();
        Assert.Equal(12, boxes.Length);
        Assert.Equal(4, boxes.Select(b => b.transform.position.x).Distinct().Count());
        Assert.Equal(3, boxes.Select(b => b.transform.position.y).Distinct().Count());
        tk2dBaseSprite first = boxes[0].GetComponent<tk2dBaseSprite>();
        Assert.Equal("box_level", first.CurrentSprite.name);
        Assert.Equal("1", boxes[0].GetComponentInChildren<tk2dTextMesh>().text);
        Assert.Equal("star", boxes[0].GetComponentsInChildren<tk2dBaseSprite>()[1].CurrentSprite.name);
        Assert.Equal("box_locked", boxes[1].GetComponent<tk2dBaseSprite>().CurrentSprite.name);
        Assert.Null(boxes[1].GetComponentInChildren<tk2dTextMesh>());

        Run("click Back", "frames 1");
        Assert.True(Seasons.Get().gameObject.activeSelf);
        Assert.Empty(Levels.Get().GetComponentsInChildren<LevelButton>(true));
    }

    [Fact]
    public void EscapeOnTheMainMenuQuitsThreeFramesLater()
    {
        Run("frames 1", "key Escape", "frames 1");
        Assert.Contains("Goodbye traveler..", Printed());
        Run("frames 2");
        Assert.False(Engine.QuitRequested);
        Run("frames 1");
        Assert.True(Engine.QuitRequested);
    }
}

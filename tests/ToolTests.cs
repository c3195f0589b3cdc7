/*
 * Builds a small level by hand from tiles and ground sprites, then ticks each editor tool's flag
 * in turn and runs one frame after each so the tool acts. MapGrid snaps and scales the tiles,
 * LeafGenerator decorates them, TileFixer strips health, GrassGenerator spreads grass and
 * PanelOrganizer gathers instantiators. A second test feeds tilt to the accelerometer readout and
 * drives the toolkit's demo spin and reload controllers by message.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The editor's level tools and the 2D Toolkit's demo controllers, on objects made here.
public class ToolTests : Play
{
    /// <summary>
    /// Makes a stone tile under the parent at the given local spot, with MapTile's destructable
    /// flag set as asked and a VitalBehaviour for TileFixer to keep or remove.
    /// </summary>
    static GameObject Tile(GameObject parent, float x, float y, bool destructable)
    {
        GameObject tile = new GameObject("Tile");
        tile.transform.parent = parent.transform;
        tile.transform.localPosition = new Vector3(x, y, 0);
        tile.AddComponent<tk2dSprite>().SetSprite(PanelOrganizer.Get().seasonCollection1, "stone1");
        tile.AddComponent<MapTile>().destructable = destructable;
        tile.AddComponent<VitalBehaviour>();
        return tile;
    }

    [Fact]
    public void TheLevelToolsRunOnceWhenTheirFlagIsTicked()
    {
        Run("frames 1");
        GameObject level = new GameObject("Level");
        // The low tile is destructable and the high one is not, and the low tile has an extra
        // child before any leaves are grown.
        GameObject low = Tile(level, 2.3f, -3.7f, true);
        GameObject high = Tile(level, 2.3f, 0.2f, false);
        new GameObject("Old").transform.parent = low.transform;

        MapGrid grid = level.AddComponent<MapGrid>();
        grid.mapGrid = new Vector2(1, 1);
        grid.tileSize = new Vector2(2, 2);
        // With a cell of 1 and tiles of 2, the low tile moves from 2.3, -3.7 to 2.5, -3.5 and is
        // scaled to 2 by 2; the test then clears the flag itself.
        grid.preocessGrid = true;
        Run("frames 1");
        Assert.Equal(new Vector3(2.5f, -3.5f, 0), low.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 1), low.transform.localScale);
        grid.preocessGrid = false;

        LeafGenerator leaves = level.AddComponent<LeafGenerator>();
        leaves.stoneGen = leaves.grassGen = leaves.leafGen = true;
        Run("frames 1");
        // Empties the captured output, checking that it holds no exception.
        Printed();
        Assert.False(leaves.stoneGen || leaves.grassGen || leaves.leafGen);
        // The destructable tile keeps a stone sprite and gets only leaf children, ending with 0, 2
        // or 3 children; the other gets at most one stone_grass child.
        Assert.StartsWith("stone", low.GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.All(low.GetComponentsInChildren<tk2dSprite>().Skip(1), s => Assert.StartsWith("leaf", s.CurrentSprite.name));
        Assert.Contains(low.transform.childCount, new[] { 0, 2, 3 });
        Assert.All(high.GetComponentsInChildren<tk2dSprite>().Skip(1), s => Assert.Equal("stone_grass", s.CurrentSprite.name));
        Assert.InRange(high.transform.childCount, 0, 1);

        level.AddComponent<TileFixer>().fixTiles = true;
        Run("frames 1");
        // TileFixer keeps health only on destructable tiles.
        Assert.NotNull(low.GetComponent<VitalBehaviour>());
        Assert.Null(high.GetComponent<VitalBehaviour>());

        GameObject ground = new GameObject("Ground");
        // A ground sprite 18 wide and 2 high at the origin gets 4 grass sprites, all at height
        // 0.9.
        ground.AddComponent<tk2dSprite>().SetSprite(new tk2dSpriteCollectionData { spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "ground", colliderSize = new Vector3(18, 2, 1) } } }, "ground");
        ground.AddComponent<GrassGenerator>().generate = true;
        Run("frames 1");
        Assert.Equal(4, ground.transform.childCount);
        Assert.All(ground.GetComponentsInChildren<tk2dSprite>().Skip(1), s => Assert.Equal(0.9f, s.transform.position.y, 3));
        GameObject wide = new GameObject("Wide");
        wide.transform.position = new Vector3(30, 0, 0);
        wide.AddComponent<tk2dSprite>().SetSprite(new tk2dSpriteCollectionData { spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "ground", colliderSize = new Vector3(40, 2, 1) } } }, "ground");
        wide.AddComponent<GrassGenerator>().generate = true;
        Run("frames 1");
        // The 40-wide ground centred at x 30 spans 10 to 50. Grass child i must fall in the 4-unit
        // slot from 10+4i to 14+4i, so the grass is spread in order across the whole width.
        for (int i = 0; i < 10; i++)
        {
            Assert.InRange(wide.transform.GetChild(i).position.x, 10 + 4 * i, 14 + 4 * i);
            Assert.Equal(0.9f, wide.transform.GetChild(i).position.y, 3);
        }

        PanelOrganizer organizer = PanelOrganizer.Get();
        // Instantiators are collected in root order, Map giving MapControll and Game before
        // Sounds, and the flag resets itself.
        organizer.roots = new[] { Find("Map"), Find("Sounds") };
        organizer.setInstantiators = true;
        Run("frames 1");
        Assert.Equal(new[] { "MapControll", "Game", "Sounds" }, organizer.instantiators.Select(i => i.GetType().Name));
        Assert.False(organizer.setInstantiators);
    }

    [Fact]
    public void TheAccelerometerReadoutAndTheDemoControllersWork()
    {
        GameObject readout = new GameObject("Readout");
        tk2dTextMesh text = readout.AddComponent<tk2dTextMesh>();
        readout.AddComponent<AccelerometerTest>();
        Run("tilt 0.5", "frames 1");
        // Tilt 0.5 shows in the text mesh as the arcsine of 0.5.
        Assert.Equal(Mathf.Asin(0.5f).ToString(), text.text);

        GameObject spinner = new GameObject("Spinner");
        spinner.AddComponent<tk2dDemoButtonController>();
        spinner.SendMessage("SpinLeft");
        Run("frames 50");
        // SpinLeft turns to 4 degrees over 50 frames. SpinRight then turns back at the same rate,
        // 2 degrees in 25 frames, and StopSpinning holds the angle.
        Assert.Equal(4, spinner.transform.rotation.eulerAngles.y, 1);
        spinner.SendMessage("SpinRight");
        Run("frames 25");
        Assert.Equal(2, spinner.transform.rotation.eulerAngles.y, 1);
        spinner.SendMessage("StopSpinning");
        Run("frames 25");
        Assert.Equal(2, spinner.transform.rotation.eulerAngles.y, 1);

        spinner.AddComponent<tk2dDemoReloadController>();
        // Reload brings the scene back: the hand-made spinner is gone and the scene's
        // PanelOrganizer is there again.
        spinner.SendMessage("Reload");
        Run("frames 1");
        Assert.Null(Find("Spinner"));
        Assert.NotNull(Find("PanelOrganizer"));
    }
}

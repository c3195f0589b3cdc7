/*
 * Builds the level-selection grid. Each call clears the old boxes and creates one sprite button
 * per level from a start level, wired to PanelOrganizer's LevelsToGame message. The boxes are laid
 * out in four columns. InitInstance also stores 1 under the first level's "_locked" key.
 */
using UnityEngine;

public class Levels : Instantiator
{
    private static Levels c_Instance = null;

    public override void InitInstance()
    {
        c_Instance = this;
        string levelName = Level.LevelID.Level001.ToString() + "_locked";
        PlayerPrefs.SetInt(levelName, 1);
        print("Levels initilized");
    }

    public static Levels Get()
    {
        return c_Instance;
    }

    public void ClearLevelBoxes()
    {
        LevelButton[] buttons = GetComponentsInChildren<LevelButton>(true);
        for (int it = 0; it < buttons.Length; it++)
        {
            buttons[it].gameObject.SetActive(false);
            // Deactivating first hides the box at once, because Destroy only takes effect after
            // the current frame.
            GameObject.Destroy(buttons[it].gameObject);
        }
    }

    public void OrganizeLevelBoxes(Level startLevel, int levelCount)
    {
        ClearLevelBoxes();
        System.Collections.Generic.List<GameObject> levelObjects = new System.Collections.Generic.List<GameObject>();

        int currentLvlIndex = (int)startLevel.levelID;
        for(int it = 0; it < levelCount; it++)
        {
            GameObject newLevel = new GameObject();
            newLevel.transform.parent = this.transform;
            newLevel.transform.localScale = Vector3.one;

            tk2dSprite sprite = newLevel.AddComponent<tk2dSprite>();
            sprite.SetSprite(PanelOrganizer.Get().levelBoxCollection1, "box_locked");
            sprite.scale = new Vector3(0.8f, 0.8f, 1);

            Przycisk przycisk = newLevel.AddComponent<Przycisk>();
            przycisk.targetObject = PanelOrganizer.Get().gameObject;
            przycisk.messageName = "LevelsToGame";

            Level current = newLevel.AddComponent<Level>();
            // IDs run consecutively from the start level; for example, start 12 with levelCount 12
            // gives 12 through 23.
            current.levelID = (Level.LevelID)(currentLvlIndex + it);
            newLevel.AddComponent<LevelButton>();

            levelObjects.Add(newLevel);
        }

        GameObject[] gameObjects = levelObjects.ToArray();
        int lines = 4;
        float boardWidth = 18;
        float boardHeight = 14;
        float cellWidth = boardWidth / lines;
        // Integer division: 12 levels over 4 columns gives 3 rows, so cellHeight is 14/3 ≈ 4.67.
        float cellHeight = boardHeight / (levelCount / lines);
        for (int it = 0; it < gameObjects.Length; it++)
        {
            int cellX = it % lines;
            int cellY = it / lines;
            // Columns are centred in their cells, while rows start at the top edge. Item 5 gives x
            // = -9 + 4.5 + 2.25 = -2.25 and y = 7 - 4.67 ≈ 2.33.
            gameObjects[it].transform.localPosition =  new Vector3(-boardWidth / 2 + cellX * cellWidth + cellWidth / 2, boardHeight / 2 - cellY * cellHeight, 0);            
        }
    }
}

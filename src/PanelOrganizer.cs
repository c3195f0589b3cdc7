/*
 * Central screen switcher. Start runs InitInstance on each non-null listed Instantiator so their
 * static Get methods work, then applies app settings, loads configuration and shows the main menu.
 * The transition methods move between menu, seasons, level grid and game by toggling root objects
 * and driving MapControll. Because the class runs in edit mode, ticking setInstantiators rebuilds
 * the instantiators list from roots.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelOrganizer : MonoBehaviour
{
    public tk2dFontData fontData1;

    public tk2dSpriteCollectionData levelBoxCollection1;

    public tk2dSpriteCollectionData seasonCollection1;

    public tk2dSpriteCollectionData seasonBackground1;
    
    /// <summary>
    /// Frame countdown for quitting: 0 means idle, a positive value counts down, and -1 means quit
    /// has already been requested.
    /// </summary>
    float delayExit = 0;

    Level levelsSet;

    public enum CurrentPanel
    {
        None,
        SelectLevel,
        Game,
        LevelMap,
        About,
        MainMenu
    };
    public CurrentPanel currentPanel = CurrentPanel.None;

    public Instantiator[] instantiators;

    public GameObject[] roots;

    public bool setInstantiators = false;

    private static PanelOrganizer c_Instance = null;

    public static PanelOrganizer Get()
    {
        if (c_Instance == null)
        {
            // Lazy lookup, so this works even before Start, unlike the Instantiator singletons,
            // which stay null until InitInstance.
            c_Instance = (PanelOrganizer)FindObjectOfType(typeof(PanelOrganizer));
        }
        return c_Instance;
    }
    
    void Start()
    {
        foreach (Instantiator it in instantiators)
        {
            if (it)
            {
                it.InitInstance();
            }
        }
        
        Application.targetFrameRate = 50;
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameConfiguration.LoadConfiguration();

        // MainMenu.Get depends on the InitInstance loop above having run.
        MainMenu.Get().gameObject.SetActive(true);
    }
    
    void Update()
    {
        if(Input.touchCount > 0)
            GameConfiguration.touchUsed = true;
	   
        // ExitApp sets 3, so Quit runs on the third Update after the request. Setting -1 then
        // prevents a second Quit and makes ExitApp ignore later requests.
        if(delayExit > 0)
        {
            delayExit--;
            if(delayExit == 0)
            {
                delayExit = -1;
                Application.Quit();
            }
        }

        // This also runs in the editor: it gathers every Instantiator under roots, inactive ones
        // included, then clears the flag.
        if(setInstantiators)
        {
            System.Collections.Generic.List<Instantiator> instList = new System.Collections.Generic.List<Instantiator>();
            foreach(GameObject obj in roots)
            {
                Instantiator[] objInst = obj.GetComponentsInChildren<Instantiator>(true);
                instList.AddRange(objInst);
            }

            instantiators = instList.ToArray();

            setInstantiators = false;
        }
    }

    public void MenuToSeasons()
    {
        MainMenu.Get().gameObject.SetActive(false);
        Seasons.Get().gameObject.SetActive(true);
    }

    public void SeasonsToMenu()
    {
        Seasons.Get().gameObject.SetActive(false);
        MainMenu.Get().gameObject.SetActive(true);
    }

    public void SeasonToLevels(GameObject senderObject)
    {    
        Level sender = senderObject.GetComponent<Level>();
        // Remembered so that ExitLevel can rebuild the same 12-box grid.
        levelsSet = sender;
        Seasons.Get().gameObject.SetActive(false);
        Levels.Get().OrganizeLevelBoxes(sender, 12);
        Levels.Get().gameObject.SetActive(true);
    }

    public void LevelsToSeasons(GameObject senderObject)
    {
        Levels.Get().ClearLevelBoxes();
        Levels.Get().gameObject.SetActive(false);
        Seasons.Get().gameObject.SetActive(true);
    }
    
    public void LevelsToGame(GameObject senderObject)
    {       
        Level sender = senderObject.GetComponent<Level>();
        
        if (sender.IsLevelLocked() == false)
        {
            Levels.Get().gameObject.SetActive(false);
            MapControll.Get().gameObject.SetActive(true);
            MapControll.Get().InitMap(sender.levelID);
        }
    }

    public void ResumeLevel()
    {
        GameUI.Get().DesactivateAll();
        MapControll.Get().loadedLevel.gameObject.SetActive(true);
        MapControll.Get().InitIgnoreCollision();

        GameUI.Get().ingameUI.SetActive(true);
    }

    public void PauseLevel()
    {
        GameUI.Get().DesactivateAll();
        MapControll.Get().loadedLevel.gameObject.SetActive(false);
        GameUI.Get().levelPaused.gameObject.SetActive(true);
    }

    public void NextLevel(GameObject senderObject)
    {
        // The final level returns to seasons through a coroutine on this component; any other
        // level loads the next enum value.
        if (Level.IsEndLevel(MapControll.Get().currentLevel))
        {
            StartCoroutine(MapControll.Get().ReturnToSeasons());
        }
        else
        {
            Level.LevelID levelID = MapControll.Get().currentLevel + 1;
            GameUI.Get().DesactivateAll();
            MapControll.Get().InitMap(levelID);
        }
    }

    public void ReplayLevel(GameObject senderObject)
    {
        GameUI.Get().DesactivateAll();
        MapControll.Get().InitMap(MapControll.Get().currentLevel);
    }

    public void ExitLevel(GameObject senderObject)
    {
        Levels.Get().OrganizeLevelBoxes(levelsSet, 12);
        Levels.Get().gameObject.SetActive(true);
        MapControll.Get().RemoveLoadedLevel();
        GameUI.Get().DesactivateAll();
        MapControll.Get().RestoreCameraPos();
    }
    
	public void ExitApp()
	{
        if (delayExit == 0)
        {
            print("Goodbye traveler..");
            delayExit = 3;
        }
	}
}

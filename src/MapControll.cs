/*
 * Runs the map screen and the level being played. Behind a loading screen it clones the chosen
 * Level child under gameControll, switches to the matching background and uses that background's
 * collider as the map bounds, and totals the level's prizes. It then zooms the camera from the
 * map-fitting view to zoom 1 before handing control to the player. Each frame it checks for
 * completion and failure, waits out a shared delay before showing the result panel, and keeps the
 * camera following the player inside the bounds. Other scripts reach the instance through Get.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapControll : Instantiator
{
    /// <summary>
    /// Running total added by CollectPrize; reset to zero on each level load.
    /// </summary>
    public int prizeCollected;

    /// <summary>
    /// Sum of the positive prize values in the loaded level; a level with no prized items is
    /// complete as soon as checks start, since 0 &gt;= 0.
    /// </summary>
    public int prizeToCollect;

    public bool starCollected;

    /// <summary>
    /// Lets other code end the level as complete regardless of prizes; cleared on each level load.
    /// </summary>
    public bool customEnd;

    public tk2dCamera gameCamera;

    public GameObject gameControll;

    public GameObject loadedLevel;

    public GameObject dynamicObjects;

    public BackGround currentBg;

    public Level.LevelID currentLevel;

    /// <summary>
    /// Collider of the current background; its bounds limit the camera, size the zoom and mark
    /// where the player counts as out of the map.
    /// </summary>
    private BoxCollider mapBoundry;

    public MapGrid mapGrid;

    public PlayerScript player;

    public List<ItemExtension> itemsToCollect = new List<ItemExtension>();

    public StartField startField;

    /// <summary>
    /// Countdown in seconds before the complete or failed panel appears, set to 2 on each level
    /// load and shared by both outcomes.
    /// </summary>
    private float completedDelay;

    private bool cameraFlytrough;

    /// <summary>
    /// Time.time when the fly-through began.
    /// </summary>
    private float flyThoughStart;

    /// <summary>
    /// True from InitMap until the fly-through ends, so outcomes are not checked while loading or
    /// zooming in.
    /// </summary>
    private bool deadZone;

    private static MapControll instance;

    /// <summary>
    /// Fractions of the screen (left, right, bottom, top) bounding the box the player may move in
    /// before the camera follows.
    /// </summary>
    private Vector4 cameraMargin = Vector4.zero;

    /// <summary>
    /// World-space view edges: x left, y right, z bottom, w top.
    /// </summary>
    private Vector4 cameraBorders = Vector4.zero;

    /// <summary>
    /// World-space edges of the follow box, in the same order as cameraBorders.
    /// </summary>
    private Vector4 playerBorders = Vector4.zero;

    /// <summary>
    /// Zoom-in length in seconds; the first FLYTROUGH_DELAY seconds of it hold the starting zoom.
    /// </summary>
    private static float FLYTROUGH_TIME = 2f;

    private static float FLYTROUGH_DELAY = 0.1f;

    public override void InitInstance()
    {
        instance = this;
        print("Map initilized");
    }

    /// <summary>
    /// Returns the cached instance, searching the scene only while none is set.
    /// </summary>
    public static MapControll Get()
    {
        if (instance == null)
        {
            instance = (MapControll)FindObjectOfType(typeof(MapControll));
        }
        return instance;
    }

    /// <summary>
    /// The active background becomes current, gets fireworks on and supplies the bounds; inactive
    /// ones get fireworks off. Level children are hidden because InitMapCoroutine clones them
    /// rather than showing them.
    /// </summary>
    private void Start()
    {
        BackGround[] backGrounds = GetComponentsInChildren<BackGround>(true);
        foreach (BackGround backGround in backGrounds)
        {
            if (backGround.gameObject.activeInHierarchy)
            {
                currentBg = backGround;
                currentBg.EnableMapFireworks();
                mapBoundry = (BoxCollider)currentBg.gameObject.collider;
                RestoreCameraPos();
            }
            else
            {
                backGround.DisableMapFireworks();
            }
        }
        Level[] levels = GetComponentsInChildren<Level>(true);
        foreach (Level level in levels)
        {
            level.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Does nothing until a level is loaded.
        InitIgnoreCollision();
    }

    private void Update()
    {
        // The burst sound plays while the player's ignition particles run and stops otherwise,
        // including when there is no player.
        if (player != null && player.gameObject.activeInHierarchy && player.playerInput && player.playerInput.ignitionParticle.isPlaying)
        {
            Sounds.Get().PlayBurst();
        }
        else
        {
            Sounds.Get().StopBurst();
        }
        if (!deadZone && IsLevelActive())
        {
            if (IsLevelComplete() && !GameUI.Get().levelComplete.activeSelf)
            {
                if (completedDelay > 0f)
                {
                    // True only on the first frame of the countdown, while completedDelay still
                    // holds the value set at load, so the success sound plays once.
                    if (completedDelay == 2f)
                    {
                        Sounds.Get().PlaySuccess();
                    }
                    GameUI.Get().DesactivateAll();
                    completedDelay -= Time.deltaTime;
                }
                else
                {
                    // Runs a single time: once the panel is active the enclosing check stops
                    // matching.
                    Level.UnlockNextLevel(currentLevel);
                    GameUI.Get().levelComplete.SetActive(true);
                    GameUI.Get().starObject.SetActive(Level.GetStar(currentLevel));
                }
            }
            if (IsLevelFailed() && !GameUI.Get().levelFailed.activeSelf)
            {
                // Same countdown as completion, without a sound.
                if (completedDelay > 0f)
                {
                    GameUI.Get().DesactivateAll();
                    completedDelay -= Time.deltaTime;
                }
                else
                {
                    GameUI.Get().levelFailed.SetActive(true);
                }
            }
            // Once either outcome holds, input stays off for the rest of the level.
            if (IsLevelFailed() || IsLevelComplete())
            {
                if (player.inputEnabled)
                {
                    player.inputEnabled = false;
                }
            }
        }
        if (cameraFlytrough)
        {
            // Progress spans 1.9 seconds after a 0.1 second hold: 1.05 seconds after the start
            // gives (1.05 - 0.1) / 1.9 = 0.5; the clamps keep it between 0 and 1.
            float progress = (Time.time - flyThoughStart - FLYTROUGH_DELAY) / (FLYTROUGH_TIME - FLYTROUGH_DELAY);
            if (progress > 1f)
            {
                progress = 1f;
            }
            if (progress < 0f)
            {
                progress = 0f;
            }
            CameraZoom(progress);
            // At the end, input, the in-game UI and outcome checks resume.
            if (progress >= 1f)
            {
                cameraFlytrough = false;
                player.inputEnabled = true;
                GameUI.Get().ingameUI.gameObject.SetActive(true);
                deadZone = false;
            }
        }
    }

    private void FixedUpdate()
    {
        if (player || cameraFlytrough)
        {
            CameraFallow();
        }
    }

    public void RestartMap()
    {
        InitMap(currentLevel);
    }

    /// <summary>
    /// Detaches and destroys the cloned level, resets currentLevel to Undefined and turns
    /// background fireworks back on; does nothing when no level is loaded.
    /// </summary>
    public void RemoveLoadedLevel()
    {
        if (loadedLevel != null)
        {
            loadedLevel.SetActive(false);
            loadedLevel.transform.parent = null;
            Destroy(loadedLevel.gameObject);
            loadedLevel = null;
            currentLevel = Level.LevelID.Undefined;
            if (currentBg)
            {
                currentBg.EnableMapFireworks();
            }
        }
    }

    /// <summary>
    /// Turns fireworks off on every background, shows the one of the requested type and hides the
    /// previous one, then takes its collider as the bounds; if several share the type, the last
    /// found becomes current.
    /// </summary>
    public void SetBackGround(BackGround.BackGroundType backType)
    {
        BackGround[] backGrounds = GetComponentsInChildren<BackGround>(true);
        foreach (BackGround backGround in backGrounds)
        {
            backGround.DisableMapFireworks();
            if (backGround.bgType == backType)
            {
                if (currentBg && currentBg != backGround)
                {
                    backGround.gameObject.SetActive(true);
                    backGround.DisableMapFireworks();
                    currentBg.gameObject.SetActive(false);
                    currentBg.DisableMapFireworks();
                }
                currentBg = backGround;
                mapBoundry = (BoxCollider)currentBg.gameObject.collider;
            }
        }
    }

    public void InitMap(Level.LevelID level)
    {
        // Set before the coroutine first yields, so the old level's state cannot trigger a panel
        // during loading.
        deadZone = true;
        StartCoroutine(InitMapCoroutine(level));
    }

    /// <summary>
    /// Waits for the loading screen to cover, unloads the level, resets UI and camera and shows the
    /// seasons screen, then waits until the loading screen clears; must run as a coroutine.
    /// </summary>
    public IEnumerator ReturnToSeasons()
    {
        Loading.Get().InitLoading();
        while (Loading.Get().IsLoading())
        {
            yield return null;
        }
        RemoveLoadedLevel();
        GameUI.Get().DesactivateAll();
        RestoreCameraPos();
        Seasons.Get().gameObject.SetActive(true);
        Loading.Get().HideLoading();
        while (!Loading.Get().IsLoadingClear())
        {
            yield return null;
        }
    }

    public IEnumerator InitMapCoroutine(Level.LevelID level)
    {
        Loading.Get().InitLoading();
        while (Loading.Get().IsLoading())
        {
            yield return null;
        }
        // Everything from here runs while the loading screen covers the view.
        completedDelay = 2f;
        customEnd = false;
        RemoveLoadedLevel();
        currentLevel = level;
        Level[] levels = GetComponentsInChildren<Level>(true);
        foreach (Level lvl in levels)
        {
            if (lvl.levelID == currentLevel)
            {
                // Clone sits under gameControll at zero offset and unit scale, and its background
                // is switched in.
                loadedLevel = (GameObject)Instantiate(lvl.gameObject);
                loadedLevel.transform.parent = gameControll.transform;
                loadedLevel.transform.localPosition = Vector3.zero;
                loadedLevel.transform.localScale = Vector3.one;
                SetBackGround(lvl.bgType);
                loadedLevel.SetActive(true);
            }
        }
        // The level ID must match a Level child, since loadedLevel is used from here on without a
        // check, and the clone must hold a MapGrid, a PlayerScript and a StartField.
        mapGrid = loadedLevel.gameObject.GetComponentInChildren<MapGrid>();
        // Grid snapping stays off during play.
        mapGrid.preocessGrid = false;
        player = loadedLevel.gameObject.GetComponentInChildren<PlayerScript>();
        player.rigidbody.drag = 0.5f;
        player.playerInput = player.GetComponent<PlayerInput>();
        // Input stays off until the fly-through ends.
        player.inputEnabled = false;
        startField = loadedLevel.gameObject.GetComponentInChildren<StartField>();
        prizeCollected = 0;
        prizeToCollect = 0;
        itemsToCollect.Clear();
        // Inactive items count too; items with prizes 1, 0 and 2 give prizeToCollect 3 and two
        // entries in itemsToCollect.
        ItemExtension[] itemExts = loadedLevel.gameObject.GetComponentsInChildren<ItemExtension>(true);
        foreach (ItemExtension iExt in itemExts)
        {
            if (iExt.prize > 0)
            {
                prizeToCollect += iExt.prize;
                itemsToCollect.Add(iExt);
            }
        }
        // Needs player set above, since each item's physics collider is made to ignore the
        // player's collider.
        InitIgnoreCollision();
        // Starts the camera at the map-fitting zoom.
        CameraZoom(0f);
        Loading.Get().HideLoading();
        while (!Loading.Get().IsLoadingClear())
        {
            yield return null;
        }
        // The fly-through starts only once the loading screen is clear; Update then drives it and
        // clears deadZone.
        cameraFlytrough = true;
        flyThoughStart = Time.time;
        GameUI.Get().ingameUI.gameObject.SetActive(false);
        GameUI.Get().ResetAltButtons();
    }

    public void InitIgnoreCollision()
    {
        if (loadedLevel)
        {
            ItemExtension[] itemExts = loadedLevel.gameObject.GetComponentsInChildren<ItemExtension>(true);
            foreach (ItemExtension itemExtension in itemExts)
            {
                Physics.IgnoreCollision(itemExtension.GetPhysicsCollider(), player.collider);
            }
        }
    }

    public void CollectPrize(int prize)
    {
        prizeCollected += prize;
    }

    public void CollectStar()
    {
        starCollected = true;
    }

    public bool IsLevelComplete()
    {
        return prizeCollected >= prizeToCollect || customEnd;
    }

    public bool IsLevelActive()
    {
        return loadedLevel != null && loadedLevel.activeInHierarchy;
    }

    /// <summary>
    /// Failed when hit points are zero or below, or when the player is more than 1 unit outside the
    /// bounds on either axis; the second case also deactivates the player.
    /// </summary>
    public bool IsLevelFailed()
    {
        if (player.GetComponent<VitalBehaviour>().hitPoints <= 0)
        {
            return true;
        }
        if (player.transform.position.x < mapBoundry.bounds.min.x - 1f || player.transform.position.x > mapBoundry.bounds.max.x + 1f || player.transform.position.y < mapBoundry.bounds.min.y - 1f || player.transform.position.y > mapBoundry.bounds.max.y + 1f)
        {
            player.gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shifts the camera just enough to bring the player back inside the follow box, then clamps so
    /// the view stays within the map bounds. With a 10-unit view starting at x 0 and normal
    /// margins, the box runs from 4 to 6, so a player at 7 moves the camera 1 unit right.
    /// </summary>
    private void CameraFallow()
    {
        Rect screenExtents = gameCamera.ScreenExtents;
        Vector3 cameraPos = gameCamera.transform.position;
        Vector3 playerPos = player.transform.position;
        Vector3 shift = Vector3.zero;
        cameraMargin = new Vector4(0.4f, 0.6f, 0.4f, 0.6f);
        if (player.playerInput.burst)
        {
            // While bursting, the player is held between 20% and 30% of the width and between 20%
            // and 80% of the height.
            cameraMargin = new Vector4(0.2f, 0.3f, 0.2f, 0.8f);
        }
        cameraBorders.x = cameraPos.x + screenExtents.xMin;
        cameraBorders.y = cameraPos.x + screenExtents.xMax;
        cameraBorders.z = cameraPos.y + screenExtents.yMin;
        cameraBorders.w = cameraPos.y + screenExtents.yMax;
        playerBorders.x = cameraBorders.x + screenExtents.width * cameraMargin.x;
        playerBorders.y = cameraBorders.x + screenExtents.width * cameraMargin.y;
        playerBorders.z = cameraBorders.z + screenExtents.height * cameraMargin.z;
        playerBorders.w = cameraBorders.z + screenExtents.height * cameraMargin.w;
        // An axis is followed only when the map is at least as large as the view on it, within
        // 0.1; otherwise the camera stays put on that axis.
        if (screenExtents.width < mapBoundry.bounds.size.x + 0.1f)
        {
            if (playerPos.x < playerBorders.x)
            {
                shift.x = playerPos.x - playerBorders.x;
            }
            else if (playerPos.x > playerBorders.y)
            {
                shift.x = playerPos.x - playerBorders.y;
            }
            // Clamping runs after following, so the map edge wins over keeping the player in the
            // box.
            if (cameraBorders.x + shift.x < mapBoundry.bounds.min.x)
            {
                shift.x += mapBoundry.bounds.min.x - (cameraBorders.x + shift.x);
            }
            else if (cameraBorders.y + shift.x > mapBoundry.bounds.max.x)
            {
                shift.x -= cameraBorders.y + shift.x - mapBoundry.bounds.max.x;
            }
        }
        if (screenExtents.height < mapBoundry.bounds.size.y + 0.1f)
        {
            if (playerPos.y < playerBorders.z)
            {
                shift.y = playerPos.y - playerBorders.z;
            }
            else if (playerPos.y > playerBorders.w)
            {
                shift.y = playerPos.y - playerBorders.w;
            }
            if (cameraBorders.z + shift.y < mapBoundry.bounds.min.y)
            {
                shift.y += mapBoundry.bounds.min.y - (cameraBorders.z + shift.y);
            }
            else if (cameraBorders.w + shift.y > mapBoundry.bounds.max.y)
            {
                shift.y -= cameraBorders.w + shift.y - mapBoundry.bounds.max.y;
            }
        }
        gameCamera.transform.position = gameCamera.transform.position + shift;
    }

    /// <summary>
    /// Interval 0 gives the zoom at which the map's height fills the view if the map is relatively
    /// wider than the screen, or its width otherwise; 1 gives zoom 1; values between blend
    /// linearly, so a fitting zoom of 0.5 at interval 0.5 gives 0.75.
    /// </summary>
    private void CameraZoom(float interval)
    {
        float mapAspect = mapBoundry.bounds.size.x / mapBoundry.bounds.size.y;
        float screenAspect = gameCamera.ScreenExtents.width / gameCamera.ScreenExtents.height;
        bool fitHeight = mapAspect > screenAspect;
        float zoom;
        if (fitHeight)
        {
            zoom = gameCamera.ZoomFactor * gameCamera.ScreenExtents.height / mapBoundry.bounds.size.y;
        }
        else
        {
            zoom = gameCamera.ZoomFactor * gameCamera.ScreenExtents.width / mapBoundry.bounds.size.x;
        }
        zoom += interval * (1f - zoom);
        gameCamera.ZoomFactor = zoom;
    }

    public void RestoreCameraPos()
    {
        // Centres the camera at x 0, half a view height above y -10, at z -10.
        Vector3 position = new Vector3(0f, -10f + gameCamera.ScreenExtents.height / 2f, -10f);
        gameCamera.transform.position = position;
    }
}

using UnityEngine;

/// <summary>
/// Builds, in code, the scene that the game's scripts expect: the engine's part, done here because
/// no scene file can be loaded. Sprites are names only.
/// </summary>
public static class Scene
{
    static tk2dSpriteCollectionData ui;
    static tk2dSpriteCollectionData art;
    static PanelOrganizer organizer;

    public static void Build()
    {
        organizer = new GameObject("PanelOrganizer").AddComponent<PanelOrganizer>();
        organizer.fontData1 = new tk2dFontData();
        organizer.levelBoxCollection1 = Collection("box_locked 4x4", "box_level 4x4", "star");
        organizer.seasonCollection1 = Collection("stone1 1x1", "stone2 1x1", "stone3 1x1", "stone4 1x1", "stone_grass", "leaf1", "leaf2", "leaf3");
        organizer.seasonBackground1 = Collection("grass1", "grass2", "grass3", "grass4");
        ui = Collection("play 3x1", "season01 4x3", "back 2x1", "pause 1x1", "button_empty 1x1", "drop 1x1", "ignition 2x2",
            "joystick 2x2", "resume 3x1", "exit 3x1", "replay 3x1", "next 3x1", "hb_full", "hb_empty", "arrow", "star", "arm");
        art = Collection("ground", "pad", "bulb", "ship", "head", "arm", "box", "weapon", "star", "spikes", "water", "crab",
            "fire", "spaceship", "flame", "box_vanish", "star_vanish", "splash", "crush", "wall_break");

        tk2dCamera camera = new GameObject("Camera").AddComponent<tk2dCamera>();
        MapControll map = BuildMap(camera);
        Instantiator[] menus = BuildMenus();
        GameUI gameUI = BuildGameUI();
        Loading loading = BuildLoading();
        Particles particles = BuildParticles();
        Sounds sounds = BuildSounds();
        organizer.instantiators = new Instantiator[] { menus[0], menus[1], menus[2], map, map.GetComponent<Game>(), gameUI, loading, particles, sounds };
    }

    static MapControll BuildMap(tk2dCamera camera)
    {
        GameObject mapObject = new GameObject("Map");
        MapControll map = mapObject.AddComponent<MapControll>();
        mapObject.AddComponent<Game>();
        map.gameCamera = camera;
        map.gameControll = Make("GameControll", mapObject, 0, 0);

        GameObject flat = Background("BGFlat", mapObject, BackGround.BackGroundType.BGFlat);
        Make("DropStorm", flat, 0, 10, 5).AddComponent<DropStorm>();
        GameObject spaceship = Make("Spaceship", flat, 25, 6, 8);
        spaceship.AddComponent<Spaceship>().ignitionSprite = Sprite(Make("SpaceshipIgnition", spaceship, -1.5f, 0), art, "flame");
        Sprite(spaceship, art, "spaceship");
        Background("BGWater", mapObject, BackGround.BackGroundType.BGWater).SetActive(false);

        for (Level.LevelID id = Level.LevelID.Level001; id <= Level.LevelID.Level012; id++)
        {
            BuildLevel(mapObject, id);
        }
        return map;
    }

    static GameObject Background(string name, GameObject parent, BackGround.BackGroundType type)
    {
        GameObject bg = Make(name, parent, 0, 0, 10);
        bg.AddComponent<BackGround>().bgType = type;
        Box(bg, 40, 20);
        return bg;
    }

    static void BuildLevel(GameObject mapObject, Level.LevelID id)
    {
        int n = (int)id;
        GameObject levelObject = Make(id.ToString(), mapObject, 0, 0);
        levelObject.SetActive(false);
        Level level = levelObject.AddComponent<Level>();
        level.levelID = id;
        level.seasonID = Level.SeasonID.Season01;
        level.bgType = n % 2 == 0 ? BackGround.BackGroundType.BGWater : BackGround.BackGroundType.BGFlat;
        levelObject.AddComponent<MapGrid>();

        Solid("GroundField", levelObject, 0, -9.5f, 40, 1, "ground");
        Solid("StartFieldBase", levelObject, -15, -8.75f, 3, 0.5f, "pad");
        GameObject startField = Make("StartField", levelObject, -15, -7.5f);
        Box(startField, 3, 2).isTrigger = true;
        startField.AddComponent<StartField>().bulbSprite = Sprite(Make("Bulb", startField, 0, 1.2f), art, "bulb");

        BuildPlayer(levelObject);
        for (int it = 0; it < 1 + (n - 1) % 3; it++)
        {
            Item<ItemExtension>("Box", levelObject, -12 + 2 * it, "box").prize = 1;
        }
        Item<WeaponExtension>("Weapon", levelObject, -5, "weapon").fireVector = new Vector3(0.1f, 0, 0);

        GameObject star = Make("Star", levelObject, -15, -3);
        Box(star, 1, 1).isTrigger = true;
        Sprite(star, art, "star");

        GameObject wall = Make("Wall", levelObject, 11, -7);
        Sprite(wall, organizer.seasonCollection1, "stone1").scale = new Vector3(1, 4, 1);
        wall.AddComponent<MapTile>().destructable = true;
        Vital(wall, 20).vanishing = true;
        GameObject tile = Make("Tile", levelObject, 8, -8.5f);
        Sprite(tile, organizer.seasonCollection1, "stone2");
        tile.AddComponent<MapTile>();

        GameObject spikes = Make("Spikes", levelObject, 5.5f, -8.5f);
        Box(spikes, 1.5f, 1).isTrigger = true;
        spikes.AddComponent<DemageCollider>().demage = 25;
        Sprite(spikes, art, "spikes");

        if (level.bgType == BackGround.BackGroundType.BGWater)
        {
            GameObject water = Make("Water", levelObject, 1, -7);
            Box(water, 6, 4).isTrigger = true;
            Sprite(water, art, "water");
            GameObject crab = Make("Crab", levelObject, 1, -8.75f);
            crab.transform.localRotation = Quaternion.AngleAxis(30, Vector3.forward);
            Body(crab).angularDrag = 2;
            Box(crab, 0.8f, 0.5f);
            crab.AddComponent<Crab>();
            crab.AddComponent<WaterFloater>();
            Vital(crab, 10).jumpOff = true;
            Sprite(crab, art, "crab");
        }
    }

    static void BuildPlayer(GameObject levelObject)
    {
        GameObject playerObject = Make("Player", levelObject, -15, -8.25f);
        Body(playerObject).constraints |= RigidbodyConstraints.FreezeRotationZ;
        playerObject.AddComponent<ConstantForce>();
        Box(playerObject, 1, 0.5f);
        PlayerScript player = playerObject.AddComponent<PlayerScript>();
        PlayerInput input = playerObject.AddComponent<PlayerInput>();
        Vital(playerObject, 100);
        playerObject.AddComponent<WaterFloater>();

        GameObject image = Make("Image", playerObject, 0, 0);
        Sprite(image, art, "ship");
        player.playerImage = image.transform;
        player.headSprite = Sprite(Make("Head", image, 0, 0.4f), art, "head");
        player.leftArm = Sprite(Make("LeftArm", image, -0.5f, 0), art, "arm").transform;
        player.rightArm = Sprite(Make("RightArm", image, 0.5f, 0), art, "arm").transform;
        GameObject smoke = Make("Smoke", playerObject, 0, 0.3f);
        smoke.SetActive(false);
        player.smokeParticles = smoke.AddComponent<ParticleSystem>();
        input.ignitionParticle = Make("Flame", playerObject, 0, -0.3f).AddComponent<ParticleSystem>();
        GameObject explosion = Make("Explosion", playerObject, 0, 0);
        explosion.SetActive(false);
        player.explosionGenerator = explosion.AddComponent<ParticleGenerator>();
        Make("Sparks", explosion, 0, 0).AddComponent<ParticleSystem>();
    }

    static T Item<T>(string name, GameObject levelObject, float x, string sprite) where T : ItemExtension
    {
        GameObject item = Make(name, levelObject, x, -8.7f);
        Body(item);
        Box(item, 0.6f, 0.6f);
        Box(item, 1.2f, 1.2f).isTrigger = true;
        Sprite(item, art, sprite);
        return item.AddComponent<T>();
    }

    static Instantiator[] BuildMenus()
    {
        GameObject mainMenu = Make("MainMenu", null, 0, 0, -5);
        mainMenu.SetActive(false);
        Button("Play", mainMenu, 0, 0, "play", "MenuToSeasons");

        GameObject seasons = Make("Seasons", null, 0, 0, -5);
        seasons.SetActive(false);
        Level season = Button("Season01", seasons, 0, 0, "season01", "SeasonToLevels").gameObject.AddComponent<Level>();
        season.levelID = Level.LevelID.Level001;
        season.seasonID = Level.SeasonID.Season01;
        Button("Back", seasons, -8, -6, "back", "SeasonsToMenu");

        GameObject levels = Make("Levels", null, 0, 0, -5);
        levels.SetActive(false);
        Button("Back", levels, -8, -6, "back", "LevelsToSeasons");

        return new Instantiator[] { mainMenu.AddComponent<MainMenu>(), seasons.AddComponent<Seasons>(), levels.AddComponent<Levels>() };
    }

    static GameUI BuildGameUI()
    {
        GameObject uiObject = Make("GameUI", null, 0, 0, -5);
        GameUI gameUI = uiObject.AddComponent<GameUI>();

        gameUI.ingameUI = Panel("IngameUI", uiObject);
        GameObject healthBar = Make("HealthBar", gameUI.ingameUI, -8, 6.5f);
        HealthBar bar = healthBar.AddComponent<HealthBar>();
        bar.sprites = new tk2dBaseSprite[5];
        for (int it = 0; it < bar.sprites.Length; it++)
        {
            bar.sprites[it] = Sprite(Make("HB" + (it + 1), healthBar, it * 0.5f, 0), ui, "hb_full");
        }
        GameObject compass = Make("Compass", gameUI.ingameUI, 0, 6.5f);
        compass.AddComponent<PlayerCompass>();
        Sprite(Make("Arrow", compass, 0, 0), ui, "arrow");
        Button("Pause", gameUI.ingameUI, 9, 6.5f, "pause", "PauseLevel");
        gameUI.buttonAlt1 = Button("Alt1", gameUI.ingameUI, 9, -5, "button_empty", null);
        gameUI.buttonAlt2 = Button("Alt2", gameUI.ingameUI, 9, -6.5f, "button_empty", null);
        gameUI.buttonIgnition = Button("Ignition", gameUI.ingameUI, -8, -6, "ignition", null);
        GameObject joyStick = Make("JoyStick", gameUI.ingameUI, -8, -6);
        Sprite(joyStick, ui, "joystick");
        joyStick.AddComponent<JoyStick>();

        gameUI.levelPaused = Panel("LevelPaused", uiObject);
        Button("Resume", gameUI.levelPaused, 0, 1, "resume", "ResumeLevel");
        Button("Exit", gameUI.levelPaused, 0, -1, "exit", "ExitLevel");
        gameUI.levelFailed = Panel("LevelFailed", uiObject);
        Button("Replay", gameUI.levelFailed, 0, 1, "replay", "ReplayLevel");
        Button("Exit", gameUI.levelFailed, 0, -1, "exit", "ExitLevel");
        gameUI.levelComplete = Panel("LevelComplete", uiObject);
        Button("Next", gameUI.levelComplete, 0, 1, "next", "NextLevel");
        Button("Replay", gameUI.levelComplete, 0, -1, "replay", "ReplayLevel");
        Button("Exit", gameUI.levelComplete, 0, -3, "exit", "ExitLevel");
        gameUI.starObject = Make("CompleteStar", gameUI.levelComplete, 0, 3);
        Sprite(gameUI.starObject, ui, "star");
        return gameUI;
    }

    static Loading BuildLoading()
    {
        GameObject loadingObject = Make("Loading", null, 0, 0, -6);
        Animation animation = loadingObject.AddComponent<Animation>();
        animation.AddClip("show_loading", 0.5f);
        animation.AddClip("hide_loading", 0.5f);
        Loading loading = loadingObject.AddComponent<Loading>();
        loading.leftArm = Make("LeftArm", loadingObject, -5, 0);
        loading.rightArm = Make("RightArm", loadingObject, 5, 0);
        Sprite(loading.leftArm, ui, "arm");
        Sprite(loading.rightArm, ui, "arm");
        loading.leftArm.SetActive(false);
        loading.rightArm.SetActive(false);
        return loading;
    }

    static Particles BuildParticles()
    {
        GameObject particlesObject = new GameObject("Particles");
        Particles particles = particlesObject.AddComponent<Particles>();
        particles.boxDisapearFx = Effect("BoxDisapear", particlesObject, "box_vanish");
        particles.starDisapearFx = Effect("StarDisapear", particlesObject, "star_vanish");
        particles.fireDrop = Effect("FireDrop", particlesObject, "fire");
        particles.fireDrop.AddComponent<FireDrop>();
        particles.fireDrop.AddComponent<DemageCollider>().demage = 10;
        Box(particles.fireDrop, 0.08f, 0.08f).isTrigger = true;
        particles.waterSplash = Effect("WaterSplash", particlesObject, "splash");
        particles.crushFx = Effect("Crush", particlesObject, "crush");
        particles.wallBreak = Effect("WallBreak", particlesObject, "wall_break");
        return particles;
    }

    static Sounds BuildSounds()
    {
        GameObject soundsObject = new GameObject("Sounds");
        Sounds sounds = soundsObject.AddComponent<Sounds>();
        sounds.burst = Sound("burst", soundsObject);
        sounds.burst.loop = true;
        sounds.success = Sound("success", soundsObject);
        sounds.doorOn = Sound("door_on", soundsObject);
        sounds.doorOff = Sound("door_off", soundsObject);
        sounds.playerDestroy = Sound("player_destroy", soundsObject);
        sounds.playerCrush = Sound("player_crush", soundsObject);
        sounds.enemyHit = Sound("enemy_hit", soundsObject);
        sounds.pickBox = Sound("pick_box", soundsObject);
        sounds.dissaper = Sound("dissaper", soundsObject);
        sounds.stoneBreak = Sound("stone_break", soundsObject);
        sounds.splash = Sound("splash", soundsObject);
        sounds.jump = Sound("jump", soundsObject);
        return sounds;
    }

    // Each name may carry its collider's size, as "play 3x1".
    static tk2dSpriteCollectionData Collection(params string[] names)
    {
        tk2dSpriteCollectionData collection = new tk2dSpriteCollectionData();
        collection.spriteDefinitions = new tk2dSpriteDefinition[names.Length];
        for (int it = 0; it < names.Length; it++)
        {
            string[] parts = names[it].Split(' ');
            collection.spriteDefinitions[it] = new tk2dSpriteDefinition { name = parts[0] };
            if (parts.Length == 2)
            {
                string[] size = parts[1].Split('x');
                collection.spriteDefinitions[it].colliderSize = new Vector3(float.Parse(size[0]), float.Parse(size[1]), 1);
            }
        }
        return collection;
    }

    static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static tk2dSprite Sprite(GameObject go, tk2dSpriteCollectionData collection, string name)
    {
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        sprite.SetSprite(collection, name);
        return sprite;
    }

    static BoxCollider Box(GameObject go, float width, float height)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        return box;
    }

    static GameObject Solid(string name, GameObject parent, float x, float y, float width, float height, string sprite)
    {
        GameObject go = Make(name, parent, x, y);
        Box(go, width, height);
        Sprite(go, art, sprite);
        return go;
    }

    static Rigidbody Body(GameObject go)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        return body;
    }

    static VitalBehaviour Vital(GameObject go, int hitPoints)
    {
        VitalBehaviour vital = go.AddComponent<VitalBehaviour>();
        vital.maxHitPoints = hitPoints;
        vital.hitPoints = hitPoints;
        vital.destroyTimeout = 0.5f;
        return vital;
    }

    static Przycisk Button(string name, GameObject parent, float x, float y, string sprite, string message)
    {
        GameObject go = Make(name, parent, x, y);
        Sprite(go, ui, sprite);
        Przycisk button = go.AddComponent<Przycisk>();
        if (message != null)
        {
            button.targetObject = organizer.gameObject;
            button.messageName = message;
        }
        return button;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Make(name, parent, 0, 0);
        panel.SetActive(false);
        return panel;
    }

    static GameObject Effect(string name, GameObject parent, string sprite)
    {
        GameObject effect = Make(name, parent, 0, 0);
        Sprite(effect, art, sprite);
        effect.SetActive(false);
        return effect;
    }

    static AudioSource Sound(string name, GameObject parent)
    {
        return Make(name, parent, 0, 0).AddComponent<AudioSource>();
    }
}

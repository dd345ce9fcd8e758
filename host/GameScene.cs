// Builder of the game scene: the objects that scene file holds for the scripts, with their
// inspector fields, buttons, spawn points, prefabs and placeholder clips wired.
using System.Linq;
using UnityEngine;
using static Build;

/// <summary>
/// Builds the game scene in code: the GameObjects, components and inspector fields each controller
/// reads, plus the prefabs Engine.Prefab keeps for spawning.
/// </summary>
static class GameScene
{
    /// <summary>
    /// Each entry is "clip:seconds", split by Build.Anim; a name without a length gets one second.
    /// </summary>
    static readonly string[] PlayerClips = { "weapon_switch_down:0.5", "weapon_switch_up:0.5", "club_idle:2", "club_hit_front:0.6", "club_dinosour:2",
        "rock_idle:2", "rock_throw:0.6", "spear_idle:2", "bow_idle:2", "bow_trigger_arrow_hand:0.6", "trigger_arrow:0.6", "idle:2", "walk:1", "run:1" };
    static readonly string[] DinosaurClips = { "Idle:2", "Walk:1", "Run:1", "Attack:1", "Hurt:0.5", "Death:2", "EatPlayer:3", "Fly:2", "TrexEatPlayer:3", "OtherDinoEatPlayer:3" };
    /// <summary>
    /// Added only to the third-person attack object, on top of the player clips.
    /// </summary>
    static readonly string[] EatClips = { "TrexEatPlayer:3", "OtherDinoEatPlayer:3" };

    /// <summary>Each level's dinosaurs: species and how many, enough bones for its goal.</summary>
    static readonly (DinosaurType type, int count)[][] Levels =
    {
        new[] { (DinosaurType.Compsognathus, 2), (DinosaurType.Velociraptor, 3), (DinosaurType.Stegosaurus, 2) },
        new[] { (DinosaurType.Pterodactyl, 1), (DinosaurType.TRex, 2), (DinosaurType.Stegosaurus, 2), (DinosaurType.Velociraptor, 4), (DinosaurType.Compsognathus, 2) },
        new[] { (DinosaurType.TRex, 5), (DinosaurType.Stegosaurus, 4), (DinosaurType.Pterodactyl, 2), (DinosaurType.Velociraptor, 4) },
        new[] { (DinosaurType.TRex, 8), (DinosaurType.Stegosaurus, 5), (DinosaurType.Pterodactyl, 3), (DinosaurType.Velociraptor, 7) },
        new[] { (DinosaurType.Velociraptor, 2), (DinosaurType.Compsognathus, 2) },
    };

    /// <summary>
    /// Order matters: audio comes first because every controller takes it, the player is built
    /// before anything reads PlayerGameObject, and the HUD is built before the inventory, which
    /// reuses its inventory button.
    /// </summary>
    public static void Build()
    {
        AudioController audio = Audio();
        // Layers are named by index; 2 holds projectiles and the bridge detector, 8 the ground, 20
        // the hero, the enemy bodies and their sensors.
        LayerMask.names[2] = "Ignore Raycast";
        LayerMask.names[8] = "Terrain";
        LayerMask.names[20] = "EnemyDetector";  // the bodies that projectiles pass: player and enemies

        // A 1000×1×1000 box centred at y -0.5, so its top face is the ground at y 0.
        GameObject terrain = Obj("Terrain");
        terrain.tag = "Terrain";
        terrain.layer = 8;
        BoxCollider ground = terrain.AddComponent<BoxCollider>();
        ground.size = new Vector3(1000, 1, 1000);
        terrain.transform.position = new Vector3(0, -0.5f, 0);
        // An inactive-looking trigger far below the ground, 50 units down, with only a default
        // box.
        GameObject occlusion = Obj("ManualEnemyOcclusion");
        occlusion.AddComponent<BoxCollider>().isTrigger = true;
        occlusion.transform.position = new Vector3(0, -50, 0);
        // The name set on the path must match the PathName given to flying dinosaurs below.
        iTweenPath path = Add<iTweenPath>("pteroPath1");
        path.pathName = "pteroPath1";
        // A square loop 120 units across at height 12; the last node repeats the first so the loop
        // closes.
        path.nodes.AddRange(new[] { new Vector3(-60, 12, 60), new Vector3(60, 12, 60), new Vector3(60, 12, -60), new Vector3(-60, 12, -60), new Vector3(-60, 12, 60) });

        // Sits at the same x and z as the Water volume, 80 units behind the origin.
        GameObject surf = Obj("SeaSurf");
        surf.transform.position = new Vector3(0, 0, -80);
        surf.AddComponent<Renderer>();
        surf.AddComponent<SeaSurfEffect>();

        // Each controller gets its own top-level object, so the fields below are the only links
        // between them.
        GameSceneController scene = Add<GameSceneController>("GameSceneController");
        GameController game = Add<GameController>("GameController");
        HUDController hud = Add<HUDController>("HUDController");
        GameStoryController story = Add<GameStoryController>("GameStoryController");
        InventoryController inventory = Add<InventoryController>("InventoryController");
        OptionsScreenController options = Add<OptionsScreenController>("OptionsScreenController");
        MapController map = Add<MapController>("MapController");
        StoreController store = Add<StoreController>("StoreController");
        GameOverMessageController gameOver = Add<GameOverMessageController>("GameOverMessageController");
        InputController input = Add<InputController>("InputController");
        PlayerController player = Add<PlayerController>("PlayerController");
        CameraController cameraController = Add<CameraController>("CameraController");
        // An empty transform handed to the game-over, inventory and story controllers; it has no
        // camera component.
        Transform guiCamera = Obj("GUICamera").transform;

        // The scene controller receives references only; it builds nothing of its own here.
        scene._gameController = game;
        scene._gameStoryController = story;
        scene._hudController = hud;
        scene._storeController = store;
        scene._optionsScreenController = options;
        scene._inventoryController = inventory;
        scene._mapController = map;
        scene.SceneAudioController = audio;
        scene._gameOverMessageController = gameOver;

        // Camera and input.
        GameObject cameraObject = Obj("MainCamera");
        // The tag is what makes this the camera that Camera.main returns, which ScreenText
        // reports.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraController.CameraGameObject = cameraObject;
        cameraController.FirstPersonHeight = 0.7f;  // the eye, as every weapon change passes
        cameraController.FirstPersonDistance = -0.5917f;
        cameraController.ThirdPersonDistance = 6f;
        DpadController dpad = input.gameObject.AddComponent<DpadController>();
        input._dpadController = dpad;
        // The joystick is a child of the pad, so it follows the pad wherever the pad is placed on
        // screen.
        dpad.MovePad = Placed(Sprite("MovePad", null, 120, 120)).gameObject;
        dpad.DpadJoyStick = Sprite("DpadJoyStick", dpad.MovePad, 40, 40).gameObject;

        // Must run before the next line and before game._character, both of which read
        // player.PlayerGameObject.
        BuildPlayer(player, game, audio);
        cameraController.PlayerGameObject = player.PlayerGameObject;

        game._gameStoryController = story;
        game._hudController = hud;
        game._inputController = input;
        game._playerController = player;
        game._character = player.PlayerGameObject.GetComponent<CharacterController>();
        game._gameCameraController = cameraController;
        game.CameraGameObject = cameraObject;
        game.CameraType = CameraViewType.FirstPerson;
        // A top-level text object with no screen placement.
        game.LoadingText = Text("GameLoadingText", null, "Loading...").gameObject;
        BuildSpawnPoints(game);
        BuildPrefabs(game, player);
        // BuildBridge needs the player so its detector can report to it.
        game.BridgeGameObject = BuildBridge(player);
        GameObject water = Obj("Water");
        water.transform.position = new Vector3(0, 0, -80);
        // A trigger 30×4×30 centred at z -80, reporting to the player through UnderWaterDetector.
        BoxCollider waterVolume = water.AddComponent<BoxCollider>();
        waterVolume.isTrigger = true;
        waterVolume.size = new Vector3(30, 4, 30);
        water.AddComponent<UnderWaterDetector>().Delegate = player;

        // The HUD must exist first because BuildInventory reads hud.InventoryButton.
        BuildHud(hud, audio, map, inventory, store, player);
        BuildInventory(inventory, audio, guiCamera, hud);
        BuildStory(story, audio, guiCamera);

        options._audioController = audio;
        // Built active, unlike the game-over screens, and its four buttons call the options
        // controller by method name.
        options.OptionScreen = Obj("OptionScreen");
        Button("ResumeButton", options.OptionScreen, options, "ResumeButtonSelected");
        Button("RestartButton", options.OptionScreen, options, "RestartButtonSelected");
        Button("MenuButton", options.OptionScreen, options, "MenuButtonSelected");
        Button("StoreButton", options.OptionScreen, options, "StoreButtonSelected");

        map._audioController = audio;
        map.MapView = Obj("MapView");
        Sprite("MapImage", map.MapView, 300, 300);
        Button("MapCloseButton", map.MapView, map, "CloseButtonSelected");

        store._audioController = audio;
        store.StoreScreen = Obj("StoreScreen");
        store.DinoBonesText = Text("DinoBonesText", store.StoreScreen);
        // One buy button per store item, named "Buy" + item + "Button" and calling item +
        // "ButtonSelected"; the array keeps StoreItems' order.
        store.ItemButtons = StoreController.StoreItems.Select(i => Button("Buy" + i + "Button", store.StoreScreen, store, i + "ButtonSelected")).ToArray();
        Button("StoreCloseButton", store.StoreScreen, store, "CloseButtonSelected");

        gameOver._audioController = audio;
        gameOver.GUICamera = guiCamera;
        // Built inactive, and because Obj activates a child only when its parent is active, every
        // image and button under it starts inactive too.
        gameOver.SuccessScreen = Obj("SuccessScreen", null, false);
        gameOver.WinnerImage = Sprite("WinnerImage", gameOver.SuccessScreen, 356, 200);
        gameOver.WinnerScreenMenuButton = Button("WinnerMenuButton", gameOver.SuccessScreen, gameOver, "MenuButtonSelected", true).gameObject;
        gameOver.WinnerScreenStatsButton = Button("WinnerStatsButton", gameOver.SuccessScreen, gameOver, "StatsButtonSelected", true).gameObject;
        gameOver.FailureScreen = Obj("FailureScreen", null, false);
        gameOver.LoserImage = Sprite("LoserImage", gameOver.FailureScreen, 356, 200);
        gameOver.LoserBackGround = Sprite("LoserBackGround", gameOver.FailureScreen, 356, 200);
        gameOver.RestartButton = Button("FailureRestartButton", gameOver.FailureScreen, gameOver, "RestartButtonSelected", true).gameObject;
        gameOver.MenuButton = Button("FailureMenuButton", gameOver.FailureScreen, gameOver, "MenuButtonSelected", true).gameObject;
        // Not stored in any field, so only its name ties it to the failure screen.
        Button("FailureStatsButton", gameOver.FailureScreen, gameOver, "StatsButtonSelected", true);
    }

    /// <summary>
    /// Builds the hero with its sensors, the first- and third-person animation rigs, the ragdoll
    /// prefab, the audio controllers and one prefab per weapon controller.
    /// </summary>
    static void BuildPlayer(PlayerController player, GameController game, AudioController audio)
    {
        GameObject hero = Obj("Hero");
        hero.tag = "Hero";
        // Layer 20 is the projectile-passable body layer named in Build.
        hero.layer = 20;
        CharacterController character = hero.AddComponent<CharacterController>();
        character.height = 1.8f;  // the pivot at its centre, 0.9 above the feet
        character.radius = 0.7f;
        // The detector sits on the hero itself, beside the CharacterController.
        hero.AddComponent<LogDetector>().Delegate = player;
        GameObject sensorObject = Obj("EnemySensor", hero);
        sensorObject.layer = 20;
        // A trigger sphere of radius 20 around the hero on layer 20; EnemySensor passes what it
        // meets to the player.
        SphereCollider sensorCollider = sensorObject.AddComponent<SphereCollider>();
        sensorCollider.isTrigger = true;
        sensorCollider.radius = 20;
        sensorObject.AddComponent<EnemySensor>().Delegate = player;

        player.PlayerGameObject = hero;
        player.gameController = game;
        player.BloodEffect = Add<ParticleSystem>("BloodEffect", hero);

        // The controller is a top-level object; the rig objects it drives are children of the
        // hero.
        PlayerAnimationController animation = Add<PlayerAnimationController>("PlayerAnimationController");
        player._playerAnimationController = animation;
        animation.Delegate = player;
        animation.PlayerFirstPersonGameObject = Obj("PlayerFirstPerson", hero);
        // The first-person clips live on this object, and ClipMotion below reads them from here.
        Anim(animation.PlayerFirstPersonGameObject, PlayerClips);
        animation.HandsGameObject = Obj("Hands", animation.PlayerFirstPersonGameObject);
        animation.HandsGameObject.transform.localPosition = new Vector3(0, 1.7f, 0);  // 0.6 ahead of the eye
        // While club_hit_front plays, the hands move from their rest at (0, 1.7, 0) to (0, 0.9,
        // 1.5) and pitch 90 degrees; otherwise they sit at rest with no turn.
        ClipMotion swing = animation.HandsGameObject.AddComponent<ClipMotion>();
        swing.Source = animation.PlayerFirstPersonGameObject.GetComponent<Animation>();
        swing.Clip = "club_hit_front";
        swing.Offset = new Vector3(0, -0.8f, 1.5f);
        swing.Turn = new Vector3(90, 0, 0);  // the upright club comes down to point ahead
        animation.LeftHandGameObject = Obj("LeftHand", animation.HandsGameObject);
        animation.RightHandGameObject = Obj("RightHand", animation.HandsGameObject);
        // The hands sit 0.3 apart, 0.15 either side of the hands' centre.
        animation.LeftHandGameObject.transform.localPosition = new Vector3(-0.15f, 0, 0);
        animation.RightHandGameObject.transform.localPosition = new Vector3(0.15f, 0, 0);
        animation.LeftHandGameObject.AddComponent<SinusidalMovement>().player = character;
        // The string object lies between the two hand joints and is its own target.
        AlignTargetInLine bowString = Add<AlignTargetInLine>("BowString", animation.HandsGameObject);
        bowString.Joint0 = animation.LeftHandGameObject.transform;
        bowString.Joint1 = animation.RightHandGameObject.transform;
        bowString.Target = bowString.transform;
        // All six weapon models hang from the right hand, so they move with the swing above.
        animation.ClubGameObject = Obj("Club", animation.RightHandGameObject);
        animation.RockGameObject = Obj("Rock", animation.RightHandGameObject);
        animation.SpearGameObject = Obj("Spear", animation.RightHandGameObject);
        animation.RageArrowGameObject = Obj("RageArrow", animation.RightHandGameObject);
        animation.RageBroadHeadTipArrowGameObject = Obj("RageBroadHeadTipArrow", animation.RightHandGameObject);
        animation.RagePremiumFireTipGameObject = Obj("RagePremiumFireTipArrow", animation.RightHandGameObject);
        animation.PlayerThirdPersonAttackGameObject = Obj("PlayerThirdPersonAttack", hero);
        // The third-person object gets the same player clips plus the two eat clips.
        Anim(animation.PlayerThirdPersonAttackGameObject, PlayerClips.Concat(EatClips).ToArray());
        Add<ParticleSystem>("ThirdPersonBlood", animation.PlayerThirdPersonAttackGameObject);
        // Built as a scene object with its hand children, then passed to Engine.Prefab; the
        // controller gets what Prefab returns.
        GameObject ragdoll = Obj("PlayerRagdoll");
        Anim(ragdoll, PlayerClips);
        animation.RagdollLeftHandGameObject = Obj("RagdollLeftHand", ragdoll);
        animation.RagdollRightHandGameObject = Obj("RagdollRightHand", ragdoll);
        animation.PlayerRagdollGameObject = Engine.Prefab(ragdoll);

        PlayerAudioController sounds = Add<PlayerAudioController>("PlayerAudioController");
        player.PlayerAudioController = sounds;
        sounds.PlayerAudioSource = Add<AudioSource>("PlayerAudioSource", sounds.gameObject);
        sounds.OneShotAudioSource = Add<AudioSource>("OneShotAudioSource", sounds.gameObject);
        sounds.UnderWaterSoundSource = Add<AudioSource>("UnderWaterSoundSource", sounds.gameObject);
        // Every public AudioClip field of the player's audio controller gets a 0.5 s placeholder
        // named after the field.
        SetClips(sounds, 0.5f);
        WeaponAudioController weaponSounds = Add<WeaponAudioController>("WeaponAudioController");
        player.AllWeaponsAudioController = weaponSounds;
        weaponSounds.WeaponAudioSource = weaponSounds.gameObject.AddComponent<AudioSource>();
        SetClips(weaponSounds, 0.5f);

        // Each weapon controller is a prefab object, and the player holds its GameObject for
        // spawning.
        ClubWeaponController club = Prefab<ClubWeaponController>("ClubWeaponController");
        club.ClubPrefab = Engine.Prefab(Obj("ClubProjectile"));
        // The club projectile is not thrown: it gets the larger box and no Rigidbody, and the
        // return value is not needed because the prefab is changed in place.
        ProjectilePrefab(club.ClubPrefab, InventoryItemType.Club, false);
        player.ClubWeaponControllerPrefab = club.gameObject;
        RockWeaponController rock = Prefab<RockWeaponController>("RockWeaponController");
        rock.ProjectilePrefab = ProjectilePrefab(Engine.Prefab(Obj("RockProjectile")), InventoryItemType.Rock, true);
        player.RockWeaponControllerPrefab = rock.gameObject;
        SpearWeaponController spear = Prefab<SpearWeaponController>("SpearWeaponController");
        spear.ProjectilePrefab = ProjectilePrefab(Engine.Prefab(Obj("SpearProjectile")), InventoryItemType.Spear, true);
        player.SpearWeaponControllerPrefab = spear.gameObject;
        BowWeaponController bow = Prefab<BowWeaponController>("BowWeaponController");
        bow.BowPrefab = Engine.Prefab(Obj("Bow"));
        // The bow prefab carries the player clips too, so its animations have the same names.
        Anim(bow.BowPrefab, PlayerClips);
        bow.RageArrowPrefab = ProjectilePrefab(Engine.Prefab(Obj("RageArrowProjectile")), InventoryItemType.RageArrow, true);
        bow.RageBroadHeadTipArrowPrefab = ProjectilePrefab(Engine.Prefab(Obj("RageBroadHeadTipArrowProjectile")), InventoryItemType.RageBroadHeadTipArrow, true);
        // The three arrow kinds differ only by name and inventory type.
        bow.RagePremiumFireTipArrowPrefab = ProjectilePrefab(Engine.Prefab(Obj("RagePremiumFireTipArrowProjectile")), InventoryItemType.RagePremiumFireTipArrow, true);
        player.BowWeaponControllerPrefab = bow.gameObject;
    }

    /// <summary>
    /// The component is added to the object Engine.Prefab returns, not to the one Obj made.
    /// </summary>
    static T Prefab<T>(string name) where T : Component { return Engine.Prefab(Obj(name)).AddComponent<T>(); }

    static GameObject ProjectilePrefab(GameObject go, InventoryItemType type, bool thrown)
    {
        // Layer 2 is named "Ignore Raycast" in Build, and every projectile is tagged Weapons.
        go.layer = 2;
        go.tag = "Weapons";
        ProjectileController projectile = go.AddComponent<ProjectileController>();
        projectile.WeaponInventoryType = type;
        projectile.ProjectileForceMode = ForceMode.Impulse;
        // Thrown projectiles get a thin 0.2×0.2×1 box; the club gets 0.4×0.4×1.
        go.AddComponent<BoxCollider>().size = thrown ? new Vector3(0.2f, 0.2f, 1f) : new Vector3(0.4f, 0.4f, 1f);
        if (thrown) go.AddComponent<Rigidbody>().isKinematic = true;  // held until thrown
        return go;
    }

    /// <summary>A placeholder clip for every AudioClip field of a script.</summary>
    static void SetClips(MonoBehaviour script, float length)
    {
        // Uses reflection over the script's public fields, matching the exact type AudioClip; each
        // clip is named after its field, so renaming a field renames its clip.
        foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(script, Clip(f.Name, length));
    }

    static void BuildSpawnPoints(GameController game)
    {
        // Five player spawn points; no position is set for them here.
        game.PlayerSpawnPoints = Enumerable.Range(0, 5).Select(i => Add<PlayerSpawnPoint>("PlayerSpawnPoint" + i)).ToArray();
        DinosaurSpawnPoint[][] dinos = new DinosaurSpawnPoint[5][];
        HealingHerbSpawnPoint[][] herbs = new HealingHerbSpawnPoint[5][];
        StoneSpawnPoint[][] stones = new StoneSpawnPoint[5][];
        for (int level = 0; level < 5; level++)
        {
            // Expands each level's (type, count) pairs in order: level 1 becomes two
            // Compsognathus, three Velociraptor, two Stegosaurus, seven points in all.
            DinosaurType[] types = Levels[level].SelectMany(l => Enumerable.Repeat(l.type, l.count)).ToArray();
            // ToArray runs this lambda while level still holds this iteration's value; deferring
            // it would let every level read the loop's final value.
            dinos[level] = types.Select((t, i) =>
            {
                // Names use 1-based levels and 0-based indices, as in
                // "DinosaurSpawnPointLevel1_0".
                DinosaurSpawnPoint p = Add<DinosaurSpawnPoint>("DinosaurSpawnPointLevel" + (level + 1) + "_" + i);
                p.DinoType = t;
                // Points are spread evenly round a circle: with seven points each is 2π/7 apart,
                // and point 0 sits at (0, 0, 50), or (0, 0, 70) for a Pterodactyl.
                float angle = i * 2 * Mathf.PI / types.Length;
                float radius = t == DinosaurType.Pterodactyl ? 70 : 50;
                p.transform.position = new Vector3(radius * Mathf.Sin(angle), 0, radius * Mathf.Cos(angle));
                return p;
            }).ToArray();
            // Three herbs at x -3, 0 and 3 on z 4, and three stones at the same x on z -4; every
            // level uses the same positions.
            herbs[level] = Enumerable.Range(0, 3).Select(i => At(Add<HealingHerbSpawnPoint>("HealingHerbSpawnPointLevel" + (level + 1) + "_" + i), new Vector3(-3 + 3 * i, 0, 4))).ToArray();
            stones[level] = Enumerable.Range(0, 3).Select(i => At(Add<StoneSpawnPoint>("StoneSpawnPointLevel" + (level + 1) + "_" + i), new Vector3(-3 + 3 * i, 0, -4))).ToArray();
        }
        game.DinosaurSpawnPointLevel1 = dinos[0]; game.DinosaurSpawnPointLevel2 = dinos[1]; game.DinosaurSpawnPointLevel3 = dinos[2];
        game.DinosaurSpawnPointLevel4 = dinos[3]; game.DinosaurSpawnPointLevel5 = dinos[4];
        game.HealingHerbSpawnPointLevel1 = herbs[0]; game.HealingHerbSpawnPointLevel2 = herbs[1]; game.HealingHerbSpawnPointLevel3 = herbs[2];
        game.HealingHerbSpawnPointLevel4 = herbs[3]; game.HealingHerbSpawnPointLevel5 = herbs[4];
        game.StoneSpawnPointLevel1 = stones[0]; game.StoneSpawnPointLevel2 = stones[1]; game.StoneSpawnPointLevel3 = stones[2];
        game.StoneSpawnPointLevel4 = stones[3]; game.StoneSpawnPointLevel5 = stones[4];
        // Two traps at x ±20, 60 units ahead of the origin.
        game.TrapSpawnPoints = new[] { At(Add<TrapSpawnPoint>("TrapSpawnPoint0"), new Vector3(20, 0, 60)), At(Add<TrapSpawnPoint>("TrapSpawnPoint1"), new Vector3(-20, 0, 60)) };
        // The caveman's plateau, 2 units above the river side with the bridge and the traps.
        BoxCollider plateau = Add<BoxCollider>("CavePlateau");
        // A 60×2×40 box centred at y 1 and z 120, so its top is at y 2 and it spans z 100 to 140.
        plateau.size = new Vector3(60, 2, 40);
        plateau.transform.position = new Vector3(0, 1, 120);
        // Steps up onto it from the bridge's far end, each within a character controller's step.
        for (int i = 1; i <= 8; i++)
        {
            BoxCollider step = Add<BoxCollider>("CaveStep" + i);
            // Step i rises 0.25·i and is 3 − 0.375·(i − 1) deep, its back face always at z 100:
            // step 1 is 0.25 high over z 97 to 100, step 8 is 2 high over z 99.625 to 100, meeting
            // the plateau's top.
            step.size = new Vector3(4, 0.25f * i, 3 - 0.375f * (i - 1));
            step.transform.position = new Vector3(0, 0.125f * i, 100 - step.size.z / 2);
        }
        // The posts stand at the height of the hero's pivot on this ground: the caveman's terrain level.
        game.EvilCaveManSpawnPoint = At(Add<EvilCaveManSpawnPoint>("EvilCaveManSpawnPoint"), new Vector3(0, 2.9f, 120));
        // Placed on the plateau's top at y 2, beside the caveman.
        game.CaveWomenSpawnPoint = At(Add<CaveWomenSpawnPoint>("CaveWomenSpawnPoint"), new Vector3(6, 2, 125));
        // Plain marker objects at x ±15, at the caveman's pivot height.
        Obj("FirstPost").transform.position = new Vector3(-15, 2.9f, 120);
        Obj("SecondPost").transform.position = new Vector3(15, 2.9f, 120);
    }
    /// <summary>
    /// Sets the world position and returns the same component so it can be used inline.
    /// </summary>
    static T At<T>(T c, Vector3 position) where T : Component { c.transform.position = position; return c; }

    /// <summary>
    /// Builds one prefab per dinosaur species, with sizes from 0.5 for Compsognathus to 3 for TRex,
    /// then the pickups, the trap and the two cave people.
    /// </summary>
    static void BuildPrefabs(GameController game, PlayerController player)
    {
        game.TrexPrefab = Dinosaur("TRex", DinosaurType.TRex, 3f);
        game.VelociPrefab = Dinosaur("Velociraptor", DinosaurType.Velociraptor, 1f);
        game.CompyPrefab = Dinosaur("Compsognathus", DinosaurType.Compsognathus, 0.5f);
        game.StegoPrefab = Dinosaur("Stegosaurus", DinosaurType.Stegosaurus, 2.5f);
        game.PetroPrefab = Dinosaur("Pterodactyl", DinosaurType.Pterodactyl, 1.5f);

        GameObject herb = Engine.Prefab(Obj("HealingHerb"));
        herb.tag = "Herb";
        // Herb and stone colliders are lifted 0.5 so the default box rests on the ground at the
        // pivot.
        herb.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        game.HealingHerbPrefab = herb;
        GameObject stone = Engine.Prefab(Obj("Stone"));
        stone.tag = "Rocks";
        stone.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        stone.AddComponent<Stone>();
        game.StonePrefab = stone;
        GameObject trap = Engine.Prefab(Obj("Trap"));
        BoxCollider trapCollider = trap.AddComponent<BoxCollider>();
        trapCollider.isTrigger = true;
        trapCollider.size = new Vector3(2, 1, 2);
        trap.AddComponent<TrapController>();
        Animation spring = Anim(trap, "TrapClose:0.5");
        // Makes TrapClose the default clip, so playing the animation without a name closes the
        // trap.
        spring.clip = spring["TrapClose"].clip;
        game.TrapPrefab = trap;
        game.EvilCaveManPrefab = EvilCaveMan();
        // The field name is used as it stands.
        game.CaveWomenPrfab = CaveWoman();
    }

    /// <summary>What an enemy shares: body, health bar, the sensor's detector and the weapons' hit box.</summary>
    static GameObject Enemy(string name, string weaponTag, float size, float hitSize, params string[] clips)
    {
        // Enemy parts are built on the object Engine.Prefab returns, so they belong to the prefab.
        GameObject go = Engine.Prefab(Obj(name));
        go.layer = 20;
        CharacterController body = go.AddComponent<CharacterController>();
        body.height = size;
        // The body's feet are at the pivot: for size 3, the centre is 1.5 up and the body spans 0
        // to 3.
        body.center = new Vector3(0, size / 2, 0);
        Anim(go, clips);
        GameObject healthBar = Obj("HealthBar", go);
        // The health bar floats 0.5 above the body's top.
        healthBar.transform.localPosition = new Vector3(0, size + 0.5f, 0);
        healthBar.AddComponent<HealthBarController>().HealthBar = Add<UIProgressBar>(name + "HealthBar", healthBar).gameObject;
        // A trigger cube matching the body, on layer 20, whose OcclusionHelper points back at the
        // root object.
        GameObject detector = Obj("EnemyDetector", go);
        detector.layer = 20;
        BoxCollider detectorCollider = detector.AddComponent<BoxCollider>();
        detectorCollider.isTrigger = true;
        detectorCollider.size = Vector3.one * size;
        detectorCollider.center = new Vector3(0, size / 2, 0);
        detector.AddComponent<OcclusionHelper>().EnemyController = go;
        GameObject weaponCollider = Obj("WeaponCollider", go);
        weaponCollider.tag = weaponTag;
        // A trigger cube of hitSize tagged with weaponTag; the cave people and dinosaurs later
        // find it by the name "WeaponCollider", as they find "HealthBar".
        BoxCollider hitBox = weaponCollider.AddComponent<BoxCollider>();
        hitBox.isTrigger = true;
        hitBox.size = Vector3.one * hitSize;
        hitBox.center = new Vector3(0, size / 2, 0);
        return go;
    }

    static GameObject Ragdoll(string name)
    {
        // A prefab whose RagdollRoot points at a Rigidbody child named RagdollRootBone.
        GameObject ragdoll = Engine.Prefab(Obj(name));
        ragdoll.AddComponent<RagdollRoot>().RagdollRootBone = Add<Rigidbody>("RagdollRootBone", ragdoll);
        return ragdoll;
    }

    /// <summary>The evil caveman: patrols between the posts, chases, clubs up close and pushes boulders from afar.</summary>
    static GameObject EvilCaveMan()
    {
        // Size 2 with a 0.8 hit box and five clips, including the club swing and boulder push used
        // below.
        GameObject go = Enemy("EvilCaveMan", "CaveManWeaponCollider", 2, 0.8f, "idle:2", "walk:1", "run:1", "club_hit_front:1", "push_boulder:1");
        EvilCaveManController controller = go.AddComponent<EvilCaveManController>();
        controller.HealthBarGameObject = go.transform.Find("HealthBar").gameObject;
        // His pivot 0.9 above the feet, as the hero's: his body sits lower on it, and weapons hit him from knee to chest.
        go.GetComponent<CharacterController>().center = new Vector3(0, 0.1f, 0);
        // The 0.8 hit box centred at -0.2 spans -0.6 to 0.2 around the pivot.
        go.transform.Find("WeaponCollider").GetComponent<BoxCollider>().center = new Vector3(0, -0.2f, 0);
        go.AddComponent<EvilCaveManAIController>().Delegate = controller;
        EvilCaveManAnimationController animation = go.AddComponent<EvilCaveManAnimationController>();
        animation.EvilCaveManGameObject = go;
        animation.EvilCaveManRagdollGameObject = Ragdoll("EvilCaveManRagdoll");
        animation.RightHandGameObject = Obj("RightHand", go);
        // The hand, and with it the club, sits to the right, up and behind the pivot.
        animation.RightHandGameObject.transform.localPosition = new Vector3(0.3f, 0.3f, -0.3f);
        animation.ClubGameObject = Obj("CaveManClub", animation.RightHandGameObject);
        // The club's trigger box reports to the caveman controller through
        // EvilCaveManClubController.
        BoxCollider club = animation.ClubGameObject.AddComponent<BoxCollider>();
        club.isTrigger = true;
        club.size = new Vector3(0.4f, 0.4f, 0.6f);
        animation.ClubGameObject.AddComponent<EvilCaveManClubController>().Delegate = controller;
        // While club_hit_front plays, the club moves 0.8 forward; no Turn is set, so it does not
        // rotate.
        ClipMotion swing = animation.ClubGameObject.AddComponent<ClipMotion>();
        swing.Source = go.GetComponent<Animation>();
        swing.Clip = "club_hit_front";
        swing.Offset = new Vector3(0, 0, 0.8f);
        EvilCavemanAudioController sounds = go.AddComponent<EvilCavemanAudioController>();
        sounds.EvilCavemanAudioSource = go.AddComponent<AudioSource>();
        SetClips(sounds, 1f);
        BoulderController boulders = go.AddComponent<BoulderController>();
        // The boulder prefab is built here and held only by BoulderController.
        GameObject boulder = Engine.Prefab(Obj("Boulder"));
        boulder.tag = "Boulder";
        boulder.AddComponent<SphereCollider>();
        boulder.AddComponent<Rigidbody>();
        boulder.AddComponent<BoulderTracker>();
        boulders.BoulderPrefab = boulder;
        GameObject detector = Obj("PlayerDetector", go);
        SphereCollider sight = detector.AddComponent<SphereCollider>();
        sight.isTrigger = true;
        // The sight sphere, radius 30, contains the range sphere, radius 25, so the player enters
        // sight before range.
        sight.radius = 30;
        detector.AddComponent<EvilCaveManPlayerDetector>().Delegate = controller;
        GameObject range = Obj("PlayerRangeDetector", go);
        SphereCollider rangeCollider = range.AddComponent<SphereCollider>();
        rangeCollider.isTrigger = true;
        rangeCollider.radius = 25;
        range.AddComponent<EvilCaveManPlayerRangeDetector>().Delegate = controller;
        return go;
    }

    /// <summary>The cavewoman, whom the player must not hurt.</summary>
    static GameObject CaveWoman()
    {
        // Size 2 with a 0.8 hit box and only an idle clip.
        GameObject go = Enemy("CaveWoman", "CaveWomanWeaponCollider", 2, 0.8f, "idle:2");
        // The body spans 0 to 2 above the pivot, so a 0.8 box centred at 0.7 covers 0.3 to 1.1.
        go.transform.Find("WeaponCollider").GetComponent<BoxCollider>().center = new Vector3(0, 0.7f, 0);  // knee to chest
        CaveWomanController controller = go.AddComponent<CaveWomanController>();
        controller.HealthBarGameObject = go.transform.Find("HealthBar").gameObject;
        CaveWomanAnimationController animation = go.AddComponent<CaveWomanAnimationController>();
        animation.CaveWomanGameObject = go;
        animation.CaveWomanRagdollGameObject = Ragdoll("CaveWomanRagdoll");
        CaveWomanAudioController sounds = go.AddComponent<CaveWomanAudioController>();
        sounds.CaveWomanAudioSource = go.AddComponent<AudioSource>();
        SetClips(sounds, 1f);
        controller.CaveWomanAudioController = sounds;
        GameObject detector = Obj("PlayerDetector", go);
        SphereCollider near = detector.AddComponent<SphereCollider>();
        near.isTrigger = true;
        // The cavewoman notices the player within 10 units.
        near.radius = 10;
        controller._caveWomanPlayerDetector = detector.AddComponent<CaveWomanPlayerDetector>();
        controller._caveWomanPlayerDetector.Delegate = controller;
        return go;
    }

    /// <summary>A dinosaur prefab: controller, AI, animation, audio, health bar, sensors, agent and ragdoll.</summary>
    static GameObject Dinosaur(string name, DinosaurType type, float size)
    {
        // A dinosaur's hit box is as large as its body, so size is passed twice.
        GameObject go = Enemy(name, "DinosaurWeaponCollider", size, size, DinosaurClips);
        CharacterController body = go.GetComponent<CharacterController>();
        // The CharacterController is left disabled; the NavMeshAgent added next is what the AI is
        // given.
        body.radius = size / 2;
        body.enabled = false;
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        // For a TRex of size 3, the agent stops at 3.5 and ArriveDistance below is 4, half a unit
        // further.
        agent.stoppingDistance = size + 0.5f;  // inside the bite
        DinosaurController dino = go.AddComponent<DinosaurController>();
        dino.DinoType = type;
        DinosaurAIController ai;
        if (type == DinosaurType.Pterodactyl)
        {
            // Flying dinosaurs follow the path named in Build, which must match the iTweenPath's
            // pathName.
            FlyingDinoAIController flying = go.AddComponent<FlyingDinoAIController>();
            flying.PathName = "pteroPath1";
            flying.DinoId = name;
            ai = flying;
        }
        else
        {
            WalkingDinosaurAIController walking = go.AddComponent<WalkingDinosaurAIController>();
            walking.DinoId = name;
            // A disabled 200×10×200 box kept as the walker's movement limit.
            walking.MovementConstraint = Add<BoxCollider>("MovementConstraint", go);
            walking.MovementConstraint.size = new Vector3(200, 10, 200);
            walking.MovementConstraint.enabled = false;
            ai = walking;
        }
        ai.Agent = agent;
        ai.SightDistance = 15;
        ai.SmellDistance = 10;
        ai.ArriveDistance = size + 1;
        // True for every species except Stegosaurus.
        ai.IsAttacked = type != DinosaurType.Stegosaurus;
        dino.DinoAIController = ai;
        // Velociraptor is the default arm, so any species not listed gets its controller.
        DinosaurAnimationController animation = type switch
        {
            DinosaurType.TRex => go.AddComponent<TRexDinosaurAnimationController>(),
            DinosaurType.Compsognathus => go.AddComponent<CompsognathusDinosaurAnimationController>(),
            DinosaurType.Pterodactyl => go.AddComponent<PterodactylDinosaurAnimationController>(),
            DinosaurType.Stegosaurus => go.AddComponent<StegosaurusDinosaurAnimationController>(),
            _ => (DinosaurAnimationController)go.AddComponent<VelociraptorDinosaurAnimationController>(),
        };
        animation.DinosaurGameObject = go;
        GameObject root = Obj("Root", go);
        // A Root/Spine chain is the only bone passed for mixing.
        animation.BonesToBeMixed = new[] { Obj("Spine", root).transform };
        // Built the same way as Ragdoll above, plus a ClubbingPosition one size behind the
        // ragdoll's root: 3 units back for a TRex.
        GameObject ragdoll = Engine.Prefab(Obj(name + "Ragdoll"));
        ragdoll.AddComponent<RagdollRoot>().RagdollRootBone = Add<Rigidbody>("RagdollRootBone", ragdoll);
        Obj("ClubbingPosition", ragdoll).transform.localPosition = new Vector3(0, 0, -size);
        animation.DinosaurRagDoll = ragdoll;
        DinosaurAudioController sounds = go.AddComponent<DinosaurAudioController>();
        sounds.DinosaurAudioSource = go.AddComponent<AudioSource>();
        SetClips(sounds, 1f);
        dino.DinosaurAudioController = sounds;

        dino.HealthBarGameObject = go.transform.Find("HealthBar").gameObject;
        // DinosaurBounds goes on the weapon hit box, not on the root.
        go.transform.Find("WeaponCollider").gameObject.AddComponent<DinosaurBounds>();
        return go;
    }

    /// <summary>
    /// Four logs at local z 0, 2, 4 and 6 under a bridge at z 90, so they cover world z 89.1 to
    /// 96.9 with 0.2 gaps between them.
    /// </summary>
    static GameObject BuildBridge(PlayerController player)
    {
        GameObject bridge = Obj("Bridge");
        bridge.transform.position = new Vector3(0, 0, 90);
        BridgeController controller = bridge.AddComponent<BridgeController>();
        controller.LogGameObjects = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject log = Obj("Log" + i, bridge);
            log.tag = "Log";
            log.transform.localPosition = new Vector3(0, 0, i * 2);
            log.AddComponent<BoxCollider>().size = new Vector3(4, 0.4f, 1.8f);
            log.AddComponent<Renderer>();
            LogController logController = log.AddComponent<LogController>();
            logController.BridgeController = controller;
            return log;
        }).ToArray();
        GameObject detector = Obj("BridgeDetector", bridge);
        // The detector is on layer 2, the same layer as projectiles.
        detector.layer = 2;
        BoxCollider area = detector.AddComponent<BoxCollider>();
        area.isTrigger = true;
        area.size = new Vector3(4, 7, 8);  // up to a player standing on a log at its highest (4 up)
        // Centred 3.5 up and 3 ahead, the box spans y 0 to 7 and local z -1 to 7, covering every
        // log.
        area.center = new Vector3(0, 3.5f, 3);
        detector.AddComponent<BridgeDetector>().Delegate = player;
        return bridge;
    }

    static void BuildHud(HUDController hud, AudioController audio, MapController map, InventoryController inventory, StoreController store, PlayerController player)
    {
        hud._audioController = audio;
        hud._mapController = map;
        hud._inventoryController = inventory;
        hud._storeController = store;
        hud.Player = player.PlayerGameObject;
        hud.PlayerControl = Obj("PlayerControl");
        // The HUD screen is built inactive, so the bars and goal text under it start inactive as
        // well.
        hud.HUDScreen = Obj("HUDScreen", null, false);
        hud.LifeBar = Placed(Add<UIProgressBar>("LifeBar", hud.HUDScreen));
        hud.GoalBar = Placed(Add<UIProgressBar>("GoalBar", hud.HUDScreen));
        hud.GoalText = Placed(Text("GoalText", hud.HUDScreen));
        // The dim screen, spray effect and underwater effect all start inactive with their
        // children.
        hud.DimScreen = Obj("HUDDimScreen", null, false);
        hud.SprayEffect = Obj("SprayEffect", null, false);
        // Full-screen tints are 1136×640, the GameHost default screen size.
        hud.ScentKillerTint = Placed(Sprite("ScentKillerTint", hud.SprayEffect, 1136, 640));
        hud.InvisiSprayBar = Add<UIProgressBar>("InvisiSprayBar", hud.SprayEffect);
        hud.underWaterEffect = Obj("UnderWaterEffect", null, false);
        hud.UnderwaterTint = Placed(Sprite("UnderwaterTint", hud.underWaterEffect, 1136, 640));
        hud.breathMeter = Add<UIProgressBar>("BreathMeter", hud.underWaterEffect);
        hud.OptionButton = Button("OptionsButton", null, hud, "OptionsButtonSelected", true).gameObject;
        // The inventory and attack buttons are UIActionBtn controls, the other three plain
        // buttons.
        hud.InventoryButton = Control<UIActionBtn>("InventoryButton", null, hud, "InventoryButtonSelected", true).gameObject;
        hud.MapButton = Button("MapButton", null, hud, "MapButtonSelected", true).gameObject;
        hud.AttackButton = Control<UIActionBtn>("AttackButton", null, hud, "AttackButtonSelected", true).gameObject;
        hud.JumpButton = Button("JumpButton", null, hud, "JumpButtonSelected", true).gameObject;
        // The five buttons are created active for wiring, then all deactivated.
        foreach (GameObject b in new[] { hud.OptionButton, hud.InventoryButton, hud.MapButton, hud.AttackButton, hud.JumpButton }) b.active = false;
        hud.CrossHair = Placed(Sprite("CrossHair", null, 32, 32)).gameObject;
        hud.CrossHair.active = false;
        hud.HurtFlash = Placed(Sprite("HurtFlash", null, 1136, 640)).gameObject;
        hud.HurtFlash.active = false;
    }

    static void BuildInventory(InventoryController inventory, AudioController audio, Transform guiCamera, HUDController hud)
    {
        inventory._audioController = audio;
        inventory.GUICamera = guiCamera;
        inventory.InventoryButton = hud.InventoryButton;
        inventory.InventoryScreen = Obj("InventoryScreen");
        // A top-level object, so this is a world position.
        inventory.InventoryScreen.transform.localPosition = new Vector3(0, 135, -15);
        inventory.DimScreen = Obj("InventoryDimScreen", inventory.InventoryScreen);
        inventory.InventoryBackground = Sprite("InventoryBackground", inventory.InventoryScreen, 240, 110);
        inventory.NextButton = Button("InventoryNextButton", inventory.InventoryScreen, inventory, "NextButtonSelected");
        inventory.PrevButton = Button("InventoryPrevButton", inventory.InventoryScreen, inventory, "PreviousButtonSelected");
        Button("InventoryUseButton", inventory.InventoryScreen, inventory, "UseButtonSelected");
        // Closes the inventory by calling the inventory controller's InventoryButtonSelected.
        Button("InventoryCloseButton", inventory.InventoryScreen, inventory, "InventoryButtonSelected");
        GameObject strip = Obj("InventoryStrip", inventory.InventoryScreen);
        // Nine items, one per InventoryItemType value 0 to 8, 80 units apart; their names come
        // from the enum's text, so renaming a value renames its objects.
        inventory.InventoryItemGameObjectList = Enumerable.Range(0, 9).Select(i =>
        {
            InventoryDisplayItem item = Add<InventoryDisplayItem>("Inventory" + (InventoryItemType)i, strip);
            item.InventoryItemType = (InventoryItemType)i;
            item.transform.localPosition = new Vector3(i * 80, 0, 0);
            item.InventoryProgressBar = Add<UIProgressBar>("Inventory" + (InventoryItemType)i + "Bar", item.gameObject);
            item.Count = Text("Inventory" + (InventoryItemType)i + "Count", item.gameObject);
            return item.gameObject;
        }).ToArray();
    }

    static void BuildStory(GameStoryController story, AudioController audio, Transform guiCamera)
    {
        story._audioController = audio;
        story.GUICamera = guiCamera;
        // The story root starts inactive, so every level panel and page built under it starts
        // inactive too.
        GameObject screens = Obj("StoryScreens", null, false);
        story.StoryScreenManager = screens.AddComponent<UIPanelManager>();
        story.StoryLevlScreens = new GameObject[5];
        UIPanelManager[] pageManagers = new UIPanelManager[5];
        GameObject[] secondPages = new GameObject[5];
        for (int level = 0; level < 5; level++)
        {
            GameObject levelScreen = Add<UIPanel>("StoryLevel" + (level + 1), screens).gameObject;
            // Each level screen has its own page manager holding its two pages in order.
            pageManagers[level] = levelScreen.AddComponent<UIPanelManager>();
            GameObject page1 = Add<UIPanel>("StoryPage1Level" + (level + 1), levelScreen).gameObject;
            Text("StoryText1Level" + (level + 1), page1, "Level " + (level + 1) + ": the hunt begins.");
            secondPages[level] = Add<UIPanel>("StoryPage2Level" + (level + 1), levelScreen).gameObject;
            Text("StoryText2Level" + (level + 1), secondPages[level], "Level " + (level + 1) + ": collect the dino bones.");
            pageManagers[level].panels = new[] { page1.GetComponent<UIPanel>(), secondPages[level].GetComponent<UIPanel>() };
            story.StoryLevlScreens[level] = levelScreen;
        }
        // The top manager's panels are the level screens in level order.
        story.StoryScreenManager.panels = story.StoryLevlScreens.Select(s => s.GetComponent<UIPanel>()).ToArray();
        story.StoryPageManager1 = pageManagers[0]; story.StoryPageManager2 = pageManagers[1]; story.StoryPageManager3 = pageManagers[2];
        story.StoryPageManager4 = pageManagers[3]; story.StoryPageManager5 = pageManagers[4];
        story.StoryPage2Level1 = secondPages[0]; story.StoryPage2Level2 = secondPages[1]; story.StoryPage2Level3 = secondPages[2];
        story.StoryPage2Level4 = secondPages[3]; story.StoryPage2Level5 = secondPages[4];
        story.Background = Sprite("StoryBackground", null, 356, 200);
        story.GameSceneBackground = Sprite("GameSceneBackground", null, 356, 200);
        // Only the story background is listed, and it starts inactive.
        story.BackgroundSprites = new[] { story.Background.gameObject };
        story.Background.gameObject.active = false;
        story.NextButton = Button("StoryNextButton", null, story, "NextButtonSelected", true);
        story.PrevButton = Button("StoryPrevButton", null, story, "PreviousButtonSelected", true);
        story.CloseButton = Button("StoryCloseButton", null, story, "CloseButtonSelected", true);
        // The three story buttons are built active, wired, then all deactivated.
        foreach (UIButton b in new[] { story.NextButton, story.PrevButton, story.CloseButton }) b.gameObject.active = false;
    }
}
/// <summary>
/// Builds the small tool scenes: a camera plus one model or joint tree and the controller that
/// inspects it.
/// </summary>
static class ToolScenes
{
    static void Camera(Vector3 position)
    {
        // Tagged so Camera.main finds it in each tool scene.
        GameObject camera = Obj("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = position;
    }

    /// <summary>A model with a few named clips and the preview controller pointed at it.</summary>
    public static void BuildAnimationPreview()
    {
        Camera(new Vector3(0, 1, -5));
        GameObject model = Obj("Velociraptor");
        // Four clips whose names match the dinosaur clips of the game scene.
        Anim(model, "Idle:2", "Walk:1", "Run:1", "Attack:1");
        Add<AnimationPreviewController>("AnimationPreview").Target = model;
    }

    /// <summary>A joint hierarchy standing on a collider on the Terrain layer, and the joint picker.</summary>
    public static void BuildJointsPreview()
    {
        // Layer 8 is named here too because this scene does not pass through the game scene's
        // builder.
        LayerMask.names[8] = "Terrain";
        Camera(new Vector3(0, 1, -5));
        GameObject ground = Obj("Ground");
        ground.layer = 8;
        // A 4×4×0.2 panel centred at (0, 1, 1), the same depth as the joints.
        ground.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
        ground.transform.position = new Vector3(0, 1, 1);
        GameObject hips = Obj("Hips");
        hips.transform.position = new Vector3(0, 1, 1);
        GameObject spine = Obj("Spine", hips);
        spine.transform.localPosition = new Vector3(0, 0.5f, 0);
        // The head ends 2.1 up in world space: hips at 1, spine 0.5 above, head 0.6 above that.
        Obj("Head", spine).transform.localPosition = new Vector3(0, 0.6f, 0);
        Obj("LeftHand", spine).transform.localPosition = new Vector3(-0.8f, 0.3f, 0);
        Obj("RightHand", spine).transform.localPosition = new Vector3(0.8f, 0.3f, 0);
        // The feet hang 0.9 below the hips, at y 0.1 and x ±0.3.
        Obj("LeftFoot", hips).transform.localPosition = new Vector3(-0.3f, -0.9f, 0);
        Obj("RightFoot", hips).transform.localPosition = new Vector3(0.3f, -0.9f, 0);
        CharacterJointsPreviewController picker = Add<CharacterJointsPreviewController>("JointsPreview");
        picker.RootJoint = hips.transform;
        // The picker starts from the hips and marks the joint nearest its input.
        picker.MarkNearestJoint = true;
    }

    public static void BuildFps()
    {
        Camera(new Vector3(0, 1, -5));
        // A camera and the FPS logger, nothing else.
        Add<FPSLog>("FPSLog");
    }
}

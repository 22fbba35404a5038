// The engine's part of a campaign level: the objects its scene file holds, built in code (scene
// files are not part of the scripts folder), wired as the scene wires them. The example runs it,
// and the tests build their scenes from the same pieces. No game logic lives here.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// One quarter-second mono clip (11025 samples at 44100 Hz). Every gun built here shares it,
    /// and the door uses it as its locked sound.
    /// </summary>
    public static readonly AudioClip Shot = AudioClip.Create("Shot", 11025, 1, 44100, false);

    /// <summary>
    /// The parent is set before the local position. Assigning transform.parent keeps the world
    /// position, so the offset has to be written afterwards to land relative to the parent. A null
    /// parent leaves the object at the root, where local and world position are the same.
    /// </summary>
    public static GameObject Make(string name, Transform parent, Vector3 localPosition, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent)
            go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// The label gets a RectTransform. One made inactive, such as the frag counter, starts hidden.
    /// </summary>
    public static Text Label(string name, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(Text));
        go.SetActive(active);
        return go.GetComponent<Text>();
    }

    /// <summary>
    /// An unparented box trigger on layer 2, Unity's Ignore Raycast layer, so raycasts with the
    /// default mask pass through it. T is added last, after the collider is made a trigger and
    /// sized.
    /// </summary>
    public static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component
    {
        GameObject go = Make(name, null, position, typeof(BoxCollider));
        go.layer = 2;
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = size;
        return go.AddComponent<T>();
    }

    /// <summary>The "Scripts" object with the game's managers.</summary>
    public static GameObject Scripts(NetworkManager.GameModes gameMode, string netGamemode)
    {
        // All the managers sit on this one object because they find each other with GetComponent.
        // NetworkManager calls PlayerDataManager through it, PlayerDataManager reads
        // NetworkManager.myPlayerGO, and UpdateRatings reads SurvivalGameInfo.
        GameObject scripts = new GameObject("Scripts");
        scripts.tag = "Scripts";
        NetworkManager network = scripts.AddComponent<NetworkManager>();
        network.gameMode = gameMode;
        network.netGamemode = netGamemode;
        SettingsManager settings = scripts.AddComponent<SettingsManager>();
        settings.graphLevelsText = new[] { Label("Low"), Label("Normal"), Label("Best") };
        settings.diffLevelsText = new[] { Label("Hardcore"), Label("Easy") };
        // Starts empty; Campaign adds the player's rifle to it.
        scripts.AddComponent<DropManager>().weaponList = new List<GameObject>();
        StatManager stats = scripts.AddComponent<StatManager>();
        stats.fragsCount = Label("FragsCount", false);
        stats.playTimer = Label("PlayTimer");
        // The game over screen starts hidden and is known only to its manager.
        GameObject gameOverScreen = new GameObject("GameOverScreen");
        gameOverScreen.SetActive(false);
        scripts.AddComponent<GameOverMenuManager>().gameOverScreen = gameOverScreen;
        scripts.AddComponent<GoogleMobileAdsManager>();
        scripts.AddComponent<UpdateRatings>();
        GameObject rageCanvas = new GameObject("RageModeCanvas");
        // The text is parented before the canvas is switched off, so it is hidden along with it.
        Make("RageText", rageCanvas.transform, Vector3.zero, typeof(RectTransform), typeof(Text));
        rageCanvas.SetActive(false);
        scripts.AddComponent<RageModeManager>().rageModeCanvas = rageCanvas;
        scripts.AddComponent<RespawnForMoney>();
        scripts.AddComponent<IAPBilling>();
        scripts.AddComponent<PlayerDataManager>();
        scripts.AddComponent<CurrentTargetManager>();
        scripts.AddComponent<SurvivalGameInfo>();
        return scripts;
    }

    /// <summary>The on-screen movement stick: the touch area, the texture folder and the knob.</summary>
    public static SimpleJoystick Joystick()
    {
        // The knob sits under the folder, which sits under the stick, all at the stick's origin.
        // Each object is made with a RectTransform, which is what lets the two casts below
        // succeed.
        SimpleJoystick joystick = new GameObject("MovementJoystick", typeof(RectTransform), typeof(SimpleJoystick)).GetComponent<SimpleJoystick>();
        GameObject folder = Make("JoystickSizeFolder", joystick.transform, Vector3.zero, typeof(RectTransform));
        GameObject knob = Make("Joystick", folder.transform, Vector3.zero, typeof(RectTransform));
        joystick.joystickSizeFolder = (RectTransform)folder.transform;
        joystick.joystick = (RectTransform)knob.transform;
        return joystick;
    }

    /// <summary>The tracer a shot leaves; it removes itself.</summary>
    public static GameObject MuzzleFlashPrefab()
    {
        // One prefab is passed to the player's gun, the player's shooting and every soldier's gun.
        return Engine.AddPrefab(new GameObject("MuzzleFlash", typeof(LineRenderer), typeof(PhotonView), typeof(SelfDestruct)));
    }

    /// <summary>A gun with its fire point, under the holder.</summary>
    public static GunData Gun(Transform holder, GunData.WeaponTypes type, string weaponName, GameObject muzzleFlash)
    {
        // The gun sits 0.3 to the right, 1.4 up and 0.5 ahead of its holder. Its fire point is a
        // further 0.5 ahead, so 1.0 in front of the holder.
        GameObject gun = Make(weaponName, holder, new Vector3(0.3f, 1.4f, 0.5f), typeof(GunData), typeof(ShootingManager));
        Make("FirePoint", gun.transform, new Vector3(0f, 0f, 0.5f), typeof(FirePoint));
        GunData gunData = gun.GetComponent<GunData>();
        gunData.weaponType = type;
        gunData.weaponName = weaponName;
        ShootingManager shooting = gun.GetComponent<ShootingManager>();
        shooting.muzzleFlashObject = muzzleFlash;
        shooting.bulletShot = Shot;
        return gunData;
    }

    /// <summary>The player prefab "Player", with a rifle (weapon 1) and its cameras; walking,
    /// shooting and the walk camera are off until NetworkManager spawns it as this client's.</summary>
    public static GameObject PlayerPrefab(SimpleJoystick joystick, GameObject muzzleFlash)
    {
        GameObject player = new GameObject("Player", typeof(CharacterController), typeof(Animator), typeof(Health), typeof(PhotonView));
        // NetworkManager.Update rebuilds playersList from the objects carrying this tag.
        player.tag = "Player";
        // The centre is raised by 1 so the capsule stands on the object's origin instead of
        // sinking halfway into the floor.
        player.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        player.GetComponent<Health>().shieldPoints = 100f;
        // Both cameras carry the MainCamera tag but start off. NetworkManager turns on WalkCamera
        // by this exact child name, and leaves the aim camera off.
        GameObject walkCamera = Make("WalkCamera", player.transform, new Vector3(0f, 2.5f, -4f), typeof(Camera));
        walkCamera.tag = "MainCamera";
        walkCamera.SetActive(false);
        GameObject aimCamera = Make("AimCamera", player.transform, new Vector3(0f, 1.6f, 0.3f), typeof(Camera));
        aimCamera.tag = "MainCamera";
        aimCamera.SetActive(false);
        GameObject eyes = Make("Eyes", player.transform, new Vector3(0f, 1.6f, 0f));
        GunData rifle = Gun(player.transform, GunData.WeaponTypes.AssaultRifle, "Rifle", muzzleFlash);
        // This is only the prefab's value: a saved canUseWeapon1 key replaces it when the player
        // spawns.
        rifle.canUsedByPlayer = true;
        WalkMovementManager walk = player.AddComponent<WalkMovementManager>();
        walk.currentCamera = walkCamera.transform;
        walk.movementJoystick = joystick;
        // NetworkManager.OnJoinedRoom enables walking and shooting on this client's copy. It
        // leaves MyMouseLook off.
        walk.enabled = false;
        PlayerShooting shooting = player.AddComponent<PlayerShooting>();
        shooting.eyesTransform = eyes.transform;
        shooting.muzzleFlashObject = muzzleFlash;
        shooting.bulletShot = Shot;
        shooting.enabled = false;
        // The rifle is entry 0 of weaponList, so PlayerDataManager saves and loads it under the
        // Weapon1 keys.
        player.AddComponent<WeaponManager>().weaponList.Add(rifle.gameObject);
        MyMouseLook look = player.AddComponent<MyMouseLook>();
        look.aimCamera = aimCamera.transform;
        look.enabled = false;
        // The name must stay "Player", the default of NetworkManager.playerPrefabName, which is
        // the name passed to PhotonNetwork.Instantiate.
        return Engine.AddPrefab(player);
    }

    /// <summary>A humanoid soldier prefab: patrol, chase and shoot with a rifle.</summary>
    public static GameObject SoldierPrefab(string name, GameObject muzzleFlash)
    {
        // The soldier is tagged Enemy for lookups by tag. Its 3 second self-destruct timer is set
        // but left disabled here.
        GameObject soldier = new GameObject(name, typeof(CapsuleCollider), typeof(NavMeshAgent), typeof(Animator), typeof(Health), typeof(PhotonView), typeof(SelfDestruct));
        soldier.tag = "Enemy";
        soldier.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        Health health = soldier.GetComponent<Health>();
        health.hitPoints = 30f;
        health.killPrice = 5;
        soldier.GetComponent<SelfDestruct>().selfDestructTime = 3f;
        soldier.GetComponent<SelfDestruct>().enabled = false;
        // A unit body stretched to height 2 and centred at 1 spans from the floor up to 2. The
        // indicator floats at 2.2, just above it.
        Make("Body", soldier.transform, new Vector3(0f, 1f, 0f), typeof(SkinnedMeshRenderer)).transform.localScale = new Vector3(1f, 2f, 1f);
        Make("TargetIndicator", soldier.transform, new Vector3(0f, 2.2f, 0f));
        Gun(soldier.transform, GunData.WeaponTypes.AssaultRifle, "EnemyRifle", muzzleFlash).damage = 4f;
        // Three waypoints, all the zero vector until something assigns them.
        soldier.AddComponent<HumanoidMovementManager>().waypoints = new Vector3[3];
        return Engine.AddPrefab(soldier);
    }

    /// <summary>A spawner with one point and its two patrol waypoints.</summary>
    public static EnemySpawnManager Spawner(NetworkManager network, GameObject enemyPrefab, Vector3 position)
    {
        // The waypoints are children of the spawner, not of the point. They sit 4 units either
        // side along x, so the patrol spans 8 units across the spawner.
        GameObject spawner = Make("EnemySpawner", null, position, typeof(EnemySpawnManager));
        GameObject point = Make("EnemySpawnPoint", spawner.transform, Vector3.zero, typeof(EnemySpawnPoint));
        point.GetComponent<EnemySpawnPoint>().enemyPrefab = enemyPrefab;
        point.GetComponent<EnemySpawnPoint>().wayPoints = new[]
        {
            Make("WayPoint1", spawner.transform, new Vector3(4f, 0f, 0f)),
            Make("WayPoint2", spawner.transform, new Vector3(-4f, 0f, 0f))
        };
        EnemySpawnManager manager = spawner.GetComponent<EnemySpawnManager>();
        manager.networkManager = network;
        return manager;
    }

    /// <summary>A sliding door with its trigger zone and lock lamp.</summary>
    public static DoorManager Door(Vector3 position)
    {
        // A 6 by 3 by 3 trigger surrounds the door. Its lamp sits 2.5 up and starts off.
        DoorManager door = Trigger<DoorManager>("Door", position, new Vector3(6f, 3f, 3f));
        door.doorMovementAxis = DoorManager.movementAxis.x;
        door.doorLockedLights = new[] { Make("LockLamp", door.transform, new Vector3(0f, 2.5f, 0f), typeof(Light)) };
        door.doorLockedLights[0].SetActive(false);
        door.doorIsLocked = Shot;
        return door;
    }

    /// <summary>The exit trigger with the exit, game info and mobile input canvases.</summary>
    public static LevelExit Exit(Vector3 position, int campainNum, int levelNum)
    {
        // Only the exit screen starts hidden; the game info and mobile input canvases start shown.
        LevelExit exit = Trigger<LevelExit>("LevelExit", position, new Vector3(4f, 3f, 2f));
        exit.levelExitCanvas = new GameObject("LevelExitCanvas");
        exit.levelExitCanvas.SetActive(false);
        exit.gameInfoCanvas = new GameObject("GameInfoCanvas");
        exit.mobileInputCanvas = new GameObject("MobileInputCanvas");
        exit.campainNum = campainNum;
        exit.levelNum = levelNum;
        return exit;
    }

    /// <summary>Campaign 1, level 1: a floor, the player's spawn point, HUD, a checkpoint that arms
    /// a soldier's spawn point and unlocks a door, and the exit beyond.</summary>
    public static GameObject Campaign(string netGamemode)
    {
        // The level is laid out along +z. The player spawns at z -30 and meets the 1-deep
        // checkpoint at z -24, then the soldier's spawner at the origin, the door at z 10 and the
        // exit at z 20. The floor is 200 by 200 with its top at y 0.
        GameObject scripts = Scripts(NetworkManager.GameModes.Campaign, netGamemode);
        Make("Floor", null, new Vector3(0f, -0.5f, 0f), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        Make("SpawnPoint", null, new Vector3(0f, 0f, -30f), typeof(SpawnPoint));
        Make("Crosshair", null, Vector3.zero, typeof(RectTransform), typeof(Image));
        GameObject muzzleFlash = MuzzleFlashPrefab();
        GameObject player = PlayerPrefab(Joystick(), muzzleFlash);
        // The drop list receives the prefab's rifle, not the spawned player's copy.
        scripts.GetComponent<DropManager>().weaponList.Add(player.GetComponentInChildren<GunData>().gameObject);
        EnemySpawnManager spawner = Spawner(scripts.GetComponent<NetworkManager>(), SoldierPrefab("Soldier", muzzleFlash), Vector3.zero);
        DoorManager door = Door(new Vector3(0f, 1f, 10f));
        // The door starts unable to open; the checkpoint lists it in doorsToOpen.
        door.canOpen = false;
        LevelExit exit = Exit(new Vector3(0f, 1f, 20f), 1, 1);
        EventsAfterTriggerEnter checkpoint = Trigger<EventsAfterTriggerEnter>("Checkpoint", new Vector3(0f, 1f, -24f), new Vector3(10f, 3f, 1f));
        checkpoint.gameObject.AddComponent<SelfDestruct>().enabled = false;
        checkpoint.spawnPointsToSpawn = new[] { spawner.gameObject };
        checkpoint.doorsToOpen = new[] { door.gameObject };
        checkpoint.nextTarget = exit.gameObject;
        checkpoint.scripts = scripts;
        return scripts;
    }
}

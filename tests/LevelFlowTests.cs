/*
 * Exercises a Unity game's level flow through a scene-test harness: survival rooms chained through
 * a gateway into boss rooms, spawn-point reopening and enemy scaling by room number, campaign
 * exits that save progress, death with paid respawn, the rage button, and several visual and audio
 * effects. Static helpers build each scene from Level factory objects. Survival seeds the saved
 * stats and the shared game-info object, and Room and Gateway hang entrance and exit markers and
 * doors off a parent. Each test then advances time with Engine.Step, Run or RunUntil and checks
 * objects and PlayerPrefs. Most tests end on an empty Engine.Exceptions, so an error thrown inside
 * any behaviour during the run fails them.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelFlowTests : SceneTest
{
    // Survival Scripts with 16 soldier and one boss prefabs, floor, spawn point at the origin, player prefab.
    static SurvivalGameInfo Survival(int roomNum)
    {
        // The saved stats are written before any scene object exists, so whatever reads them at
        // start finds 100 HP and 0 SP.
        PlayerPrefs.SetInt("PlayerHP", 100);
        PlayerPrefs.SetInt("PlayerSP", 0);
        var info = Level.Scripts(NetworkManager.GameModes.Survival, "offline").GetComponent<SurvivalGameInfo>();
        // The room number is set before any room is built; the gateway test starts at 9 and
        // expects 10 after the exit.
        info.currentRoomNum = roomNum;
        Level.Make("Floor", null, new Vector3(0f, -0.5f, 0f), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(500f, 1f, 500f);
        Level.Make("SpawnPoint", null, Vector3.zero, typeof(SpawnPoint));
        Level.Make("Crosshair", null, Vector3.zero, typeof(RectTransform), typeof(Image));
        GameObject flash = Level.MuzzleFlashPrefab();
        Level.PlayerPrefab(Level.Joystick(), flash);
        // Sixteen distinct soldier prefabs let the spawn test check that room 5 draws only from
        // indices 0 to 11 of this list.
        for (int i = 0; i < 16; i++)
            info.enemyPrefabsList.Add(Level.SoldierPrefab("Soldier" + i, flash));
        // One boss prefab, so every boss spawn shows up as "Boss(Clone)".
        info.bossPrefabsList.Add(Level.SoldierPrefab("Boss", flash));
        return info;
    }

    // A room at x along z: entrance and its door at z -10, exit and its door at z +10, spawn points at z +5.
    static SurvivalRoomInfo Room(SurvivalGameInfo info, float x, int points, bool active)
    {
        var room = Level.Make("Room", null, new Vector3(x, 0f, 0f), typeof(SurvivalRoomInfo), typeof(PlayerListUpdate)).GetComponent<SurvivalRoomInfo>();
        room.scripts = info.gameObject;
        // Markers are children placed in local coordinates, so they sit at z -10 and +10 relative
        // to the room wherever x puts it.
        room.roomEnter = Level.Make("RoomEnter", room.transform, new Vector3(0f, 0f, -10f));
        room.doorEnter = Door(room.transform, -10f);
        room.roomExit = Level.Make("RoomExit", room.transform, new Vector3(0f, 0f, 10f));
        room.doorExit = Door(room.transform, 10f);
        var spawner = Level.Make("Spawner", room.transform, new Vector3(0f, 0f, 5f), typeof(SurvivalEnemySpawnManager)).GetComponent<SurvivalEnemySpawnManager>();
        spawner.roomInfo = room;
        spawner.gameInfo = info;
        for (int i = 0; i < points; i++)
        {
            GameObject point = Level.Make("EnemySpawnPoint", spawner.transform, Vector3.zero, typeof(EnemySpawnPoint));
            // Each point gets a two-entry waypoint array that names the point itself twice.
            point.GetComponent<EnemySpawnPoint>().wayPoints = new[] { point, point };
        }
        // Inactive rooms stay dormant until the gateway or the test switches them on.
        room.gameObject.SetActive(active);
        return room;
    }

    static GameObject Door(Transform room, float z)
    {
        // The door is placed in world coordinates (room position, one unit up, offset z) and then
        // reparented, so it keeps that spot and moves with the room afterwards.
        DoorManager door = Level.Door(room.position + new Vector3(0f, 1f, z));
        door.transform.parent = room;
        return door.gameObject;
    }

    // Bounds x, z within 4 of its centre; doors at z -4 and +4.
    static GatewayRoomInfo Gateway()
    {
        var gateway = Level.Make("Gateway", null, Vector3.zero, typeof(GatewayRoomInfo)).GetComponent<GatewayRoomInfo>();
        Transform t = gateway.transform;
        gateway.roomEnter = Level.Make("RoomEnter", t, new Vector3(0f, 0f, -4f));
        gateway.doorEnter = Door(t, -4f);
        gateway.roomExit = Level.Make("RoomExit", t, new Vector3(0f, 0f, 4f));
        gateway.doorExit = Door(t, 4f);
        // One Transform serves as both the minimum X and minimum Z marker, and likewise for the
        // maximum, giving a square from -3 to +3 around the gateway's centre.
        gateway.minXObject = gateway.minZObject = Level.Make("Min", t, new Vector3(-3f, 0f, -3f)).transform;
        gateway.maxXObject = gateway.maxZObject = Level.Make("Max", t, new Vector3(3f, 0f, 3f)).transform;
        // Starts hidden; the first test expects reaching a room's exit to switch it on.
        gateway.gameObject.SetActive(false);
        return gateway;
    }

    static int Energy => PlayerPrefs.GetInt("PlayerEnergy");

    /// <summary>
    /// Damage goes through the PhotonView's TakeDamage RPC to all targets rather than a direct
    /// call, the same path networked damage takes.
    /// </summary>
    static void Hit(Health health, float damage) => health.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, damage);

    [Fact]
    public void Reaching_the_exit_of_room_9_leads_through_the_gateway_into_a_boss_room_that_spawns_bosses()
    {
        SurvivalGameInfo info = Survival(9);
        GatewayRoomInfo gateway = Gateway();
        SurvivalRoomInfo room = Room(info, 0f, 0, true);
        SurvivalRoomInfo bossRoom = Room(info, 100f, 2, false);
        room.gatewayRoom = gateway.gameObject;
        room.roomsList.Add(Room(info, 200f, 2, false).gameObject);
        room.bossRoomsList.Add(bossRoom.gameObject);
        Text roomLabel = Level.Label("RoomNum");
        roomLabel.gameObject.AddComponent<RoomNumUpdate>().sgi = info;
        // Two frames let the scene spawn the local player before its transform is read.
        Engine.Run(2);
        Transform player = info.GetComponent<NetworkManager>().myPlayerGO.transform;

        // Standing on the room's exit marker is what triggers the gateway.
        player.position = room.roomExit.transform.position;
        Engine.Run(2);
        Assert.True(gateway.gameObject.activeSelf);
        // The gateway is expected at z 16, beyond the exit at z 10, and the room counter has moved
        // from 9 to 10, shown by the RoomNumUpdate label.
        Assert.True(new Vector3(0f, 0f, 16f) == gateway.transform.position);
        Assert.Equal(10, info.currentRoomNum);
        Assert.Equal("10", roomLabel.text);

        // One unit past the gateway's entrance is not yet enough to switch rooms.
        player.position = gateway.roomEnter.transform.position + Vector3.forward;
        Engine.Run(2);
        Assert.False(bossRoom.gameObject.activeSelf);
        // At the gateway's centre the old room goes off and the boss room comes on, not the room
        // at x 200 in roomsList; the boss room's exit door stays locked while its bosses live.
        player.position = gateway.transform.position;
        Engine.Run(2);
        Assert.False(room.gameObject.activeSelf);
        Assert.True(bossRoom.gameObject.activeSelf);
        Assert.False(bossRoom.doorExit.GetComponent<DoorManager>().canOpen);
        // The gateway moved to the boss room's entrance, carrying the player.
        Assert.True(new Vector3(100f, 0f, -16f) == player.position);
        // Two spawn points in the boss room yield exactly two bosses.
        Assert.Equal(new[] { "Boss(Clone)", "Boss(Clone)" }, GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.name));

        // Walking into the boss room's centre unlocks its exit and leaves the player unparented
        // after the gateway carried it.
        player.position = bossRoom.transform.position;
        Engine.Run(2);
        Assert.True(bossRoom.doorExit.GetComponent<DoorManager>().canOpen);
        Assert.Null(player.parent);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Survival_spawn_points_reopen_pick_prefabs_and_toughen_enemies_by_room_number()
    {
        SurvivalGameInfo info = Survival(1);
        // Sixty points make the random reopening counts below statistically stable enough for the
        // asserted ranges.
        SurvivalRoomInfo room = Room(info, 0f, 60, false);
        Engine.Run(2);
        // Handed the players and switched on as GatewayRoomInfo does.
        room.playersList = info.GetComponent<NetworkManager>().playersList;
        room.gameObject.SetActive(true);
        var spawner = room.GetComponentInChildren<SurvivalEnemySpawnManager>();
        // dist is held at 0 while reopening and prefab choice are checked, and raised to 50 only
        // for the step that is expected to produce enemies.
        spawner.dist = 0f;
        Engine.Step();
        // Closes all 60 points, asks the spawner to respawn, and counts how many points it
        // reopened for the given room number.
        int Reopened(int roomNum)
        {
            info.currentRoomNum = roomNum;
            for (int i = 0; i < 60; i++)
                spawner.spawnedPoints[i] = true;
            spawner.RespawnEnemies();
            return spawner.spawnedPoints.Count(closed => !closed);
        }
        // Rooms 10 and 21 reopen every point; rooms 5 and 15 reopen a random share, with ranges
        // centred on 20 and 30 of the 60.
        Assert.Equal(60, Reopened(10));
        Assert.Equal(60, Reopened(21));
        Assert.InRange(Reopened(5), 12, 28);
        Assert.InRange(Reopened(15), 22, 38);

        // Room 5 draws only from the first 12 soldier prefabs; room 20 puts the boss prefab on
        // every point.
        info.currentRoomNum = 5;
        Engine.Step();
        Assert.All(spawner.enemySpawnPoints, p => Assert.InRange(info.enemyPrefabsList.IndexOf(p.enemyPrefab), 0, 11));
        info.currentRoomNum = 20;
        Engine.Step();
        Assert.All(spawner.enemySpawnPoints, p => Assert.Equal("Boss", p.enemyPrefab.name));

        info.currentRoomNum = 31;
        spawner.dist = 50f;
        Engine.Step();
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.NotEmpty(enemies);
        // At room 31 each enemy's hit points are expected to be 30 × 1.33 = 39.9, compared to
        // three decimals.
        Assert.All(enemies, e => Assert.Equal(30f * 1.33f, e.GetComponent<Health>().hitPoints, 3));
    }

    [Fact]
    public void The_room_active_at_the_start_spawns_by_the_room_number_rule()
    {
        // A room active from the start with room number 0 spawns bosses on both of its points.
        Room(Survival(0), 0f, 2, true);
        Engine.Run(3);
        Assert.Equal(new[] { "Boss(Clone)", "Boss(Clone)" }, GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.name));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Starts a campaign scene, retargets its first LevelExit to the given campaign and level, lets
    /// the caller edit the player, then puts the player one unit below the exit and steps once so
    /// the trigger fires.
    /// </summary>
    static LevelExit ReachExit(int campainNum, int levelNum, System.Action<GameObject> before = null)
    {
        GameObject player = StartCampaign().GetComponent<NetworkManager>().myPlayerGO;
        LevelExit exit = Object.FindObjectsOfType<LevelExit>()[0];
        exit.campainNum = campainNum;
        exit.levelNum = levelNum;
        before?.Invoke(player);
        player.transform.position = exit.transform.position - Vector3.up;
        Engine.Step();
        return exit;
    }

    static void Click(System.Action button, string scene)
    {
        // Time is frozen first, as the exit screen leaves it, so the assertion shows the button
        // itself restores a time scale of 1 as it loads the scene.
        Time.timeScale = 0f;
        button();
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Exit_trigger_pauses_saves_progress_unlocks_next_level_and_its_buttons_load_scenes()
    {
        // Loading 1-1 first makes it the current scene, which RestartLevel is expected to reload.
        Application.LoadLevel("1-1");
        LevelExit exit = ReachExit(1, 1, player =>
        {
            player.GetComponent<Health>().currentHitPoints = 72.6f;
            player.GetComponent<Health>().currentShieldPoints = 40f;
            player.GetComponentInChildren<GunData>().ammoInMagazine = 7;
            player.GetComponentInChildren<GunData>().amountOfMags = 3;
        });
        // Reaching the exit pauses time and swaps the game and mobile-input canvases for the exit
        // canvas.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(exit.levelExitCanvas.activeSelf);
        Assert.False(exit.gameInfoCanvas.activeSelf);
        Assert.False(exit.mobileInputCanvas.activeSelf);
        // The health of 72.6 is saved as 73; shield, weapon flag, magazine ammo and magazine count
        // are saved as set.
        Assert.Equal(new[] { 73, 40, 1, 7, 3 }, new[] { "PlayerHP", "PlayerSP", "canUseWeapon1", "ammoInMagWeapon1", "magCountWeapon1" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(1, PlayerPrefs.GetInt("LastCampainNumber"));
        // Finishing level 1 of campaign 1 unlocks level 2, and the exit leaves Photon
        // disconnected.
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevelNumber"));
        Assert.Equal(PeerState.Disconnected, PhotonNetwork.connectionStateDetailed);

        // StartLevel is added to the canvas only to reach its RestartLevel handler.
        Click(exit.levelExitCanvas.AddComponent<StartLevel>().RestartLevel, "1-1");
        var buttons = exit.levelExitCanvas.AddComponent<LevelExitButtonManager>();
        Click(buttons.MainMenuButton, "MainMenu");
        Click(buttons.LoadNextLevelButton, "1-2");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Exit_of_a_fifth_level_unlocks_and_loads_the_next_campaigns_first_level()
    {
        // Level 5 of campaign 2 rolls progress over to level 1 of campaign 3.
        LevelExit exit = ReachExit(2, 5);
        Assert.Equal(3, PlayerPrefs.GetInt("LastCampainNumber"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastLevelNumber"));
        Click(exit.levelExitCanvas.AddComponent<LevelExitButtonManager>().LoadNextLevelButton, "3-1");
    }

    [Fact]
    public void Each_death_shows_game_over_once_with_an_ad_and_rates_the_room_and_paid_respawn_revives_in_rage()
    {
        SurvivalGameInfo info = Survival(7);
        // A best room of 5 below the current 7 lets the first death raise it; energy of 60 covers
        // one respawn.
        PlayerPrefs.SetInt("BestSurvivalRoom", 5);
        PlayerPrefs.SetInt("PlayerEnergy", 60);
        Engine.Run(2);
        Health player = info.GetComponent<NetworkManager>().myPlayerGO.GetComponent<Health>();
        GameObject screen = info.GetComponent<GameOverMenuManager>().gameOverScreen;
        RespawnForMoney respawn = info.GetComponent<RespawnForMoney>();
        // The showing ad is kept by reference so each new ad is detected with NotSame and a repeat
        // with Same.
        InterstitialAd ad = InterstitialAd.Showing;

        // 500 damage exceeds the 100 HP seeded by Survival, so this is a death.
        Hit(player, 500f);
        Engine.Step();
        Assert.True(screen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotSame(ad, InterstitialAd.Showing);
        ad = InterstitialAd.Showing;
        // Three more frames bring no second ad and the best room is now 7: each death shows game
        // over once.
        Engine.Run(3);
        Assert.Same(ad, InterstitialAd.Showing);
        Assert.Equal(7, PlayerPrefs.GetInt("BestSurvivalRoom"));

        // A paid respawn takes energy from 60 to 10, restores full health and time, and grants
        // rage mode for rageTime seconds, checked to one decimal.
        respawn.RespawnInLastPosition();
        Engine.Step();
        Assert.False(screen.activeSelf);
        Assert.Equal(100f, player.currentHitPoints);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10, Energy);
        Assert.True(player.inRageMode);
        float start = Time.time;
        Assert.True(Engine.RunUntil(() => !player.inRageMode, 300));
        Assert.Equal(respawn.rageTime, Time.time - start, 1);

        // Dying in room 3, below the best of 7, leaves the saved best untouched.
        info.currentRoomNum = 3;
        Hit(player, 500f);
        Engine.Step();
        Assert.True(screen.activeSelf);
        Assert.NotSame(ad, InterstitialAd.Showing);
        Assert.Equal(7, PlayerPrefs.GetInt("BestSurvivalRoom"));
        // 10 energy is short of the price: the store is asked, unpaid, and nothing changes.
        respawn.RespawnInLastPosition();
        Engine.Step();
        Assert.Equal(10, Energy);
        Assert.Equal(0f, Time.timeScale);
        // With a paid answer queued, the respawn attempt buys a 100-energy pack (10 to 110) at
        // once, without a frame step.
        Billing.Store.AnswerNextPurchasePaid();
        respawn.RespawnInLastPosition();
        Assert.Equal(110, Energy);
        Assert.Empty(Engine.Exceptions);
    }

    static void PressRage()
    {
        // Down and up on separate frames, so the button reads as one press.
        CrossPlatformInputManager.SetButtonDown("Rage");
        Engine.Step();
        CrossPlatformInputManager.SetButtonUp("Rage");
        Engine.Step();
    }

    [Fact]
    public void Rage_button_buys_timed_invulnerability_with_a_countdown_or_asks_to_buy_energy()
    {
        GameObject scripts = StartCampaign();
        // Fifteen energy covers one rage activation at a cost of 10, leaving 5.
        PlayerPrefs.SetInt("PlayerEnergy", 15);
        Health player = scripts.GetComponent<NetworkManager>().myPlayerGO.GetComponent<Health>();
        RageModeManager rage = scripts.GetComponent<RageModeManager>();

        PressRage();
        float start = Time.time;
        Assert.Equal(5, Energy);
        Assert.True(rage.rageModeCanvas.activeSelf);
        Text label = rage.rageModeCanvas.GetComponentInChildren<Text>();
        // The canvas label counts down whole seconds; after 110 frames it reads 3.
        Assert.Equal("Rage: 5 sec.", label.text);
        Hit(player, 30f);
        // Rage blocks damage, so a 30-point hit leaves health at 100.
        Assert.Equal(100f, player.currentHitPoints);
        Engine.Run(110);
        Assert.Equal("Rage: 3 sec.", label.text);
        // The canvas closes within 300 frames, and the measured span equals rageTime to one
        // decimal.
        Assert.True(Engine.RunUntil(() => !rage.rageModeCanvas.activeSelf, 300));
        Assert.Equal(rage.rageTime, Time.time - start, 1);
        Assert.False(player.inRageMode);

        // 5 energy is short of the price: the press buys a pack (answered paid here) instead of rage.
        Billing.Store.AnswerNextPurchasePaid();
        PressRage();
        // The bought pack adds 100 energy while rage stays off.
        Assert.Equal(105, Energy);
        Assert.False(rage.rageModeCanvas.activeSelf);
        Assert.False(player.inRageMode);
    }

    [Fact]
    public void Effects_flicker_bob_hide_draw_sniper_tracers_and_loop_random_music()
    {
        MeshRenderer line = Level.Make("FlashingLine", null, Vector3.zero, typeof(MeshRenderer), typeof(FlashingLine)).GetComponent<MeshRenderer>();
        Light lamp = Level.Make("Lamp", null, Vector3.zero, typeof(Light), typeof(MeshRenderer), typeof(LightFlashing)).GetComponent<Light>();
        lamp.GetComponent<LightFlashing>().flashRenderer = true;
        Text text = Level.Label("Warning");
        FlashingText flashing = text.gameObject.AddComponent<FlashingText>();
        flashing.firstColor = Color.red;
        flashing.secondColor = Color.green;
        // A short flashTimer makes several colour switches happen within the 50 sampled frames.
        flashing.flashTimer = 0.11f;
        Transform buzzer = Level.Make("Buzzer", null, new Vector3(1f, 5f, 2f), typeof(MoveBuzzer)).transform;
        buzzer.GetComponent<MoveBuzzer>().factor = 2;
        Image hidden = Level.Make("Hidden", null, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(AlwaysInvisibleScript)).GetComponent<Image>();
        var music = Level.Make("Music", null, Vector3.zero, typeof(MusicManager)).GetComponent<MusicManager>();
        music.musicList = new[] { "A", "B", "C" }.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToList();
        // A short playTime makes the music manager move on to a new clip many times within the 50
        // frames.
        music.playTime = 0.11f;

        var lineStates = new HashSet<bool>();
        var lampStates = new HashSet<bool>();
        var colours = new List<Color>();
        for (int i = 0; i < 50; i++)
        {
            Engine.Step();
            lineStates.Add(line.enabled);
            lampStates.Add(lamp.enabled);
            Assert.Equal(lamp.enabled, lamp.GetComponent<MeshRenderer>().enabled);
            colours.Add(text.color);
        }
        // Both the flashing line and the lamp were seen on and off, and the lamp's renderer always
        // matched its light.
        Assert.Equal(2, lineStates.Count);
        Assert.Equal(2, lampStates.Count);
        // Samples at frames 0, 5, 6 and 12 pin where the red and green switches fall for a
        // flashTimer of 0.11.
        Assert.Equal(new[] { Color.red, Color.red, Color.green, Color.red }, new[] { colours[0], colours[5], colours[6], colours[12] });
        // The buzzer bobs on y as 5 plus factor (2) times the sine of the game time, keeping x and
        // z.
        Assert.True(new Vector3(1f, 5f + 2f * Mathf.Sin(Time.time), 2f) == buzzer.position);
        Assert.Equal(0f, hidden.color.a);
        // AlwaysInvisibleScript re-zeroes alpha each frame, even after the colour is set to opaque
        // white.
        hidden.color = Color.white;
        Engine.Step();
        Assert.Equal(0f, hidden.color.a);

        AudioSource audio = music.GetComponent<AudioSource>();
        Assert.True(audio.loop);
        // Nine clips were started from the list, with looping on, and not all the same one.
        Assert.Equal(9, audio.played.Count);
        Assert.All(audio.played, clip => Assert.Contains(clip, music.musicList));
        Assert.True(audio.played.Distinct().Count() > 1);

        // Offline mode with a created room lets the RPC run locally at once.
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom(null);
        GameObject tracer = new GameObject("SniperBulletFX");
        Level.Make("LineFX", tracer.transform, Vector3.zero, typeof(LineRenderer));
        GameObject fx = new GameObject("FX", typeof(PhotonView), typeof(FXManager));
        fx.GetComponent<FXManager>().sniperBulletFXPrefab = Engine.AddPrefab(tracer);
        Vector3 from = new Vector3(0f, 1f, 0f), to = new Vector3(0f, 1f, 30f);
        // The tracer clone starts at from, faces to, and its LineRenderer spans from to to.
        fx.GetComponent<PhotonView>().RPC("SniperBulletFX", PhotonTargets.All, from, to);
        GameObject shot = GameObject.Find("SniperBulletFX(Clone)");
        Assert.True(from == shot.transform.position);
        Assert.True(Vector3.forward == shot.transform.forward);
        Assert.Equal(new[] { from, to }, shot.transform.Find("LineFX").GetComponent<LineRenderer>().positions);
        Assert.Empty(Engine.Exceptions);
    }
}

/*
 * Play-mode tests for the local player and the systems around it. Each test builds a scene through
 * the SceneTest helpers, drives input through CrossPlatformInputManager or calls components
 * directly, advances the engine in fixed steps and then asserts on component state. The static
 * helpers are shared across tests: Press holds a virtual button, Soldier and Foe place enemies,
 * Damage uses the game's own TakeDamage RPC, and Faces checks auto-aim. One step is 0.02 s, so
 * frame counts convert straight to seconds, as in the 3-second target drop. Tests that expect a
 * clean run end by asserting that Engine.Exceptions is empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// The local player's object, as NetworkManager records it once the campaign has started.
    /// </summary>
    static GameObject Player(GameObject scripts)
    {
        return scripts.GetComponent<NetworkManager>().myPlayerGO;
    }

    /// <summary>
    /// Holds the button down for the given number of frames, releases it, then steps once more so
    /// the release is read in a frame of its own. Callers can assert as soon as it returns;
    /// Press("Fire1", 15) spans 16 steps in all.
    /// </summary>
    static void Press(string button, int frames = 1)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Engine.Run(frames);
        CrossPlatformInputManager.SetButtonUp(button);
        Engine.Step();
    }

    /// <summary>A soldier that stands still (its AI off) and survives many hits.</summary>
    static Health Soldier(Vector3 position)
    {
        GameObject soldier = PhotonNetwork.Instantiate("Soldier", position, Quaternion.identity, 0);
        // With its movement manager off, the soldier stays at its spawn point, so tests that
        // depend on distance keep their numbers.
        soldier.GetComponent<HumanoidMovementManager>().enabled = false;
        // With 1000 hit points one shot or volley never kills it, so the damage dealt reads as
        // 1000 minus currentHitPoints.
        soldier.GetComponent<Health>().hitPoints = 1000f;
        return soldier.GetComponent<Health>();
    }

    /// <summary>An enemy with only the parts Health's death branch touches, their scripts off.</summary>
    static Health Foe(Health.EnemyTypes type, int killPrice, params System.Type[] parts)
    {
        GameObject go = new GameObject(type.ToString(), parts);
        go.tag = "Enemy";
        // Disabling runs before PhotonView and Health are added, so those two stay enabled and
        // only the listed parts are switched off.
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            script.enabled = false;
        go.AddComponent<PhotonView>();
        Health health = go.AddComponent<Health>();
        health.typeOfEnemy = type;
        health.killPrice = killPrice;
        return health;
    }

    static bool Faces(GameObject player, Component enemy)
    {
        // True when the enemy lies within about 0.81 degrees of the player's forward direction,
        // since cos 0.81° ≈ 0.9999. The offset is normalized, so distance does not matter.
        return Vector3.Dot(player.transform.forward, (enemy.transform.position - player.transform.position).normalized) > 0.9999f;
    }

    static void Damage(Health health, float amount)
    {
        // The tests read the result straight after this call, with no step in between.
        health.photonView.RPC("TakeDamage", PhotonTargets.All, amount);
    }

    [Fact]
    public void Level_starts_offline_and_coop_with_the_saved_player_at_the_spawn_point()
    {
        NetworkManager network = null;
        // Both connection modes must give the same player setup, and each pass starts from
        // Engine.Clear.
        foreach (string mode in new[] { "offline", "coop" })
        {
            Engine.Clear();
            // The prefs are saved before Level.Campaign so the spawned player loads them: 70 HP,
            // 40 shield, 3 rounds in the magazine and 4 spare magazines.
            PlayerPrefs.SetInt("PlayerHP", 70);
            PlayerPrefs.SetInt("PlayerSP", 40);
            PlayerPrefs.SetInt("ammoInMagWeapon1", 3);
            PlayerPrefs.SetInt("magCountWeapon1", 4);
            network = Level.Campaign(mode).GetComponent<NetworkManager>();
            Engine.Run(2);
            GameObject player = network.myPlayerGO;
            Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
            Assert.Equal(mode == "offline", PhotonNetwork.offlineMode);
            Assert.True(player.transform.position == new Vector3(0f, 0f, -30f));
            Assert.Equal(70f, player.GetComponent<Health>().currentHitPoints);
            Assert.Equal(40f, player.GetComponent<Health>().currentShieldPoints);
            Assert.Equal(3, player.GetComponentInChildren<GunData>().ammoInMagazine);
            Assert.Equal(4, player.GetComponentInChildren<GunData>().amountOfMags);
            Assert.Equal(new[] { player }, network.playersList);
            // Same, not Equal: the spawn manager must hold the very list that NetworkManager
            // fills, so players added later reach it too.
            Assert.Same(network.playersList, Object.FindObjectsOfType<EnemySpawnManager>()[0].playersList);
        }
        // Another player's copy, made on this client from the same prefab, stays off this device's controls.
        GameObject other = (GameObject)Object.Instantiate(Engine.GetPrefab("Player"), new Vector3(5f, 0f, -30f), Quaternion.identity);
        // Owner 2 marks the copy as another client's player.
        other.GetComponent<PhotonView>().ownerId = 2;
        SimpleJoystick stick = Object.FindObjectsOfType<SimpleJoystick>()[0];
        // The press lands 300 pixels above the stick's centre, far enough for the stick to read
        // full forward.
        stick.OnPointerDown(new PointerEventData { position = (Vector2)stick.joystick.position + new Vector2(0f, 300f) });
        Engine.Run(11);
        // From z = -30, eleven steps of walking take the local player past -29, while the other
        // copy must not move at all.
        Assert.True(network.myPlayerGO.transform.position.z > -29f);
        Assert.True(other.transform.position == new Vector3(5f, 0f, -30f));
        Assert.Same(network.myPlayerGO.transform, Camera.main.transform.parent);
        // The copy is expected to join playersList, which gives two entries.
        Assert.Equal(2, network.playersList.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Joystick_walks_and_strafes_relative_to_facing_mouse_axes_turn_and_cover_sets_the_flag()
    {
        GameObject player = Player(StartCampaign());
        Animator anim = player.GetComponent<Animator>();
        SimpleJoystick stick = Object.FindObjectsOfType<SimpleJoystick>()[0];
        Vector2 centre = stick.joystick.position;
        stick.OnPointerDown(new PointerEventData { position = centre + new Vector2(60f, 0f) });
        // A 60 px offset reads as 60/121.5 on x. The 300 px drag below reads as exactly (0, 1), so
        // large offsets are clamped.
        Assert.Equal(60f / 121.5f, stick.JoystickPosition.x, 3);
        stick.OnDrag(new PointerEventData { position = centre + new Vector2(0f, 300f) });
        Assert.True(stick.JoystickPosition == new Vector2(0f, 1f));

        // Facing +x (yaw 90), forward input must move the player along x and leave world z alone,
        // so walking follows the facing.
        player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Engine.Run(10);
        Assert.InRange(player.transform.position.x, 1f, 2f);
        Assert.Equal(-30f, player.transform.position.z, 3);
        Assert.False(anim.GetBool("Strafe"));
        // Full right while facing +x is a strafe toward -z, so z falls below -31 and the Strafe
        // flag is raised.
        stick.OnDrag(new PointerEventData { position = centre + new Vector2(300f, 0f) });
        Engine.Run(10);
        Assert.True(anim.GetBool("Strafe"));
        Assert.True(player.transform.position.z < -31f);

        stick.OnPointerUp(new PointerEventData());
        // Releasing the stick first stops walking, so only the mouse axes act in the next step.
        CrossPlatformInputManager.SetAxis("Mouse X", 10f);
        CrossPlatformInputManager.SetAxis("Mouse Y", 5f);
        Engine.Step();
        // From yaw 90, one step with Mouse X at 10 lands at 110, a turn of 20 degrees. Mouse Y at
        // 5 tilts WalkCamera to about 350, that is -10 degrees.
        Assert.Equal(110f, player.transform.rotation.eulerAngles.y, 1);
        Assert.InRange(player.transform.Find("WalkCamera").localRotation.eulerAngles.x, 349.5f, 350.5f);

        // The trigger is placed on the player's position, so the two overlap at once.
        GameObject cover = Level.Make("Cover", null, player.transform.position, typeof(BoxCollider));
        cover.tag = "Cover";
        cover.GetComponent<BoxCollider>().isTrigger = true;
        Engine.Run(2); // the flag is set while the player stays in the trigger
        Assert.True(anim.GetBool("Cover"));
    }

    [Fact]
    public void Player_auto_aims_at_the_nearest_enemy_and_fires_hip_cover_and_aimed_shots()
    {
        GameObject player = Player(StartCampaign());
        Health near = Soldier(new Vector3(-2f, 0f, -26f)), far = Soldier(new Vector3(2f, 0f, -21f));
        Engine.Run(60); // shots aim where Health last sampled the target, after its first second
        // The soldier at (-2, 0, -26) is about 4.5 m from the spawn point (0, 0, -30), against
        // about 9.2 m for the other, so it becomes the target.
        Assert.True(Faces(player, near));
        GunData rifle = player.GetComponentInChildren<GunData>();
        Press("Fire1");
        // A hip shot lands between 0.8 and 1.2 times rifle.damage. The far soldier takes nothing,
        // and the magazine drops from 8 to 7.
        Assert.InRange(near.currentHitPoints, 1000f - 1.2f * rifle.damage, 1000f - 0.8f * rifle.damage);
        Assert.Equal(1000f, far.currentHitPoints);
        Assert.Equal(7, rifle.ammoInMagazine);

        Animator anim = player.GetComponent<Animator>();
        // In cover, holding fire only raises CoverFire and spends no round. Once the animator is
        // put into the Fire state, a press does fire and the magazine goes from 7 to 6.
        anim.SetBool("Cover", true);
        Press("Fire1", 15);
        Assert.True(anim.GetBool("CoverFire"));
        Assert.Equal(7, rifle.ammoInMagazine);
        anim.Play("Movement.Fire");
        Press("Fire1");
        Assert.Equal(6, rifle.ammoInMagazine);

        Press("AimOn");
        Assert.True(player.GetComponent<MyMouseLook>().enabled);
        Assert.False(player.GetComponent<WalkMovementManager>().enabled);
        Assert.True(player.transform.Find("AimCamera").gameObject.activeSelf);
        float hitPoints = near.currentHitPoints;
        Press("Fire1");
        // An aimed shot deals exactly rifle.damage, unlike the scaled hip shot.
        Assert.Equal(hitPoints - rifle.damage, near.currentHitPoints, 3);
        float yaw = player.transform.rotation.eulerAngles.y;
        // Aim mode turns by the same 20 degrees per step for Mouse X at 10. The axis is reset
        // afterwards so later steps don't keep turning.
        CrossPlatformInputManager.SetAxis("Mouse X", 10f);
        Engine.Step();
        CrossPlatformInputManager.SetAxis("Mouse X", 0f);
        Assert.Equal(yaw + 20f, player.transform.rotation.eulerAngles.y, 1);
        Engine.Run(10);
        Press("AimOn");
        Assert.False(player.GetComponent<MyMouseLook>().enabled);
        Assert.True(player.GetComponent<WalkMovementManager>().enabled);
        Assert.True(player.transform.Find("WalkCamera").gameObject.activeSelf);

        Transform crosshair = GameObject.Find("Crosshair").transform;
        Assert.False(crosshair.position == Vector3.zero);
        // With auto aim on, the crosshair sits away from the origin; switching it off moves it to
        // Vector3.zero.
        Press("AutoAimOnOff");
        Assert.True(crosshair.position == Vector3.zero);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NextTarget_skips_the_current_target_and_a_hidden_target_is_dropped_after_3_seconds_and_cycling_goes_on()
    {
        GameObject player = Player(StartCampaign());
        Health a = Soldier(new Vector3(-2f, 0f, -26f)), b = Soldier(new Vector3(2f, 0f, -21f));
        Soldier(new Vector3(0f, 0f, -15f));
        // One step is enough for the nearest soldier, a, to become the target.
        Engine.Step();
        Assert.True(Faces(player, a));
        // NextTarget skips the current target: a goes to b, and b goes back to a.
        Press("NextTarget");
        Assert.True(Faces(player, b));
        Press("NextTarget");
        Assert.True(Faces(player, a));

        // This thin wall stands between the player and a and hides it.
        Level.Make("Wall", null, new Vector3(-1f, 1f, -28f), typeof(BoxCollider)).transform.localScale = new Vector3(0.6f, 3f, 0.2f);
        // 145 steps are 2.9 s, still under the 3 s limit, so a is kept. Ten more steps reach 3.1
        // s, and the aim moves on to b.
        Engine.Run(145);
        Assert.True(Faces(player, a));
        Engine.Run(10);
        Assert.True(Faces(player, b));
        // Pressing NextTarget again must move the aim off b.
        Press("NextTarget");
        Engine.Step();
        Assert.False(Faces(player, b));
        // The current target hidden too, the only visible enemy is the next one.
        Level.Make("Wall", null, new Vector3(0f, 1f, -17f), typeof(BoxCollider)).transform.localScale = new Vector3(0.6f, 3f, 0.2f);
        Engine.Step();
        Press("NextTarget");
        Assert.True(Faces(player, b));
    }

    [Fact]
    public void Shotgun_volley_is_five_pellets_for_one_round_with_damage_scaled_by_range_over_distance()
    {
        GameObject player = Player(StartCampaign());
        Object.Destroy(player.GetComponentInChildren<GunData>().gameObject);
        GunData shotgun = Level.Gun(player.transform, GunData.WeaponTypes.Shotgun, "Shotgun", Engine.GetPrefab("MuzzleFlash"));
        ShootingManager shooting = shotgun.GetComponent<ShootingManager>();
        shooting.bulletsRandomRange = shooting.shotgunBulletsOffset = 0f; // all pellets fly at the target's centre
        Health enemy = Soldier(new Vector3(0f, 0f, -25.5f));
        Engine.Run(60); // pellets aim where Health last sampled the target
        // At 3.016 m the five pellets together must take between 5 × 9.6 × 15 / 3.02 ≈ 238 and 5 ×
        // 14.4 × 15 / 3.01 ≈ 359 points.
        Press("Fire1");
        // One trigger pull makes five AudioSources, one per pellet, but spends a single round, 8
        // to 7.
        Assert.Equal(5, shotgun.GetComponents<AudioSource>().Length);
        Assert.Equal(7, shotgun.ammoInMagazine);
        // damage 12, fireRange 30: a pellet does 9.6..14.4 × 30 / distance × 0.5; the enemy's front is 3.016 m away, then 18.503 m
        Assert.InRange(1000f - enemy.currentHitPoints, 5 * 9.6f * 15f / 3.02f, 5 * 14.4f * 15f / 3.01f);

        float hitPoints = enemy.currentHitPoints;
        // At z = -10 the distance grows to about 18.5 m, so the same volley does about a sixth as
        // much, roughly 39 to 58 points.
        enemy.transform.position = new Vector3(0f, 0f, -10f);
        Engine.Run(20);
        Press("Fire1");
        Assert.InRange(hitPoints - enemy.currentHitPoints, 5 * 9.6f * 15f / 18.51f, 5 * 14.4f * 15f / 18.49f);
    }

    [Fact]
    public void Empty_magazine_reloads_from_a_spare_or_stays_empty_and_Reload_only_refills_a_partial_one()
    {
        GameObject player = Player(StartCampaign());
        GunData rifle = player.GetComponentInChildren<GunData>();
        rifle.amountOfMags = 2;
        // The magazine starts full, so Reload does nothing and both spares stay.
        Press("Reload");
        Assert.Equal(2, rifle.amountOfMags);

        // With one round left, a shot empties the magazine and it refills from a spare at once.
        // The result is 8 rounds, one spare and one AudioSource for the shot.
        rifle.ammoInMagazine = 1;
        Press("Fire1");
        Assert.Single(rifle.GetComponents<AudioSource>());
        Assert.Equal(8, rifle.ammoInMagazine);
        Assert.Equal(1, rifle.amountOfMags);

        // Frames pass here so the earlier shot's AudioSource is gone before the next count.
        Engine.Run(100);
        // Firing with an empty magazine makes no sound and loads the last spare.
        rifle.ammoInMagazine = 0;
        Press("Fire1");
        Assert.Empty(rifle.GetComponents<AudioSource>());
        Assert.Equal(8, rifle.ammoInMagazine);
        Assert.Equal(0, rifle.amountOfMags);

        Engine.Run(100);
        rifle.ammoInMagazine = 0;
        // With no spares left, holding fire for 20 frames and then pressing Reload leaves the
        // magazine empty and silent.
        Press("Fire1", 20);
        Press("Reload");
        Assert.Empty(rifle.GetComponents<AudioSource>());
        Assert.Equal(0, rifle.ammoInMagazine);

        // Reload on a partial magazine fills it to 8 and uses up a whole spare: 5 rounds and 1
        // spare become 8 and 0.
        rifle.ammoInMagazine = 5;
        rifle.amountOfMags = 1;
        Press("Reload");
        Assert.Equal(8, rifle.ammoInMagazine);
        Assert.Equal(0, rifle.amountOfMags);
    }

    [Fact]
    public void Damage_drains_shield_rage_blocks_it_enemy_deaths_pay_out_and_player_death_ends_the_game()
    {
        GameObject scripts = StartCampaign();
        Health player = Player(scripts).GetComponent<Health>();
        DropManager drops = scripts.GetComponent<DropManager>();
        drops.dropFreq = 1; // every humanoid and beast death drops a box
        foreach (string box in new[] { "HPBox50", "ShieldBox", "HPBox25", "AmmoRifle" })
            Engine.AddPrefab(new GameObject(box)).tag = "Box";
        // The beast and turret are built from bare parts with their scripts off, so only Health's
        // death handling runs for them.
        Health beast = Foe(Health.EnemyTypes.Beast, 2, typeof(CapsuleCollider), typeof(NavMeshAgent), typeof(Animator),
            typeof(BeastMovementManager), typeof(BeastAttackManager), typeof(SelfDestruct));
        Health turret = Foe(Health.EnemyTypes.Mechanic, 3, typeof(TurretShooting));
        // DamagedPS starts inactive under the turret, and the turret's death must switch it on.
        GameObject damaged = Level.Make("DamagedPS", turret.transform, Vector3.zero);
        damaged.SetActive(false);
        Health[] enemies = { Soldier(new Vector3(0f, 0f, -20f)), beast, turret };
        Engine.Step();

        player.currentShieldPoints = 50f;
        // The shield absorbs all 20 points: 50 becomes 30 and hit points stay at 100.
        Damage(player, 20f);
        Assert.Equal(30f, player.currentShieldPoints);
        Assert.Equal(100f, player.currentHitPoints);
        // Rage mode blocks even 500 damage, leaving the shield at 30.
        player.inRageMode = true;
        Damage(player, 500f);
        Assert.Equal(30f, player.currentShieldPoints);

        foreach (Health enemy in enemies)
            Damage(enemy, 2000f);
        Assert.All(enemies, enemy => Assert.Equal("DiedEnemy", enemy.tag));
        Assert.Equal(3, scripts.GetComponent<StatManager>().fragsCountInt);
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerEnergy"));
        // Two boxes drop: one each from the soldier and the beast, and none from the mechanic
        // turret.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Box").Length);
        Assert.True(damaged.activeSelf);

        player.inRageMode = false;
        // Without rage, 500 damage kills the player. A step later the game over screen shows and
        // time is stopped.
        Damage(player, 500f);
        Engine.Step();
        Assert.True(scripts.GetComponent<GameOverMenuManager>().gameOverScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Damage_beyond_the_shield_comes_off_hit_points_and_a_player_dies_at_half_a_point()
    {
        GameObject scripts = StartCampaign();
        Health player = Player(scripts).GetComponent<Health>();
        GameOverMenuManager gameOver = scripts.GetComponent<GameOverMenuManager>();
        player.currentShieldPoints = 10f;
        // 25 damage takes the 10 shield points, and the remaining 15 come off hit points: 100
        // becomes 85.
        Damage(player, 25f);
        Assert.Equal(0f, player.currentShieldPoints);
        Assert.Equal(85f, player.currentHitPoints);

        player.currentHitPoints = 0.6f;
        // A zero-damage hit reruns the death check: 0.6 survives, while exactly 0.5 counts as
        // dead.
        Damage(player, 0f);
        Assert.False(gameOver.playerIsDead);
        player.currentHitPoints = 0.5f;
        Damage(player, 0f);
        Assert.True(gameOver.playerIsDead);
    }

    [Fact]
    public void PauseFunc_false_stops_time_and_true_resumes_it()
    {
        PauseManager pause = new GameObject("PauseButton").AddComponent<PauseManager>();
        // False pauses the game, so a step leaves Time.time at 0. True resumes it, and the next
        // step adds 0.02 s.
        pause.PauseFunc(false);
        Engine.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Time.time);
        pause.PauseFunc(true);
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.time, 4);
    }

    [Fact]
    public void Hud_counts_play_time_while_hidden_and_shows_frags_room_and_connection_state()
    {
        Text connection = Level.Label("Connection");
        connection.gameObject.AddComponent<ConnectionInfo>();
        Engine.Step();
        // Before any campaign starts, the connection label stays empty.
        Assert.Equal("", connection.text);
        GameObject scripts = StartCampaign();
        StatManager stats = scripts.GetComponent<StatManager>();
        Text frags = Level.Label("Frags"), room = Level.Label("Room");
        // The HUD labels are wired to StatManager and SurvivalGameInfo by hand.
        frags.gameObject.AddComponent<FragsCountUpdate>().st = stats;
        room.gameObject.AddComponent<RoomNumUpdate>().sgi = scripts.GetComponent<SurvivalGameInfo>();
        scripts.GetComponent<SurvivalGameInfo>().currentRoomNum = 4;
        stats.fragsCountInt = 3;
        // The timer runs while the stats are hidden. 2.04 s is 102 steps of 0.02 s, so it includes
        // the steps taken before this run, and its text stays empty.
        Engine.Run(100);
        Assert.Equal(2.04f, stats.playTimerFloat, 3);
        Assert.Equal("", stats.playTimer.text);

        // Showing the frags counter brings the HUD text up. After 30 more steps, about 2.64 s, the
        // timer shows whole seconds, 2.
        stats.fragsCount.gameObject.SetActive(true);
        Engine.Run(30);
        Assert.Equal("2", stats.playTimer.text);
        Assert.Equal("3", stats.fragsCount.text);
        Assert.Equal("3", frags.text);
        Assert.Equal("4", room.text);
        Assert.Equal("", connection.text);
        // The label shows a state only once the client is disconnected.
        PhotonNetwork.Disconnect();
        Engine.Step();
        Assert.Equal("Disconnected", connection.text);
    }

    [Fact]
    public void Cameras_follow_at_their_offset_and_pull_in_when_a_wall_hides_the_player()
    {
        GameObject player = Level.Make("Player", null, Vector3.zero);
        CameraFollow follow = Level.Make("TopCamera", null, Vector3.zero, typeof(CameraFollow)).GetComponent<CameraFollow>();
        follow.target = player.transform;
        follow.smoothing = 50f; // smoothing × deltaTime = 1: one step goes the whole way
        GameObject view = Level.Make("ViewCamera", player.transform, Vector3.zero, typeof(Camera), typeof(CameraCollision));
        view.tag = "MainCamera";
        // From the view's local offset (0, 5, -5), this direction points at (0, 1.2, 0).
        view.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -3.8f, 5f)); // at the player's head
        view.GetComponent<CameraCollision>().collisionLayer = ~0;
        Engine.Step();
        player.transform.position = new Vector3(4f, 0f, 6f);
        Engine.Step();
        // Expected positions: the follow camera sits at the player (4, 0, 6) plus (-7, 10, 0), and
        // the child view camera at the player plus (0, 5, -5).
        Assert.True(Vector3.Distance(follow.transform.position, new Vector3(-3f, 10f, 6f)) < 0.01f);
        Assert.True(view.transform.position == new Vector3(4f, 5f, 1f));

        // The wall crosses the line from the head (4, 1.2, 6) to the view (4, 5, 1), which is
        // about 6.28 m long, so the view is pulled in to 2.77 m.
        Level.Make("Wall", null, new Vector3(4f, 3f, 3.5f), typeof(BoxCollider)).transform.localScale = new Vector3(4f, 0.5f, 0.5f);
        Engine.Step();
        // Pulled in to where the nearest near-plane corner's ray from the head meets the wall.
        Assert.Equal(2.77f, Vector3.Distance(view.transform.position, new Vector3(4f, 1.2f, 6f)), 2);

        // A block beside the view, clear of the near plane's corners, moves nothing.
        Object.Destroy(GameObject.Find("Wall"));
        // The block spans x from 4.6 to 5.4, beside the view's line at x = 4.
        Level.Make("Block", null, new Vector3(5f, 4.5f, 2f), typeof(BoxCollider)).transform.localScale = new Vector3(0.8f, 3f, 3f);
        Engine.Run(2);
        Assert.True(view.transform.position == new Vector3(4f, 5f, 1f));
    }
}

using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using S = HumanoidMovementManager.AIStates;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// The local player is read from NetworkManager.myPlayerGO on the scripts object that
    /// StartCampaign returns.
    /// </summary>
    static GameObject Me(GameObject scripts) => scripts.GetComponent<NetworkManager>().myPlayerGO;

    static GameObject Spawn(string prefab, Vector3 at) => PhotonNetwork.Instantiate(prefab, at, Quaternion.identity, 0);

    /// <summary>
    /// Damage goes out as a TakeDamage RPC to all targets, the same route networked hits take. The
    /// default of 1000 is meant to exceed any enemy's hit points.
    /// </summary>
    static void Kill(GameObject enemy, float damage = 1000f) => enemy.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, damage);

    /// <summary>
    /// Every point sits on the ground plane, so V(10, -30) is (10, 0, -30).
    /// </summary>
    static Vector3 V(float x, float z) => new Vector3(x, 0f, z);

    /// <summary>
    /// The wall is a root object, because its parent is null. Its BoxCollider is resized, so the
    /// default wall at x = 5 is one unit thick and spans z from -40 to -20.
    /// </summary>
    static GameObject Wall(Vector3 at, Vector3 size)
    {
        GameObject wall = Level.Make("Wall", null, at, typeof(BoxCollider));
        wall.GetComponent<BoxCollider>().size = size;
        return wall;
    }

    // Hides x = 10 from the player's spawn (0,0,-30).
    static GameObject Wall() => Wall(new Vector3(5f, 1f, -30f), new Vector3(1f, 4f, 20f));

    [Fact]
    public void Soldier_patrols_pauses_chases_shoots_after_reaction_time_and_forgets_a_hidden_player()
    {
        Health player = Me(StartCampaign()).GetComponent<Health>();
        GameObject wall = Wall();
        // The soldier spawns 10 units to the side of the player, behind the default wall. Its
        // waypoints 1 and 2 are then placed 2 units either side of it along z.
        GameObject soldier = Spawn("Soldier", V(10f, -30f));
        HumanoidMovementManager ai = soldier.GetComponent<HumanoidMovementManager>();
        NavMeshAgent nav = soldier.GetComponent<NavMeshAgent>();
        ai.waypoints[1] = V(10f, -28f);
        ai.waypoints[2] = V(10f, -32f);
        Engine.Step();
        // After a single frame, the agent is already heading for waypoint 1.
        Assert.Equal(ai.waypoints[1], nav.destination);
        Assert.True(Engine.RunUntil(() => ai.currentState == S.Stop, 500));
        Vector3 stop = soldier.transform.position;
        // The soldier keeps its position for 50 frames after entering Stop, which is the pause
        // named in the test title.
        Engine.Run(50);
        Assert.Equal(stop, soldier.transform.position);
        Assert.True(Engine.RunUntil(() => nav.destination == ai.waypoints[2], 1500));

        // Removing the wall exposes the player, and the soldier must switch to Attack within 3
        // frames.
        Object.Destroy(wall);
        Assert.True(Engine.RunUntil(() => ai.currentState == S.Attack, 3));
        // No hit lands in the next 70 frames but one does within 10 more, which bounds the
        // reaction time between 70 and 80 frames after the attack starts.
        Engine.Run(70);
        Assert.Equal(100f, player.currentHitPoints);
        Assert.True(Engine.RunUntil(() => player.currentHitPoints < 100f, 10));

        // Short memory: the agent walks through walls and would see the player again.
        ai.coverForgetTimer = 0.5f;
        // A new wall hides the player again. The soldier must still be chasing 50 frames later and
        // back on patrol within 30 more.
        ai.forgetTimer = 1f;
        Wall();
        Engine.Run(50);
        Assert.Equal(S.Chase, ai.currentState);
        Assert.True(Engine.RunUntil(() => ai.currentState == S.Patrol, 30));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Beast_patrols_chases_the_seen_player_bites_once_and_blows_itself_up()
    {
        Health player = Me(StartCampaign()).GetComponent<Health>();
        GameObject wall = Wall();
        GameObject beast = Beast(V(10f, -30f));
        BeastMovementManager move = beast.GetComponent<BeastMovementManager>();
        // Waypoint 1 is 4 units from the spawn, and the agent must target it after the first
        // frame.
        move.waypoints[1] = V(10f, -26f);
        Engine.Step();
        Assert.Equal(move.waypoints[1], beast.GetComponent<NavMeshAgent>().destination);
        // The indicator is green while the wall hides the player, and it turns red within 3 frames
        // of the wall going away.
        Assert.Equal(Color.green, move.targetIndicator.color);
        Object.Destroy(wall);
        Engine.Run(3);
        Assert.Equal(Color.red, move.targetIndicator.color);
        // The test waits until the beast has retagged itself as a dead enemy.
        Assert.True(Engine.RunUntil(() => beast.tag == "DiedEnemy", 400));
        // The range is one bite around the campaign melee damage of 25: 100 - 25 = 75, plus or
        // minus 7.5.
        Assert.InRange(player.currentHitPoints, 67.5f, 82.5f);
        Assert.True(beast.GetComponent<BeastAttackManager>().explosionPS.activeSelf);
        Assert.False(beast.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
        Engine.Run(110);
        // The destroyed beast compares equal to null through the engine's overloaded equality, not
        // because the reference was cleared.
        Assert.True(beast == null);

        // A beast whose quarry leaves the room goes back to its patrol.
        beast = Beast(V(10f, -30f));
        Engine.Run(30);
        Object.Destroy(player.gameObject);
        Engine.Run(2);
        // With the player destroyed, the beast's destination returns to its spawn point within 2
        // frames. The wall from the first half is already gone, so this beast had seen the player.
        Assert.Equal(V(10f, -30f), beast.GetComponent<NavMeshAgent>().destination);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Boss_turns_to_the_player_fires_guns_and_cannon_on_their_cooldowns_and_forgets_a_hidden_target()
    {
        GameObject player = Me(StartCampaign());
        Health health = player.GetComponent<Health>();
        // The default of 100 could run out during 90 frames of fire.
        health.currentHitPoints = 1000f; // survives the volleys being counted
        // The boss stands 10 units beyond the player's spawn at z = -30 and 0.3 units to the +x
        // side.
        Boss1Shooting boss = Boss(V(0.3f, -40f));
        int volleys = 0, cannon = 0;
        for (int i = 0; i < 90; i++)
        {
            float before = health.currentHitPoints;
            Engine.Step();
            // Two gun hits take 8-12, with the cannon 24-36.
            volleys += before > health.currentHitPoints ? 1 : 0;
            // A drop above 14 lies between the gun pair's maximum of 12 and the cannon's minimum
            // of 24, so it counts a cannon frame.
            cannon += before - health.currentHitPoints > 14f ? 1 : 0;
        }
        // Over 90 frames there must be 15 to 18 damaging frames, and exactly one of them may carry
        // the cannon.
        Assert.InRange(volleys, 15, 18);
        Assert.Equal(1, cannon);
        // The player is at x = 0 and the boss at x = 0.3, so a turret turned toward the player
        // faces -x.
        Assert.True(boss.turretHead.forward.x < 0f);

        // A 4-unit-wide wall at z = -35 stands between the boss at z = -40 and the player at z =
        // -30.
        Wall(new Vector3(0f, 1f, -35f), new Vector3(4f, 4f, 1f));
        Engine.Run(140);
        // The target is still held after 140 hidden frames and must be dropped within the next 15.
        Assert.Same(player, boss.activeTarget);
        Engine.Run(15);
        Assert.Null(boss.activeTarget);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Checkpoint_arms_spawner_unlocks_door_and_moves_the_objective_the_arrow_points_at()
    {
        GameObject scripts = StartCampaign();
        GameObject player = Me(scripts);
        CurrentTargetManager objective = scripts.GetComponent<CurrentTargetManager>();
        // The scene's first checkpoint is made the current objective by hand.
        EventsAfterTriggerEnter checkpoint = Object.FindObjectsOfType<EventsAfterTriggerEnter>()[0];
        objective.currentTarget = checkpoint.gameObject;
        // An arrow at (10, 0, -24) is given the player's WalkCamera child.
        Transform arrow = Level.Make("TargetArrow", null, V(10f, -24f), typeof(TargetArrow)).transform;
        arrow.GetComponent<TargetArrow>().walkCamera = player.transform.Find("WalkCamera");
        Engine.Step();
        // A yaw of 270 degrees turns forward (0, 0, 1) into (-1, 0, 0).
        Assert.Equal(270f, arrow.rotation.eulerAngles.y, 1); // at the checkpoint from the first frame
        // No enemy exists before the checkpoint is reached.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));

        // Moving the player into the checkpoint and running 5 frames must do four things: move the
        // objective to the level exit, unlock the first door, destroy the checkpoint and spawn one
        // soldier.
        player.transform.position = V(0f, -24f);
        Engine.Run(5);
        GameObject exit = Object.FindObjectsOfType<LevelExit>()[0].gameObject;
        Assert.Same(exit, objective.currentTarget);
        Assert.True(Object.FindObjectsOfType<DoorManager>()[0].canOpen);
        Assert.True(checkpoint == null);
        Vector3 toExit = exit.transform.position - arrow.position;
        // Only the heading is compared. A dot product above 0.99 keeps the arrow within about 8
        // degrees of the exit direction.
        toExit.y = 0f;
        Assert.True(Vector3.Dot(arrow.forward.normalized, toExit.normalized) > 0.99f);
        GameObject soldier = GameObject.FindGameObjectsWithTag("Enemy").Single();
        Assert.Equal(Vector3.zero, soldier.transform.position);
        // The spawned soldier stands at the origin, and its waypoints are the spawn point and 4
        // units either side in x.
        Assert.Equal(new[] { V(0f, 0f), V(4f, 0f), V(-4f, 0f) }, soldier.GetComponent<HumanoidMovementManager>().waypoints);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Killed_enemy_spawns_the_next_wave_and_fires_its_kill_events()
    {
        GameObject scripts = StartCampaign();
        NetworkManager network = scripts.GetComponent<NetworkManager>();
        GameObject prefab = Engine.GetPrefab("Soldier");
        EnemySpawnManager spawner = Object.FindObjectsOfType<EnemySpawnManager>()[0];
        // A second spawner is built at (60, 0, 60) as the next wave.
        EnemySpawnManager next = Level.Spawner(network, prefab, V(60f, 60f));
        DoorManager door = Object.FindObjectsOfType<DoorManager>()[0];
        GameObject exit = Object.FindObjectsOfType<LevelExit>()[0].gameObject;
        // The component is added to the prefab, so every soldier spawned from it carries these
        // kill events.
        EventsAfterKill events = prefab.AddComponent<EventsAfterKill>();
        events.spawnPointsToSpawn = new[] { next.gameObject };
        events.doorsToOpen = new[] { door.gameObject };
        events.nextTarget = exit;
        EnemySpawnPoint wave = next.GetComponentInChildren<EnemySpawnPoint>();
        // The first spawner's point is told to activate the second wave's point when its enemy
        // dies.
        spawner.GetComponentInChildren<EnemySpawnPoint>().gameObject.AddComponent<SpawnNewEnemiesWhenDead>().newEnemySpawnPoints = new[] { wave };
        spawner.canSpawn = true;
        Engine.Run(3);
        GameObject first = GameObject.FindGameObjectsWithTag("Enemy").Single();
        // Neither the door nor the next spawner may be active before the kill.
        Assert.False(door.canOpen || next.canSpawn);
        Kill(first, 29.6f); // leaves 0.4 of 30 HP: dead
        Engine.Step();
        // All kill events must take effect in the one frame after the kill.
        Assert.True(door.canOpen && next.canSpawn);
        Assert.Same(exit, scripts.GetComponent<CurrentTargetManager>().currentTarget);
        GameObject second = GameObject.FindGameObjectsWithTag("Enemy").Single();
        Assert.Equal(V(60f, 60f), second.transform.position);
        // Skip(1) drops the first waypoint. The rest lie 4 units either side of the new spawn at x
        // = 60.
        Assert.Equal(new[] { V(64f, 60f), V(56f, 60f) }, second.GetComponent<HumanoidMovementManager>().waypoints.Skip(1));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Coop_spawner_needs_two_players_and_a_cooperative_point()
    {
        Level.Campaign("coop");
        // The two frames give the scene time to start before the spawner is found.
        Engine.Run(2);
        EnemySpawnManager spawner = Object.FindObjectsOfType<EnemySpawnManager>()[0];
        spawner.canSpawn = true;
        spawner.SpawnPointType = EnemySpawnManager.SpawnPointTypes.Cooperative;
        // A cooperative point stays empty with one player.
        Engine.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Spawn("Player", V(2f, -30f));
        // With a second player but a singleplayer point, nothing spawns either.
        spawner.SpawnPointType = EnemySpawnManager.SpawnPointTypes.Singleplayer;
        Engine.Run(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        spawner.SpawnPointType = EnemySpawnManager.SpawnPointTypes.Cooperative;
        Engine.Run(2);
        // Two players and a cooperative point give exactly one enemy.
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Locked_door_sounds_and_lights_its_lamp_unlocked_slides_open_while_the_player_stands_in_it()
    {
        GameObject player = Me(StartCampaign());
        DoorManager door = Object.FindObjectsOfType<DoorManager>()[0];
        // The locked-door lamp starts lit.
        Assert.True(door.doorLockedLights[0].activeSelf);
        // The point (0, 10) is inside the doorway, and (0, 0) is outside it.
        player.transform.position = V(0f, 10f);
        Engine.Step();
        // A locked door plays Level.Shot exactly once and stays put.
        Assert.Equal(new[] { Level.Shot }, door.GetComponent<AudioSource>().played);
        Assert.Equal(0f, door.transform.position.x);

        player.transform.position = V(0f, 0f);
        door.canOpen = true;
        Engine.Step();
        // Unlocking turns the lamp off on the next frame.
        Assert.False(door.doorLockedLights[0].activeSelf);
        player.transform.position = V(0f, 10f);
        Engine.Run(2);
        // After 2 frames with the player in the doorway, the door has slid 1.3 units toward -x.
        Assert.Equal(-1.3f, door.transform.position.x, 4);
        player.transform.position = V(0f, 0f);
        Engine.Step();
        // The door is back at x = 0 one frame after the player leaves.
        Assert.Equal(0f, door.transform.position.x, 4);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Door_drops_a_corpse_from_its_doorway_and_ignores_entries_and_exits_while_locked()
    {
        GameObject player = Me(StartCampaign());
        // A separate door is built at (40, 1, 40) so the scene's own doors are not involved.
        DoorManager door = Level.Door(new Vector3(40f, 1f, 40f));
        GameObject soldier = Spawn("Soldier", V(40f, 40f));
        Engine.Run(2);
        // A soldier standing in the doorway opens the door.
        Assert.True(door.openNow);
        Kill(soldier);
        Engine.Step();
        // A dead soldier must stop holding the door open within one frame.
        Assert.False(door.openNow);
        soldier = Spawn("Soldier", V(40f, 40f));
        Engine.Run(2);
        Object.Destroy(soldier); // sends no trigger exit
        Engine.Run(2);
        Assert.False(door.openNow);

        // The player enters while the door is unlocked, and then the door is locked.
        player.transform.position = V(40f, 40f);
        Engine.Step();
        door.canOpen = false;
        player.transform.position = V(40f, 30f);
        Engine.Step();
        // Leaving while locked is ignored, so the door stays open.
        Assert.True(door.openNow);
        player.transform.position = V(40f, 40f);
        Engine.Step();
        // Re-entering while locked is also ignored, so the player is listed only once.
        Assert.Single(door.inDoorObjectsList);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Box places a one-unit trigger carrying T and adds a SelfDestruct that is left disabled.
    /// </summary>
    static GameObject Box<T>(string name, Vector3 at) where T : Component
    {
        T pickup = Level.Trigger<T>(name, at, Vector3.one);
        pickup.gameObject.AddComponent<SelfDestruct>().enabled = false;
        return pickup.gameObject;
    }

    [Fact]
    public void Kill_drops_a_box_and_ammo_and_shield_boxes_refill_up_to_their_caps_then_remove_themselves()
    {
        GameObject scripts = StartCampaign();
        GameObject player = Me(scripts);
        GunData rifle = player.GetComponentInChildren<GunData>();
        Health health = player.GetComponent<Health>();
        DropManager drops = scripts.GetComponent<DropManager>();
        drops.dropFreq = 1; // every kill drops; the kind is left to chance
        string[] boxes = { "AmmoRifle", "ShieldBox", "HPBox25", "HPBox50" };
        // The four drop kinds are registered as empty prefabs so any of them can be instantiated.
        foreach (string name in boxes)
            Engine.AddPrefab(new GameObject(name));
        GameObject soldier = Spawn("Soldier", V(20f, 20f));
        Engine.Step();
        Kill(soldier);
        // Exactly one of the four kinds must appear as a clone after the kill.
        Assert.Single(boxes, name => GameObject.Find(name + "(Clone)") != null);

        // Both boxes sit on the player and must raise the rifle from 9 to 10 magazines and the
        // shield from 90 to 100. Both must then remove themselves within 3 frames.
        rifle.amountOfMags = 9;
        health.currentShieldPoints = 90f;
        GameObject ammo = Box<AmmoBoxPickup>("Ammo", player.transform.position);
        ammo.GetComponent<AmmoBoxPickup>().weaponName = "Rifle";
        GameObject shield = Box<ShieldBoxPickup>("Shield", player.transform.position);
        Engine.Run(3);
        Assert.Equal(10, rifle.amountOfMags);
        Assert.Equal(100f, health.currentShieldPoints);
        Assert.True(ammo == null && shield == null);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// One soldier, beast and boss are spawned far apart. Beast and boss kill prices are set by
    /// hand to 5 and 10. The returned closure reads the current values each call, so difficulty
    /// changes on the same objects are seen. The order is: soldier gun damage, soldier price, beast
    /// melee damage, beast price, boss machine-gun damage, boss cannon damage and boss price.
    /// </summary>
    static Func<float[]> Enemies()
    {
        GameObject soldier = Spawn("Soldier", V(100f, -150f));
        BeastAttackManager beast = Beast(V(-100f, 100f)).GetComponent<BeastAttackManager>();
        Boss1Shooting boss = Boss(V(100f, 100f));
        beast.GetComponent<Health>().killPrice = 5;
        boss.GetComponent<Health>().killPrice = 10;
        Engine.Step();
        return () => new[] { soldier.GetComponentInChildren<GunData>().damage, soldier.GetComponent<Health>().killPrice, beast.meleeDamage,
            beast.GetComponent<Health>().killPrice, boss.machineGunDamage, boss.cannonDamage, boss.GetComponent<Health>().killPrice };
    }

    static void Near(float[] expected, float[] actual)
    {
        // The loop runs over the expected array's length and checks each value to 3 decimal
        // places.
        for (int i = 0; i < expected.Length; i++)
            Assert.Equal(expected[i], actual[i], 3);
    }

    [Fact]
    public void Difficulty_rescales_enemies_to_easy_and_back_except_in_survival()
    {
        GameObject scripts = StartCampaign();
        SettingsManager settings = scripts.GetComponent<SettingsManager>();
        Func<float[]> campaign = Enemies();
        Near(new[] { 4f, 5, 25, 5, 5, 20, 10 }, campaign());
        settings.SetDifficultyLevel("easy");
        Engine.Step();
        // Easy scales the soldier gun and the beast bite by 0.3 (4 to 1.2, 25 to 7.5) and the boss
        // weapons by 0.2 (5 to 1, 20 to 4). Prices become 2, 2 and 3.
        Near(new[] { 1.2f, 2, 7.5f, 2, 1, 4, 3 }, campaign());
        settings.SetDifficultyLevel("hardcore");
        Engine.Step();
        // Hardcore restores every damage value exactly, but the kill prices come back one lower: 5
        // becomes 4, and 10 becomes 9.
        Near(new[] { 4f, 4, 25, 4, 5, 20, 9 }, campaign());

        // Enemies spawned after the switch to Survival keep their campaign values under easy.
        scripts.GetComponent<NetworkManager>().gameMode = NetworkManager.GameModes.Survival;
        Func<float[]> survival = Enemies();
        settings.SetDifficultyLevel("easy");
        Engine.Step();
        Near(new[] { 4f, 5, 25, 5, 5, 20, 10 }, survival());
        Assert.Empty(Engine.Exceptions);
    }

    static GameObject Beast(Vector3 at)
    {
        // The beast is tagged Enemy, and its capsule collider is centred one unit up. Its
        // SelfDestruct is disabled.
        GameObject b = Level.Make("Beast", null, at, typeof(CapsuleCollider), typeof(NavMeshAgent), typeof(Animator), typeof(Health), typeof(PhotonView), typeof(SelfDestruct));
        b.tag = "Enemy";
        b.GetComponent<CapsuleCollider>().center = Vector3.up;
        b.GetComponent<Health>().typeOfEnemy = Health.EnemyTypes.Beast;
        b.GetComponent<SelfDestruct>().enabled = false;
        // The reach trigger is a 2-unit cube centred one unit up.
        BoxCollider reach = b.AddComponent<BoxCollider>();
        reach.isTrigger = true;
        reach.center = Vector3.up;
        reach.size = new Vector3(2f, 2f, 2f);
        Level.Make("Body", b.transform, Vector3.up, typeof(SkinnedMeshRenderer), typeof(BoxCollider));
        // The Explosion child starts inactive. The beast test checks that it becomes active on
        // death.
        GameObject boom = Level.Make("Explosion", b.transform, Vector3.zero);
        boom.SetActive(false);
        BeastMovementManager move = b.AddComponent<BeastMovementManager>();
        // All three waypoints start at zero. The tests overwrite only the ones they need.
        move.waypoints = new Vector3[3];
        move.targetIndicator = Level.Make("TargetIndicator", b.transform, Vector3.up, typeof(Light)).GetComponent<Light>();
        b.AddComponent<BeastAttackManager>().explosionPS = boom;
        return b;
    }

    static Boss1Shooting Boss(Vector3 at)
    {
        GameObject b = Level.Make("Boss", null, at, typeof(Health), typeof(PhotonView), typeof(BoxCollider));
        b.tag = "Enemy";
        b.GetComponent<Health>().typeOfEnemy = Health.EnemyTypes.Mechanic;
        b.GetComponent<BoxCollider>().center = Vector3.up;
        b.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        // The DamagedPS child starts inactive.
        Level.Make("DamagedPS", b.transform, Vector3.zero).SetActive(false);
        Level.Make("TargetIndicator", b.transform, new Vector3(0f, 3f, 0f), typeof(MeshRenderer));
        Transform head = Level.Make("TurretHead", b.transform, new Vector3(0f, 1.5f, 0f)).transform;
        Boss1Shooting s = b.AddComponent<Boss1Shooting>();
        s.turretHead = head;
        // Each machine-gun point sits inside its own MG object, 0.15 units to either side and 1.5
        // units ahead of the turret head. The cannon point is centred at the same depth.
        s.machineGunFirePoints = new[] { -0.15f, 0.15f }.Select(x => Level.Make("MGPoint", Level.Make("MG", head, new Vector3(x, 0f, 1.5f)).transform, Vector3.zero).transform).ToArray();
        s.cannonFirePoint = Level.Make("CannonPoint", head, new Vector3(0f, 0f, 1.5f)).transform;
        // The turret head is also used as the aim sensor.
        s.aimSensor = head;
        s.muzzleFlashObject = Level.MuzzleFlashPrefab();
        s.bulletShot = Level.Shot;
        return s;
    }
}

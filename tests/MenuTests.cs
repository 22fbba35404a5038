/*
 * Tests the menu and profile side of the game: first-run setup, campaign and level selection,
 * settings, restoring points paid with energy, profile labels, an ad's in-app purchase path, and
 * two Photon demo scenes driven by simulated mouse clicks. Menu builds a FirstRunManager over
 * fresh objects, Add makes a named object carrying a component plus extras, and Points seeds saved
 * HP, SP and energy before creating RestorePoints beside IAPBilling. Press aims the mouse at a
 * world point through the main camera. Each test seeds PlayerPrefs, steps the engine, and checks
 * text, colours, loaded scene names or object state.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The orange-red that settings use to mark the chosen entry; the others stay white.
    /// </summary>
    static readonly Color Chosen = new Color(1f, 0.2f, 0f);

    static FirstRunManager Menu(params GameObject[] campainButtons)
    {
        FirstRunManager menu = Add<FirstRunManager>("MenuManager");
        menu.mainMenu = new GameObject("MainMenu");
        menu.loginMenu = new GameObject("LoginMenu");
        menu.playerNameText = Level.Label("NameInput");
        menu.profileNameGO = Level.Label("ProfileName").gameObject;
        menu.energyCount = Level.Label("EnergyCount").gameObject;
        menu.campainsButtons = campainButtons;
        return menu;
    }

    static string Text(GameObject go) => go.GetComponent<Text>().text;

    /// <summary>
    /// The requested component goes last in the type list handed to Level.Make, after any extra
    /// types.
    /// </summary>
    static T Add<T>(string name, params Type[] more) where T : Component =>
        Level.Make(name, null, Vector3.zero, more.Append(typeof(T)).ToArray()).GetComponent<T>();

    [Fact]
    public void First_start_writes_defaults_and_saved_name_opens_main_menu_next_start()
    {
        FirstRunManager menu = Menu();
        // With no saved name the first step opens the login menu and writes the default stats.
        Engine.Step();
        Assert.True(menu.loginMenu.activeSelf);
        Assert.False(menu.mainMenu.activeSelf);
        Assert.Equal("100", Text(menu.energyCount));
        // A default of -1 makes any key left unwritten fail the comparison.
        Assert.Equal(new[] { 100, 100, 0, 1, 10, 8, 1, 1 }, new[] { "PlayerEnergy", "PlayerHP", "PlayerSP", "canUseWeapon1", "magCountWeapon1",
            "ammoInMagWeapon1", "LastCampainNumber", "LastLevelNumber" }.Select(k => PlayerPrefs.GetInt(k, -1)));
        // With the name field untouched the saved name becomes "Player"; after typing, the profile
        // label shows the new name.
        menu.ChangeName();
        Assert.Equal("Player", PlayerPrefs.GetString("PlayerName"));
        menu.playerNameText.text = "Ann";
        menu.ChangeName();
        Assert.Equal("Ann", Text(menu.profileNameGO));

        PlayerPrefs.SetInt("PlayerEnergy", 70);
        // Clear rebuilds the scene while PlayerPrefs persist, so the second start reads the saved
        // name and the energy of 70.
        Engine.Clear();
        menu = Menu();
        Engine.Step();
        Assert.True(menu.mainMenu.activeSelf);
        Assert.False(menu.loginMenu.activeSelf);
        Assert.Equal("Ann", Text(menu.profileNameGO));
        Assert.Equal("70", Text(menu.energyCount));
        Assert.Empty(Engine.Exceptions);
    }

    // Button interactable 4, open image 2, closed image 1.
    static int State(LevelInfo l) => (l.GetComponent<Button>().interactable ? 4 : 0) + (l.levelOpen.enabled ? 2 : 0) + (l.levelClose.enabled ? 1 : 0);

    [Fact]
    public void Campaign_click_unlocks_levels_by_progress_and_buttons_load_campaign_level()
    {
        PlayerPrefs.SetString("PlayerName", "Ann");
        PlayerPrefs.SetInt("LastCampainNumber", 2);
        // Saved progress is campaign 2, level 3.
        PlayerPrefs.SetInt("LastLevelNumber", 3);
        LoadLevel play = Add<LoadLevel>("Play");
        LevelInfo[] levels = Enumerable.Range(1, 5).Select(n =>
        {
            LevelInfo level = Add<LevelInfo>("Level" + n, typeof(Button));
            level.levelNum = n;
            level.levelOpen = Add<Image>("Open");
            level.levelClose = Add<Image>("Close");
            return level;
        }).ToArray();
        CampainInfo[] campains = Enumerable.Range(1, 3).Select(n =>
        {
            CampainInfo campain = Add<CampainInfo>("Campain" + n, typeof(Button));
            campain.campainNum = n;
            campain.levelButtons = levels.Select(l => l.gameObject).ToArray();
            campain.playButton = play.gameObject;
            return campain;
        }).ToArray();
        Menu(campains.Select(c => c.gameObject).ToArray());
        Engine.Step();
        // Campaigns up to the saved one are clickable; campaign 3 is not.
        Assert.Equal(new[] { true, true, false }, campains.Select(c => c.GetComponent<Button>().interactable));

        campains[1].CampainButtonClick();
        // In campaign 2 levels 1 to 3 open and levels 4 and 5 stay locked.
        Assert.Equal(new[] { 6, 6, 6, 1, 1 }, levels.Select(State));
        levels[1].LevelButtonClick();
        // A level button loads its own scene; Play then loads 2-3, the saved last level.
        Assert.Equal("2-2", Application.loadedLevelName);
        play.PlayButtonClick();
        Assert.Equal("2-3", Application.loadedLevelName);

        // An earlier campaign opens all five levels, and Play starts it at 1-1.
        campains[0].CampainButtonClick();
        Assert.All(levels, l => Assert.Equal(6, State(l)));
        play.PlayButtonClick();
        Assert.Equal("1-1", Application.loadedLevelName);
    }

    [Fact]
    public void Settings_restore_saved_quality_and_difficulty_and_save_new_choices()
    {
        PlayerPrefs.SetInt("GraphQuality", 2);
        PlayerPrefs.SetString("DifficultyLevel", "easy");
        // Quality is set to 0 first so the restore to the saved level 2 can be seen.
        QualitySettings.SetQualityLevel(0);
        SettingsManager settings = StartCampaign().GetComponent<SettingsManager>();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // The chosen quality (the third entry) and the "easy" difficulty (the second entry) are
        // highlighted.
        Assert.Equal(new[] { Color.white, Color.white, Chosen }, settings.graphLevelsText.Select(t => t.color));
        Assert.Equal(new[] { Color.white, Chosen }, settings.diffLevelsText.Select(t => t.color));

        settings.LowQualityLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("GraphQuality"));
        Assert.Equal(new[] { Chosen, Color.white, Color.white }, settings.graphLevelsText.Select(t => t.color));
        settings.SetDifficultyLevel("hardcore");
        Assert.Equal("hardcore", PlayerPrefs.GetString("DifficultyLevel"));
        Assert.Equal(new[] { Chosen, Color.white }, settings.diffLevelsText.Select(t => t.color));

        WalkMovementManager walk = Object.FindObjectsOfType<WalkMovementManager>().Single();
        walk.sensitivitySlider = Add<Slider>("SensSlider");
        // A slider value of 4.6 is saved to Xsens as 5.
        walk.sensitivitySlider.value = 4.6f;
        walk.ChangeSensitivity();
        Assert.Equal(5, PlayerPrefs.GetInt("Xsens"));
        Assert.Empty(Engine.Exceptions);
    }

    static RestorePoints Points(int hp, int sp, int energy)
    {
        PlayerPrefs.SetInt("PlayerHP", hp);
        PlayerPrefs.SetInt("PlayerSP", sp);
        PlayerPrefs.SetInt("PlayerEnergy", energy);
        return Add<RestorePoints>("Scripts", typeof(IAPBilling));
    }

    static int[] Saved() => new[] { PlayerPrefs.GetInt("PlayerHP"), PlayerPrefs.GetInt("PlayerSP"), PlayerPrefs.GetInt("PlayerEnergy") };

    [Fact]
    public void Restore_sets_100_for_energy_and_unpaid_purchase_when_short_changes_nothing()
    {
        RestorePoints restore = Points(40, 20, 25);
        restore.RestoreHealthPoints();
        restore.RestoreShieldPoints();
        // Each restore fills its stat to 100 for 10 energy: 25 becomes 15, then 5.
        Assert.Equal(new[] { 100, 100, 5 }, Saved());

        PlayerPrefs.SetInt("PlayerHP", 50);
        // With 5 energy and no paid answer queued, the store purchase fails and HP stays at 50.
        restore.RestoreHealthPoints();
        Assert.Equal(new[] { 50, 100, 5 }, Saved());
    }

    [Fact]
    public void Energy_equal_to_cost_suffices_full_points_cost_nothing_paid_store_adds_pack()
    {
        RestorePoints restore = Points(50, 100, 10);
        // Energy exactly equal to the cost of 10 is enough and leaves 0.
        restore.RestoreHealthPoints();
        Assert.Equal(new[] { 100, 100, 0 }, Saved());

        // A paid answer waiting: a purchase at full points would show as energy.
        Billing.Store.AnswerNextPurchasePaid();
        restore.RestoreHealthPoints();
        restore.RestoreShieldPoints();
        // Both stats are already full, so neither restore asks the store and the queued answer
        // stays unused.
        Assert.Equal(new[] { 100, 100, 0 }, Saved());

        PlayerPrefs.SetInt("PlayerSP", 30);
        restore.RestoreShieldPoints();
        // With SP at 30 and no energy, the restore uses the queued paid answer to buy 100 energy,
        // leaving SP at 30.
        Assert.Equal(new[] { 100, 30, 100 }, Saved());
    }

    [Fact]
    public void Profile_labels_follow_player_prefs()
    {
        Points(80, 30, 55);
        // One label per InfoTypes value in enum order; the seeded 80, 30 and 55 come back as
        // health, shield and energy.
        Text[] labels = Enum.GetValues<CurrentPlayerInfo.InfoTypes>().Select(type =>
        {
            Text label = Level.Label(type.ToString());
            label.gameObject.AddComponent<CurrentPlayerInfo>().typeOfInfo = type;
            return label;
        }).ToArray();
        Engine.Step();
        Assert.Equal(new[] { "80", "30", "55" }, labels.Select(l => l.text));
        PlayerPrefs.SetInt("PlayerHP", 100);
        PlayerPrefs.SetInt("PlayerEnergy", 45);
        // Labels refresh on every step from the current PlayerPrefs.
        Engine.Step();
        Assert.Equal(new[] { "100", "30", "45" }, labels.Select(l => l.text));
    }

    [Fact]
    public void Ad_purchase_handler_validates_sku_and_reports_only_a_paid_purchase()
    {
        // Static state is cleared so the ad and the purchase message come only from this test.
        InterstitialAd.Showing = null;
        GoogleMobileAdsDemoScript.OutputMessage = null;
        GoogleMobileAdsManager ads = Add<GoogleMobileAdsManager>("Scripts");
        Engine.Step();
        ads.ShowInterstitial();
        InterstitialAd ad = InterstitialAd.Showing;
        Assert.NotNull(ad);

        // Without a queued paid answer the purchase of a valid SKU reports nothing.
        ad.BuyInAppProduct("android.test.purchased");
        Assert.Null(GoogleMobileAdsDemoScript.OutputMessage);
        // The paid answer must survive the invalid SKU, which never reaches the store.
        Billing.Store.AnswerNextPurchasePaid();
        ad.BuyInAppProduct("energy_pack");
        Assert.Null(GoogleMobileAdsDemoScript.OutputMessage);
        ad.BuyInAppProduct("android.test.purchased");
        // The valid SKU with the surviving paid answer posts the success message.
        Assert.Equal("Purchase Succeeded! Credit user here.", GoogleMobileAdsDemoScript.OutputMessage);

        InAppPurchaseResult result = new InAppPurchaseResult("android.test.purchased");
        // The handler marks a finished purchase result.
        new GoogleMobileAdsDemoHandler().OnInAppPurchaseFinished(result);
        Assert.True(result.Finished);
    }

    /// <summary>
    /// Registers a new object with the given components as a prefab the engine can instantiate.
    /// </summary>
    static GameObject Prefab(string name, params Type[] types) => Engine.AddPrefab(new GameObject(name, types));

    /// <summary>
    /// Components shared by every demo body; MaterialPerOwner and OnAwakePhysicsSettings make
    /// colour and kinematic state follow the owner.
    /// </summary>
    static readonly Type[] Body = { typeof(BoxCollider), typeof(PhotonView), typeof(Rigidbody), typeof(MeshRenderer), typeof(MaterialPerOwner), typeof(OnAwakePhysicsSettings) };

    static void DemoCamera() =>
        Level.Make("Main Camera", null, new Vector3(0f, 4.5f, -20f), typeof(Camera), typeof(InputToEvent)).tag = "MainCamera";

    static void Press(int button, Vector3 at, bool click = true)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(at);
        Input.SetMouseButton(button, true);
        Engine.Step();
        // Without click the button stays held, which lets the drag test move the mouse before
        // releasing.
        if (!click)
            return;
        Input.SetMouseButton(button, false);
        Engine.Run(2);
    }

    [Fact]
    public void Demo_room_connects_spawns_boxes_and_clicks_take_recolour_drag_destroy()
    {
        DemoCamera();
        Prefab("Physics Box", Body.Append(typeof(OnClickRequestOwnership)).ToArray());
        GameObject cubePrefab = Prefab("Cube", Body.Concat(new[] { typeof(ClickAndDrag), typeof(OnClickRightDestroy) }).ToArray());
        new GameObject("Gui", typeof(DemoBoxesGui));
        Text info = Level.Label("ConnectionInfo");
        info.gameObject.AddComponent<ConnectionInfo>();
        GameObject scripts = new GameObject("DemoScripts", typeof(Demo2DJumpAndRun), typeof(OnJoinInstantiate), typeof(ConnectAndJoinRandom));
        scripts.GetComponent<OnJoinInstantiate>().ObjectToInstantiate = cubePrefab.transform;
        Engine.Step();
        // Before connecting, the GUI draws only the peer state and a Connect button, and the info
        // text is empty.
        Assert.Equal(new[] { "PeerCreated", "Connect" }, GUILayout.Drawn);
        Assert.Equal("", info.text);

        GUILayout.Click("Connect");
        Engine.Run(2);
        Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
        Assert.Equal("", info.text);
        PhotonView[] boxes = Object.FindObjectsOfType<OnClickRequestOwnership>().Select(b => b.photonView).ToArray();
        // Six scene boxes in two columns at x ±4.5, stacked at y 5.5, 4.5 and 3.5, all with owner
        // 0.
        Assert.Equal(new[] { -4.5f, -4.5f, -4.5f, 4.5f, 4.5f, 4.5f }, boxes.Select(b => b.transform.position.x));
        Assert.Equal(new[] { 5.5f, 4.5f, 3.5f, 5.5f, 4.5f, 3.5f }, boxes.Select(b => b.transform.position.y));
        Assert.All(boxes, b => Assert.Equal(0, b.ownerId));
        GameObject cube = scripts.GetComponent<OnJoinInstantiate>().newObj;
        // The joined player's cube appears at (1, 0, 0), red and non-kinematic.
        Assert.Equal(new Vector3(1f, 0f, 0f), cube.transform.position);
        Assert.Equal(Color.red, cube.GetComponent<Renderer>().material.color);
        Assert.False(cube.GetComponent<Rigidbody>().isKinematic);

        Renderer box = boxes[0].GetComponent<Renderer>();
        Press(0, box.transform.position);
        // A click hands the box to player 1, and its colour turns red as the owner's.
        Assert.Equal(1, boxes[0].ownerId);
        Assert.Equal(Color.red, box.material.color);
        // Shift-click recolours a box the player already owns.
        Input.SetKey(KeyCode.LeftShift, true);
        Press(0, box.transform.position);
        Input.SetKey(KeyCode.LeftShift, false);
        Assert.NotEqual(Color.red, box.material.color);

        Press(0, cube.transform.position, false);
        // Holding the button and moving the mouse 100 by 50 pixels for 60 frames drags the cube to
        // roughly x 4–7, z 1.5–3.5.
        Input.mousePosition += new Vector3(100f, 50f, 0f);
        Engine.Run(60);
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.InRange(cube.transform.position.x, 4f, 7f);
        Assert.InRange(cube.transform.position.z, 1.5f, 3.5f);

        Press(1, cube.transform.position);
        // Right click destroys the cube; Unity's overloaded == reports a destroyed object as null.
        Assert.True(cube == null);
        GUILayout.Click("Disconnect");
        Engine.Run(2);
        // After Disconnect the info label says so and Connect is offered again.
        Assert.Equal("Disconnected", info.text);
        Assert.Contains("Connect", GUILayout.Drawn);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Demo_clicks_instantiate_cubes_and_hide_objects_and_remote_bodies_are_kinematic()
    {
        DemoCamera();
        GameObject cubePrefab = Prefab("Cube", Body);
        // The array index doubles as InstantiateType, so the spawner at -3 uses type 0 and the one
        // at 3 uses type 1.
        InstantiateCube[] spawners = new[] { -3f, 3f }.Select((x, type) =>
        {
            InstantiateCube spawner = Level.Make("Spawner" + type, null, new Vector3(x, 0f, 0f), typeof(BoxCollider), typeof(InstantiateCube)).GetComponent<InstantiateCube>();
            spawner.Prefab = cubePrefab;
            spawner.InstantiateType = type;
            return spawner;
        }).ToArray();
        GameObject hider = Level.Make("Hider", null, new Vector3(0f, 3f, 0f), typeof(BoxCollider), typeof(OnClickDisableObj));
        GameObject[] remote = { new GameObject("Remote", typeof(PhotonView), typeof(Rigidbody), typeof(OnAwakePhysicsSettings)),
            new GameObject("Remote2D", typeof(PhotonView), typeof(Rigidbody2D), typeof(OnAwakePhysicsSettings)) };
        // Another player's objects arrive with their owner set before Awake.
        foreach (GameObject go in remote)
            go.GetComponent<PhotonView>().ownerId = 2;
        new GameObject("DemoScripts", typeof(ConnectAndJoinRandom));
        PhotonNetwork.offlineMode = true;
        Engine.Step();
        // Bodies owned by player 2 are made kinematic on the local side, for both 3D and 2D.
        Assert.True(remote[0].GetComponent<Rigidbody>().isKinematic);
        Assert.True(remote[1].GetComponent<Rigidbody2D>().isKinematic);
        Press(0, spawners[0].transform.position);
        Press(0, spawners[1].transform.position);
        PhotonView[] cubes = Object.FindObjectsOfType<PhotonView>().Where(v => v.name == "Cube(Clone)").ToArray();
        // Type 0 creates a cube owned by player 1 at its spawner plus 3 up; type 1 creates an
        // unowned one 5 above the click's hit point.
        Assert.Equal(new[] { 1, 0 }, cubes.Select(v => v.ownerId));
        Assert.Equal(new Vector3(-3f, 3f, 0f), cubes[0].transform.position);
        Assert.Equal(InputToEvent.inputHitPos + new Vector3(0f, 5f, 0f), cubes[1].transform.position);
        Assert.All(cubes, v => Assert.False(v.GetComponent<Rigidbody>().isKinematic));

        Press(0, hider.transform.position);
        // Clicking the hider deactivates it.
        Assert.False(hider.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}

// The start: a new profile in the main menu, then campaign 1, level 1 run through the engine
// stand-in's host loop, with the player's on-screen controls pushed as a thumb would push them.
// Everything printed is read off the game's own objects after the frames its scripts ran.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    public static void Main()
    {
        // PlayerPrefs is pointed at a temp file and emptied, so every run starts as a new profile.
        // The fixed seed makes Random draws, such as NetworkManager's spawn point pick, repeat
        // from run to run.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "example-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);

        // The first-run screen gets bare objects for its menus and labels, and no campaign
        // buttons.
        FirstRunManager firstRun = new GameObject("FirstRun").AddComponent<FirstRunManager>();
        firstRun.mainMenu = new GameObject("MainMenu");
        firstRun.loginMenu = new GameObject("LoginMenu");
        firstRun.playerNameText = Level.Label("NameInput");
        firstRun.profileNameGO = Level.Label("ProfileName").gameObject;
        firstRun.energyCount = Level.Label("EnergyCount").gameObject;
        firstRun.campainsButtons = new GameObject[0];
        Engine.Step();
        // The name is typed into the input label first, then ChangeName is called as its button
        // would call it.
        firstRun.playerNameText.text = "Ann";
        firstRun.ChangeName();
        Console.WriteLine("Main menu: login shown " + firstRun.loginMenu.activeSelf + ", profile \"" + PlayerPrefs.GetString("PlayerName")
            + "\", energy " + PlayerPrefs.GetInt("PlayerEnergy") + ", HP " + PlayerPrefs.GetInt("PlayerHP"));
        Engine.Clear();

        // With "offline", NetworkManager.Start turns on offline mode and creates the room locally.
        // The step after it lets OnJoinedRoom spawn the player into myPlayerGO.
        GameObject scripts = Level.Campaign("offline");
        Engine.Step();
        NetworkManager network = scripts.GetComponent<NetworkManager>();
        GameObject player = network.myPlayerGO;
        Health playerHealth = player.GetComponent<Health>();
        Console.WriteLine("Level 1-1 (" + PhotonNetwork.connectionStateDetailed + "): player spawned at " + player.transform.position
            + " with HP " + playerHealth.currentHitPoints + ", rifle ammo " + player.GetComponentInChildren<GunData>().ammoInMagazine
            + " + " + player.GetComponentInChildren<GunData>().amountOfMags + " mags");

        Engine.Step();
        SimpleJoystick stick = UnityEngine.Object.FindObjectsOfType<SimpleJoystick>()[0];
        // A press 300 units straight up from the knob's centre on screen, which is forward for the
        // stick.
        stick.OnPointerDown(new PointerEventData { position = (Vector2)stick.joystick.position + new Vector2(0f, 300f) });
        Console.WriteLine("Joystick pushed forward " + stick.JoystickPosition);

        LevelExit exit = UnityEngine.Object.FindObjectsOfType<LevelExit>()[0];
        DoorManager door = UnityEngine.Object.FindObjectsOfType<DoorManager>()[0];
        // State kept across frames so events are printed only when they change: the last door
        // state, the first live enemy and its last seen hit points.
        bool doorOpen = false;
        Health enemy = null;
        float enemyHitPoints = 0f;
        // Runs at most 1500 steps. It ends early once the exit screen is shown or time is stopped.
        for (int frame = 0; frame < 1500 && !exit.levelExitCanvas.activeSelf && Time.timeScale > 0f; frame++)
        {
            Engine.Step();
            if (door.openNow != doorOpen)
            {
                doorOpen = door.openNow;
                Console.WriteLine("t=" + Time.time.ToString("F2") + "s  door " + (doorOpen ? "slid open" : "closed") + " at " + door.transform.position
                    + ", player at z " + player.transform.position.z.ToString("F1"));
            }
            // The first Enemy-tagged object still above 0 hit points, or null when there is none.
            Health spawned = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Health>()).FirstOrDefault(h => h.currentHitPoints > 0f);
            // Only the first enemy is followed. Fire1 is pressed once and stays held, because
            // SetButtonDown keeps it in the held set until SetButtonUp removes it.
            if (enemy == null && spawned != null)
            {
                enemy = spawned;
                enemyHitPoints = enemy.hitPoints;
                CrossPlatformInputManager.SetButtonDown("Fire1");
                Console.WriteLine("t=" + Time.time.ToString("F2") + "s  checkpoint passed at z " + player.transform.position.z.ToString("F1")
                    + ": " + enemy.name + " spawned at " + enemy.transform.position + " with HP " + enemyHitPoints + "; Fire1 held");
            }
            // Prints only when hit points drop, so one line per hit that lands.
            if (enemy != null && enemy.currentHitPoints < enemyHitPoints)
            {
                enemyHitPoints = enemy.currentHitPoints;
                Console.WriteLine("t=" + Time.time.ToString("F2") + "s  hit: " + enemy.name + " HP " + enemyHitPoints.ToString("F1")
                    + ", player HP " + playerHealth.currentHitPoints.ToString("F1"));
                // The DiedEnemy tag marks the kill, and Fire1 is released there.
                if (enemy.tag == "DiedEnemy")
                {
                    CrossPlatformInputManager.SetButtonUp("Fire1");
                    Console.WriteLine("t=" + Time.time.ToString("F2") + "s  kill: frags " + scripts.GetComponent<StatManager>().fragsCountInt
                        + ", energy " + PlayerPrefs.GetInt("PlayerEnergy") + ", objective now " + scripts.GetComponent<CurrentTargetManager>().currentTarget.name + "; Fire1 released");
                }
            }
        }
        Console.WriteLine("t=" + Time.time.ToString("F2") + "s  level exit reached: exit screen shown " + exit.levelExitCanvas.activeSelf
            + ", time scale " + Time.timeScale + ", " + PhotonNetwork.connectionStateDetailed);
        // The Weapon1 keys hold the rifle, entry 0 of the player's weaponList.
        Console.WriteLine("Saved: LastCampainNumber " + PlayerPrefs.GetInt("LastCampainNumber") + ", LastLevelNumber " + PlayerPrefs.GetInt("LastLevelNumber")
            + ", PlayerHP " + PlayerPrefs.GetInt("PlayerHP") + ", rifle " + PlayerPrefs.GetInt("ammoInMagWeapon1") + " + " + PlayerPrefs.GetInt("magCountWeapon1") + " mags");
        if (Engine.Exceptions.Count > 0)
            Console.WriteLine("Script exceptions: " + Engine.Exceptions.Count + ", first: " + Engine.Exceptions[0].Message);
    }
}

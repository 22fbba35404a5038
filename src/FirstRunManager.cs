/*
 * Sets up the menus from PlayerPrefs at startup. With no saved PlayerName, it seeds default
 * energy, health, weapon unlocks, magazines and progress, then shows the login menu. Otherwise it
 * shows the saved name and the main menu. Campaign buttons are enabled up to the saved campaign
 * number, and ChangeName stores the typed name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstRunManager : MonoBehaviour 
{
	public GameObject mainMenu;
	public GameObject loginMenu;
	public string playerName;
	public Text playerNameText;
	public GameObject[] campainsButtons;
	public GameObject profileNameGO;
	public GameObject energyCount;

	private bool firstStart = false;
	private int lastCampainNum;

	void Start () 
	{
		if(!PlayerPrefs.HasKey("PlayerName"))
		{
			firstStart = true;
		}
		else
		{
			playerName = PlayerPrefs.GetString("PlayerName");
			profileNameGO.GetComponent<Text>().text = playerName;
		}
		
		if(firstStart)
		{
			PlayerPrefs.SetInt("PlayerEnergy",100);
			PlayerPrefs.SetInt("PlayerHP",100);
			PlayerPrefs.SetInt("PlayerSP",0);

			PlayerPrefs.SetInt("canUseWeapon1",1);
			PlayerPrefs.SetInt("canUseWeapon2",0);
			PlayerPrefs.SetInt("canUseWeapon3",0);
			PlayerPrefs.SetInt("canUseWeapon4",0);

			PlayerPrefs.SetInt("magCountWeapon1",10);
			PlayerPrefs.SetInt("magCountWeapon2",0);
			PlayerPrefs.SetInt("magCountWeapon3",0);
			PlayerPrefs.SetInt("magCountWeapon4",0);

			PlayerPrefs.SetInt("ammoInMagWeapon1",8);
			PlayerPrefs.SetInt("ammoInMagWeapon2",0);
			PlayerPrefs.SetInt("ammoInMagWeapon3",0);
			PlayerPrefs.SetInt("ammoInMagWeapon4",0);

			PlayerPrefs.SetInt("LastCampainNumber", 1);
			PlayerPrefs.SetInt("LastLevelNumber",1);
			
			PlayerPrefs.Save();
			
			// The energy label is filled in both branches, so it always reflects the stored
			// PlayerEnergy.
			energyCount.GetComponent<Text>().text = PlayerPrefs.GetInt("PlayerEnergy").ToString();
			
			mainMenu.SetActive(false);
			loginMenu.SetActive(true);
		}
		else
		{
			mainMenu.SetActive(true);
			loginMenu.SetActive(false);
			energyCount.GetComponent<Text>().text = PlayerPrefs.GetInt("PlayerEnergy").ToString();
		}
		
		if(PlayerPrefs.HasKey("LastCampainNumber"))
		{
			lastCampainNum = PlayerPrefs.GetInt("LastCampainNumber");
			
			foreach (GameObject buttons in campainsButtons)
			{
				// Buttons at or below the saved number stay interactable. For example, with
				// LastCampainNumber 2, campaigns 1 and 2 are enabled and 3 is disabled.
				if(buttons.GetComponent<CampainInfo>().campainNum <= lastCampainNum)
				{
					buttons.GetComponent<Button>().interactable = true;
				}
				else
				{
					buttons.GetComponent<Button>().interactable = false;
				}
			}
		}
		else
		{
			// Reached when a name was saved but no campaign number was, so the buttons keep their
			// current interactable state on this run.
			PlayerPrefs.SetInt("LastCampainNumber", 1);
		}
		
		PlayerPrefs.Save();
	}
	
	public void ChangeName()
	{
		// An empty entry falls back to "Player". Once the name is saved, the next Start no longer
		// treats the run as a first start.
		if(playerNameText.text != string.Empty)
			playerName = playerNameText.text;
		else
			playerName = "Player";
		
		PlayerPrefs.SetString("PlayerName", playerName);
		PlayerPrefs.Save();
		
		profileNameGO.GetComponent<Text>().text = playerName;
	}
	
	void Update () 
	{
		
	}
}

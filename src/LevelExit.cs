/*
 * When a "Player" collider enters the trigger, this freezes the game and shows the exit UI. It
 * saves player and weapon data, stores the next level to unlock in PlayerPrefs, and disconnects
 * from Photon.
 */
using UnityEngine;


//Do some things when the player reach the level exit

public class LevelExit : MonoBehaviour 
{
    public GameObject levelExitCanvas;
    public GameObject gameInfoCanvas;
    public GameObject mobileInputCanvas;
    public int campainNum = 1;
    public int levelNum = 1;
    private GameObject scripts;

    void Start()
    {
        scripts = GameObject.FindGameObjectWithTag("Scripts");


    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // timeScale stays 0 until a LevelExitButtonManager button resets it to 1.
            Time.timeScale = 0;


            levelExitCanvas.SetActive(true);
            gameInfoCanvas.SetActive(false);
            mobileInputCanvas.SetActive(false);

            scripts.GetComponent<PlayerDataManager>().SavePlayerDataToPlayerPrefs();
            scripts.GetComponent<PlayerDataManager>().SaveWeaponDataToPlayerPrefs();


            //Unlock next level
            if (levelNum == 5) // last level in a campain
            {
                PlayerPrefs.SetInt("LastCampainNumber", campainNum + 1);
                PlayerPrefs.SetInt("LastLevelNumber", 1);
            }

            else
            {
                PlayerPrefs.SetInt("LastCampainNumber", campainNum);
                PlayerPrefs.SetInt("LastLevelNumber", levelNum + 1);
            }

            PhotonNetwork.Disconnect();


        }
    }
}

/*
 * Spending respawnPrice saved energy revives the local player: the game-over flag is cleared, hit
 * points are refilled, rageTime seconds of rage mode are granted and time runs again. With too
 * little energy an energy purchase opens instead.
 */
using UnityEngine;

public class RespawnForMoney : MonoBehaviour
{

    public int respawnPrice = 50;
    public float rageTime = 3;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void RespawnInLastPosition()
    {
        if (PlayerPrefs.GetInt("PlayerEnergy") >= respawnPrice)
        {
            PlayerPrefs.SetInt("PlayerEnergy", PlayerPrefs.GetInt("PlayerEnergy") - respawnPrice);
            PlayerPrefs.Save();
            GameObject playerGO = GetComponent<NetworkManager>().myPlayerGO;
            GetComponent<GameOverMenuManager>().playerIsDead = false;
            playerGO.GetComponent<Health>().currentHitPoints = playerGO.GetComponent<Health>().hitPoints;
            GetComponent<RageModeManager>().RageModeOn(rageTime);

            // Undoes the timeScale of 0 that Health.Die sets when the player dies.
            Time.timeScale = 1f;
        }
        else
        {
            GetComponent<IAPBilling>().buyEnergy();
        }
    }
}

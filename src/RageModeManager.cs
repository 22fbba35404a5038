/*
 * Releasing the "Rage" button spends ragePrice saved energy to enter rage mode for rageTime
 * seconds, which makes the local player's Health ignore damage; with too little energy an energy
 * purchase opens instead. Update counts rageTimer down, ends rage mode once it drops below zero
 * and shows the remaining seconds. The player object is fetched lazily from NetworkManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class RageModeManager : MonoBehaviour
{
    public GameObject rageModeCanvas;
    public int ragePrice = 10;
    public float rageTime = 5;
    private float rageTimer = 0f;
    private bool inRageMode = false;
    private GameObject playerGO;


    // Update is called once per frame
    void Update()
    {
	    if (!playerGO)
	    {
	        playerGO = GetComponent<NetworkManager>().myPlayerGO;
	    }
 


        rageTimer -= Time.deltaTime;
        if (CrossPlatformInputManager.GetButtonUp("Rage"))
        {
            // Returning here also skips the expiry check and the label update for this frame.
            if(inRageMode)
                return;
            if (PlayerPrefs.GetInt("PlayerEnergy") >= ragePrice)
            {
                PlayerPrefs.SetInt("PlayerEnergy", PlayerPrefs.GetInt("PlayerEnergy") - ragePrice);
                PlayerPrefs.Save();
                // This value is overwritten at once by RageModeOn with rageTime.
                rageTimer = 5f;
                RageModeOn(rageTime);
            }
            else
            {
                GetComponent<IAPBilling>().buyEnergy();
            }
        }
        if (rageTimer < 0f && inRageMode)
        {
            RageModeOff();
        }
        if (rageTimer > 0f)
        {
            // Mathf.Round turns 4.6 into "Rage: 5 sec."
            rageModeCanvas.GetComponentInChildren<Text>().text = "Rage: " + Mathf.Round(rageTimer) + " sec.";
        }

    }


    public void RageModeOn(float timer)
    {
        rageModeCanvas.SetActive(true);
        rageTimer = timer;
        inRageMode = true;

        playerGO.GetComponent<Health>().inRageMode = true;
    }

    public void RageModeOff()
    {
        rageModeCanvas.SetActive(false);
        inRageMode = false;
        playerGO.GetComponent<Health>().inRageMode = false;
    }
}

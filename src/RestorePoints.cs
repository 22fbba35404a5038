/*
 * Refills the saved "PlayerHP" or "PlayerSP" to 100 for a cost in "PlayerEnergy". Nothing happens
 * when the value is already 100 or more, and an energy purchase opens when energy is short.
 */
using UnityEngine;

public class RestorePoints : MonoBehaviour
{

    public int restoreHPCost = 10;
    public int restoreSPCost = 10;


    public void RestoreHealthPoints()
    {
        if (PlayerPrefs.GetInt("PlayerHP") < 100)
        {
            // A cost equal to the energy is allowed: a cost of 10 with 10 energy leaves 0.
            if (restoreHPCost > PlayerPrefs.GetInt("PlayerEnergy"))
            {
                GetComponent<IAPBilling>().buyEnergy();
            }
            else
            {
                PlayerPrefs.SetInt("PlayerHP", 100);
                PlayerPrefs.SetInt("PlayerEnergy", PlayerPrefs.GetInt("PlayerEnergy") - restoreHPCost);
                // Writes the changed keys to persistent storage.
                PlayerPrefs.Save();
            }
        }
        else
        {
            return;
        }
    }

    public void RestoreShieldPoints()
    {
        if (PlayerPrefs.GetInt("PlayerSP") < 100)
        {
            if (restoreSPCost > PlayerPrefs.GetInt("PlayerEnergy"))
            {
                GetComponent<IAPBilling>().buyEnergy();
            }
            else
            {
                PlayerPrefs.SetInt("PlayerSP", 100);
                PlayerPrefs.SetInt("PlayerEnergy", PlayerPrefs.GetInt("PlayerEnergy") - restoreSPCost);
                PlayerPrefs.Save();
            }
            
        }
        else
        {
            return;
        }
        
    }

}

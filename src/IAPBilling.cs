using UnityEngine;

public class IAPBilling : MonoBehaviour
{

    public string energyPackSku = "energy_pack";
    public int energyPackSize = 100;

    /// <summary>
    /// Buys one energy pack from the store; only a paid answer adds energyPackSize to PlayerEnergy,
    /// an unpaid one changes nothing.
    /// </summary>
    public void buyEnergy()
    {
        if (Billing.Store.Purchase(energyPackSku))
        {
            PlayerPrefs.SetInt("PlayerEnergy", PlayerPrefs.GetInt("PlayerEnergy") + energyPackSize);
            PlayerPrefs.Save();
        }
    }
}

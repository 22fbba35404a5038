/*
 * Shows one stored player stat in the attached Text, choosing the PlayerPrefs key PlayerHP,
 * PlayerSP or PlayerEnergy by typeOfInfo and refreshing every frame; a key that was never saved
 * reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentPlayerInfo : MonoBehaviour
{

    public enum InfoTypes { HealthPoints, ShieldPoints, EnergyPoints };
    public InfoTypes typeOfInfo;

    void Start()
    {
        UpdateTextField();
    }

    void Update()
    {
        UpdateTextField();
    }

    void UpdateTextField() {
        if (typeOfInfo == InfoTypes.HealthPoints) {
            GetComponent<Text>().text = PlayerPrefs.GetInt("PlayerHP").ToString();
        }

        if (typeOfInfo == InfoTypes.ShieldPoints) {
            GetComponent<Text>().text = PlayerPrefs.GetInt("PlayerSP").ToString();
        }

        if (typeOfInfo == InfoTypes.EnergyPoints) {
            GetComponent<Text>().text = PlayerPrefs.GetInt("PlayerEnergy").ToString();
        }

    }
}

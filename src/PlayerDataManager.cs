using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the player's hit points, shield points and weapons between NetworkManager.myPlayerGO
/// and PlayerPrefs.
/// </summary>
public class PlayerDataManager : MonoBehaviour
{

    public void SavePlayerDataToPlayerPrefs()
    {
        Health health = GetComponent<NetworkManager>().myPlayerGO.GetComponent<Health>();

        // Points are stored as rounded ints, so 72.6 hit points are saved and reloaded as 73.
        PlayerPrefs.SetInt("PlayerHP", Mathf.RoundToInt(health.currentHitPoints));
        PlayerPrefs.SetInt("PlayerSP", Mathf.RoundToInt(health.currentShieldPoints));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Weapon N is the Nth entry of the player's WeaponManager.weaponList, counted from 1.
    /// </summary>
    public void SaveWeaponDataToPlayerPrefs()
    {
        List<GameObject> weaponList = GetComponent<NetworkManager>().myPlayerGO.GetComponent<WeaponManager>().weaponList;

        for (int i = 0; i < weaponList.Count; i++)
        {
            GunData gunData = weaponList[i].GetComponent<GunData>();
            int weaponNum = i + 1;

            PlayerPrefs.SetInt("canUseWeapon" + weaponNum, gunData.canUsedByPlayer ? 1 : 0);
            PlayerPrefs.SetInt("magCountWeapon" + weaponNum, gunData.amountOfMags);
            PlayerPrefs.SetInt("ammoInMagWeapon" + weaponNum, gunData.ammoInMagazine);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only saved keys are loaded; a value with no key keeps what the player prefab holds.
    /// </summary>
    public void LoadPlayerDataFromPlayerPrefs()
    {
        Health health = GetComponent<NetworkManager>().myPlayerGO.GetComponent<Health>();

        if (PlayerPrefs.HasKey("PlayerHP"))
        {
            health.currentHitPoints = PlayerPrefs.GetInt("PlayerHP");
        }
        if (PlayerPrefs.HasKey("PlayerSP"))
        {
            health.currentShieldPoints = PlayerPrefs.GetInt("PlayerSP");
        }
    }

    /// <summary>
    /// Same numbering and keys as SaveWeaponDataToPlayerPrefs; missing keys are skipped.
    /// </summary>
    public void LoadWeaponDataFromPlayerPrefs()
    {
        List<GameObject> weaponList = GetComponent<NetworkManager>().myPlayerGO.GetComponent<WeaponManager>().weaponList;

        for (int i = 0; i < weaponList.Count; i++)
        {
            GunData gunData = weaponList[i].GetComponent<GunData>();
            int weaponNum = i + 1;

            if (PlayerPrefs.HasKey("canUseWeapon" + weaponNum))
            {
                gunData.canUsedByPlayer = PlayerPrefs.GetInt("canUseWeapon" + weaponNum) == 1;
            }
            if (PlayerPrefs.HasKey("magCountWeapon" + weaponNum))
            {
                gunData.amountOfMags = PlayerPrefs.GetInt("magCountWeapon" + weaponNum);
            }
            if (PlayerPrefs.HasKey("ammoInMagWeapon" + weaponNum))
            {
                gunData.ammoInMagazine = PlayerPrefs.GetInt("ammoInMagWeapon" + weaponNum);
            }
        }
    }
}

/*
 * When an object tagged Player enters the trigger, adds magazines to each of that player's weapons
 * whose GunData name matches weaponName and which is below its maximum, then arms the parent's
 * SelfDestruct to go off almost at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoBoxPickup : MonoBehaviour {
    public string weaponName;
    public WeaponManager weaponManager;
    public int magCount = 2;

    void OnTriggerEnter(Collider other) {

        if (other.tag == "Player") {
            weaponManager = other.gameObject.GetComponent<WeaponManager>();

            foreach (GameObject weapon in weaponManager.weaponList) {

                if (weapon.GetComponent<GunData>().weaponName == weaponName && weapon.GetComponent<GunData>().amountOfMags < weapon.GetComponent<GunData>().maxAmountOfMags ) {
                    weapon.GetComponent<GunData>().amountOfMags += magCount;
                    // Clamps the top-up: 9 of 10 mags plus magCount 2 gives 11, which is cut back
                    // to 10.
                    if (weapon.GetComponent<GunData>().amountOfMags > weapon.GetComponent<GunData>().maxAmountOfMags) {
                        weapon.GetComponent<GunData>().amountOfMags = weapon.GetComponent<GunData>().maxAmountOfMags;
                    }
                    GetComponentInParent<SelfDestruct>().enabled = true;
                    GetComponentInParent<SelfDestruct>().selfDestructTime = 0.01f;
                }
            }
        }
    }
}

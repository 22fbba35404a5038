/*
 * Holds per-weapon settings as inspector fields; Start and Update are empty, so other code reads
 * and changes these values. The defaults describe a shotgun.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunData : MonoBehaviour
{
    public enum WeaponTypes
    {
        Sniper,
        AssaultRifle,
        Shotgun,
    }
    public WeaponTypes weaponType = WeaponTypes.Shotgun;
    public string weaponName="Shotgun";
    public float fireRate=0.2f;
    public float knockDownChance = 0f;
    public float damage=12f;
    /// <summary>
    /// ammoInMagazine starts equal to fullMagazineSize, a full magazine of 8.
    /// </summary>
    public int ammoInMagazine=8;
    public int amountOfMags=20;
    public int fullMagazineSize=8;
    public float reloadTime = 2f;
    public float fireRange = 30f;
    public int maxAmountOfMags=10;
    public bool canUsedByPlayer = false;
    public bool weaponChanged = false;
    public Sprite weaponImage;
    void Start () {

    }
	
	// Update is called once per frame
	void Update ()
	{
       
	}
}

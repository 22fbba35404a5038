/*
 * Rolls random loot at a position and spawns it over the Photon network. Drop gives a
 * 1-in-dropFreq chance, then splits evenly between a health-type box and an ammo-type drop. The
 * ammo path reads the game mode from a NetworkManager on this same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropManager : Photon.MonoBehaviour
{
	public List<GameObject> weaponList;
	public int dropFreq = 100;

	void Start ()
	{
	}

	
	public void Drop (Vector3 pos)
	{
		// Integer Random.Range excludes the upper bound, so with dropFreq 100 only 0 out of 0..99
		// drops, a 1% chance.
		int dropNum = Random.Range (0, dropFreq);

		if (dropNum == 0) 
		{
			int ammoOrHP = Random.Range (0, 2);

			if (ammoOrHP == 1)
				DropHPBox (pos);
			else
				DropAmmoBox (pos);
		}
	}

	
	void DropHPBox (Vector3 pos)
	{
		// A 1 in 6 roll gives HPBox50, and the other 5/6 split evenly, so ShieldBox and HPBox25
		// each come out 5/12 of the time.
		int ChooseHP = Random.Range (0, 6);

		if (ChooseHP == 0)
			PhotonNetwork.Instantiate ("HPBox50", pos, Quaternion.identity, 0);
		else 
		{
			int ChooseSh = Random.Range (0, 2);

			if (ChooseSh == 0)
				PhotonNetwork.Instantiate ("ShieldBox", pos, Quaternion.identity, 0);
			else
				PhotonNetwork.Instantiate ("HPBox25", pos, Quaternion.identity, 0);
		}
	}

	
	void DropAmmoBox (Vector3 pos)
	{
		int wpnNum = Random.Range (0, weaponList.Count);

		// In Survival a 1-in-3 roll gives a weapon pickup (the alien one 1 time in 10). Otherwise
		// it spawns the prefab named "Ammo" plus the weaponName of a random listed weapon.
		if (gameObject.GetComponent<NetworkManager> ().gameMode == NetworkManager.GameModes.Survival && Random.Range (0, 3) == 0) 
		{
			int alienWeaponRoll = Random.Range (0, 10);

			if (alienWeaponRoll == 0)
				PhotonNetwork.Instantiate ("AlienAssaultWeaponPickup", pos, Quaternion.identity, 0);
			else 
				PhotonNetwork.Instantiate ("AK47uWeaponPickup", pos, Quaternion.identity, 0);
		}
		else
			PhotonNetwork.Instantiate ("Ammo" + weaponList [wpnNum].GetComponent <GunData> ().weaponName, pos, Quaternion.identity, 0);
	}
}

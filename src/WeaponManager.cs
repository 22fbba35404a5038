using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's weapons, each a GameObject carrying GunData.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public List<GameObject> weaponList = new List<GameObject>();
}

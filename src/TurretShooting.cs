using UnityEngine;

/// <summary>
/// A turret's shooting; Health switches it off when the Mechanic carrying it dies.
/// </summary>
public class TurretShooting : MonoBehaviour
{
}

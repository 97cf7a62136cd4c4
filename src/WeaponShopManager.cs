using UnityEngine;

/// <summary>
/// Weapon shop on the weapon selection panel. MainMenuManager pauses it while the shop is open.
/// </summary>
public class WeaponShopManager : MonoBehaviour
{
}

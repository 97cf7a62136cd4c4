using UnityEngine;

/// <summary>
/// Weapon upgrades on the weapon selection panel. MainMenuManager pauses it while the shop is open.
/// </summary>
public class WeaponUpgradeManager : MonoBehaviour
{
}

/*
 * Switches the shop UI from the buy-success panel back to the weapon selection panel when the
 * button is pressed.
 */
using UnityEngine;

public class BuySuccessManager : MonoBehaviour
{
    public GameObject weaponSelectionPanel; // WeaponSelectionPanel 오브젝트 참조
    public GameObject buySuccessPanel;      // BuySuccessPanel 오브젝트 참조

    private void ShowPanel(GameObject panelToShow)
    {
        AndroidTool.single.Ad2Func();
        Debug.Log("showChapin");

        // Both panels are hidden first so that only the requested panel remains active.
        weaponSelectionPanel.SetActive(false);
        buySuccessPanel.SetActive(false);
        panelToShow.SetActive(true);
    }

    // _BuySuccessButton 메서드 (버튼에 대한 메서드)
    public void _BuySuccessButton()
    {
        ShowPanel(weaponSelectionPanel);
    }
}

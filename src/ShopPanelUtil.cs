/*
 * Backs the shop panel. It hides the restore-purchase button each time the panel is enabled and
 * passes restore clicks to CC_Interface.Current. It switches panes by turning on the coin, booster
 * or remove-ads toggle.
 */
using UnityEngine;

public class ShopPanelUtil : MonoBehaviour {
    public GameObject coinTog;
    public GameObject boosterTog;
    public GameObject removeadsTog;
    public GameObject restorePurchase;
    void OnEnable()
    {
        restorePurchase.SetActive(false);
    }
    void Start()
    {
        
    }
    public void OnClickRestorePurchase()
    {
        CC_Interface.Current.RestorePurchase();
    }

    public void OnCoinPane()
    {
        coinTog.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
    }
    public void OnBoosterPane()
    {
        boosterTog.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
    }
    public void OnRemoveAds()
    {
        removeadsTog.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
    }
    void Update () {
	
	}
}

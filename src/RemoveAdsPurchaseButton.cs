/*
 * A remove-ads purchase button that sends its id to CC_Interface.Current.PurchaseItem. When the
 * "blockRemoveAds" pref is "yes", it hides its parent and does not set itself up.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class RemoveAdsPurchaseButton : MonoBehaviour {
	[HideInInspector]
	public int id;
	bool wait = false;
	protected Button m_Button;

    public void Start() {
        if (PlayerPrefs.GetString("blockRemoveAds", "no") == "yes") {
            transform.parent.gameObject.SetActive(false);
            return;
        }
        m_Button = GetComponent<Button>();
		// The id is the part after '_' in this object's own name. int.Parse throws if there is
		// none.
		string[] nameSplit = gameObject.name.Split('_');
		id = int.Parse (nameSplit [1]);
		if (m_Button) {
			m_Button.onClick.AddListener(ShowPurchaseProgress);
		}

	}

	public void SetInActive(){
		transform.parent.gameObject.SetActive (false);
	}

	private void ShowPurchaseProgress() {
		CC_Interface.Current.PurchaseItem (id);
	}
}

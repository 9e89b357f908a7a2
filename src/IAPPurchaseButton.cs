/*
 * A coin-pack purchase button that sends its id to CC_Interface.Current.PurchaseItem.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class IAPPurchaseButton : MonoBehaviour {
	[HideInInspector]
	public int id;
	public Button m_Button;

	int[] numeral = new int[]{100, 550, 1200, 2500, 6600, 14200 };


	public void Start() {
		m_Button = GetComponent<Button>();
		// The id is the part after the first '_' in the parent's name, for example "Pack_3" gives
		// 3. int.Parse throws if that part is missing or not a number.
		string[] nameSplit = transform.parent.name.Split('_');
		id = int.Parse (nameSplit [1]);
		if (m_Button) {
			m_Button.onClick.AddListener(OnClick_BuyCoin);
		}

	}

	public void OnClick_BuyCoin() {
		CC_Interface.Current.PurchaseItem (id);
	}
}

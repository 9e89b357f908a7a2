/*
 * Displays a booster's stock, read from a notification Hashtable under key "1"; the label object
 * is shown with the number when it is above zero and hidden otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameSparks.Core;

public class NumberBoosterUI : MonoBehaviour {
	public GameObject label;
	Text labelUI;

	public virtual void Awake()
	{
		labelUI = label.GetComponentInChildren<Text>();
	}

	public void updateNumber(Notification receivedData)
	{
		Hashtable htb = receivedData.data as Hashtable;

		int inventory = (int)htb["1"];

		if(inventory > 0 )
		{
			label.SetActive(true);
			labelUI.text = inventory.ToString();
		}
		else
		{
			label.SetActive(false);
		}
	}
}

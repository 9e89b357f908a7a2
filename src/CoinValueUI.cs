/*
 * Shows FieldData.main.coin in its Text at Start and on each ChangeCoinValue notification
 * registered in Awake, and also on enable when the object is named HideText.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinValueUI : MonoBehaviour
{
	void Awake()
	{
		Debug.Log ("Add coin");
		NotificationCenter.DefaultCenter.AddObserver (this, "ChangeCoinValue");
	}

	void OnEnable()
	{
		if (gameObject.name == "HideText")
			ChangeCoinValue ();
	}

	void Start ()
	{
		ChangeCoinValue ();
	}

	public void ChangeCoinValue(){
		GetComponent<Text>().text = FieldData.main.coin.ToString();
	}
	void Update ()
	{
	}
}

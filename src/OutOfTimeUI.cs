/*
 * On enable, writes the Hourglass booster value into this Text, leaving the text unchanged when
 * getBooster returns -1.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;

public class OutOfTimeUI : MonoBehaviour {

	void OnEnable () {
		int value = FieldData.main.getBooster( ConstantObj.Hourglass);
		
		if (value != -1) {
			GetComponent<Text> ().text = value.ToString ();
		}
	}
}

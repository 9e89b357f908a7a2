/*
 * On enable, writes the ExtraMove booster value into this Text, leaving the text unchanged when
 * getBooster returns -1.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;

public class OutOfMoveUI : MonoBehaviour {
	void OnEnable () {
		int value = FieldData.main.getBooster( ConstantObj.ExtraMove);

		if (value != -1) {
			GetComponent<Text> ().text = value.ToString ();
		}
	}
}

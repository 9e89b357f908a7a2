/*
 * On enable, writes "x/total" into the child Text, where x is the field's mission number minus the
 * session's mission value; for example, 5 and 2 give "3/5".
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultMission : MonoBehaviour {
	Text label;
	void Awake()
	{
	}

	void OnEnable()
	{
		label = GetComponentInChildren<Text> ();

		int ms = FieldAssistant.main.field.getMissionNumber () - SessionAssistant.main.mission;

		label.text = ms.ToString () + "/" + FieldAssistant.main.field.getMissionNumber ().ToString ();

	}
}

/*
 * Drives the tutorial panel: its text, a tap message, and four booster buttons stored in a
 * dictionary keyed by each button's GameObject name. A step's methodStr has to match one of those
 * names for its button to appear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITutorial : MonoBehaviour {

	public Text text;
	public GameObject useWizard;
	public GameObject useWand;
	public GameObject useFreeMove;
	public GameObject useBroom;
	public GameObject message;
	public GameObject HandObject;
	
	Dictionary<string, GameObject> useBooster;

	void Awake ()
	{
		// The four buttons need distinct names, since Dictionary.Add throws on a duplicate key;
		// all buttons and the message start hidden.
		useBooster = new Dictionary<string, GameObject> ();
		
		useBooster.Add (useWizard.name, useWizard);
		useBooster.Add (useWand.name, useWand);
		useBooster.Add (useFreeMove.name, useFreeMove);
		useBooster.Add (useBroom.name, useBroom);
		
		foreach (KeyValuePair<string, GameObject> pair in useBooster) {
			
			pair.Value.SetActive (false);
			
			}

		message.SetActive (false);

	}

	public void SetActive (bool a)
	{
		gameObject.SetActive (a);
	}

	public void SetActiveMessageTap()
	{
		message.SetActive (true);
	}

	public void SetString (string uiText)
	{
		text.text = uiText;
	}
	
	/// <summary>
	/// Button handlers: each one passes a single booster constant to GamePlayUI for use during the
	/// tutorial.
	/// </summary>
	public void UseWizard ()
	{
		GamePlayUI.main.OnUseBoosterTutorial (ConstantObj.MagicWizard);
	}

	public void UseWand ()
	{
		GamePlayUI.main.OnUseBoosterTutorial (ConstantObj.MagicWand);
	}

	public void UseFreeMove ()
	{
		GamePlayUI.main.OnUseBoosterTutorial (ConstantObj.FreeMove);
	}

	public void UseBroom ()
	{
		GamePlayUI.main.OnUseBoosterTutorial (ConstantObj.MagicBroom);
	}
	
	public void SetUseBoosterActive (string key)
	{
		if (useBooster.ContainsKey (key)) {
			
			useBooster [key].SetActive (true);
			HandObject.SetActive(true);
			// Places the hand half a unit below the button; an unknown key changes nothing.
			HandObject.transform.position = useBooster [key].transform.position - new Vector3(0, 0.5f, 0);
		}
	}
	
	/// <summary>
	/// Hides both the button and the hand, again only for a known key.
	/// </summary>
	public void SetUseBoosterDeActive (string key)
	{
		if (useBooster.ContainsKey (key)) {
			useBooster [key].SetActive (false);
			HandObject.SetActive(false);
		}
	}
}

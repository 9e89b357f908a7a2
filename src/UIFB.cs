/*
 * Handles a prompt panel's input. Escape quits the application, and Close plays a sound and hides
 * everything through UIServer after its PlayerPrefs write.
 */
using UnityEngine;
using System.Collections;


public class UIFB : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			Application.Quit ();
	}

	/// <summary>
	/// Stores 1 under "dontshowagain"; OnClick_Close writes 0.
	/// </summary>
	public void OnClick_DontShow()
	{
		PlayerPrefs.SetInt("dontshowagain", 1);
	}

	public void OnClick_Close()
	{
		PlayerPrefs.SetInt("dontshowagain", 0);
		UIServer.main.OnSound ();
		UIServer.main.HideAll ();
	}

	/// <summary>
	/// Waits 0.2 seconds of scaled time before calling UIServer.main.ShowLoginFB, so a zero
	/// timeScale holds it back.
	/// </summary>
	IEnumerator ShowFBPage(){
		yield return new WaitForSeconds (0.2f);
		UIServer.main.ShowLoginFB ();
	}
}

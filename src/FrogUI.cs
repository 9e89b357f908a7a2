using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the session frog count, refreshed every frame.
/// </summary>
public class FrogUI : MonoBehaviour
{
	private Text frogText;

	void Awake()
	{
		// Needs a Text on the same GameObject.
		frogText = GetComponent<Text> ();
	}

	// Update is called once per frame
	void Update ()
	{
		frogText.text = SessionAssistant.main.frog.ToString ();
	}
}

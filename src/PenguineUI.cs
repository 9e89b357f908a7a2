using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the session's penguine count, refreshed every frame.
/// </summary>
public class PenguineUI : MonoBehaviour {
    Text penguineText;

	// Use this for initialization
	void Awake () {
	    penguineText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        penguineText.text = SessionAssistant.main.penguine.ToString();
	}
}

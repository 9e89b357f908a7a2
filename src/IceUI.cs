/*
 * Copies the session's ice_ count into the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class IceUI : MonoBehaviour
{
	private Text iceText;
	
	void Awake()
	{
		iceText = GetComponent<Text> ();
	}

	void Start()
	{
	}

	void Update()
	{
		iceText.text = SessionAssistant.main.ice_.ToString ();
	}
}

using UnityEngine;
using UnityEngine.UI;

public class TittleUI : MonoBehaviour
{
	
	// Use this for initialization
	void Start()
	{
        // Builds a "Level N Failed" heading from the current level profile.
        GetComponentInChildren<Text>().text = "Level " + DataAssistant.main.levelProfile.level.ToString() + " Failed";
				
	}
	
	// Update is called once per frame
	void Update()
	{
				
	}
}

/*
 * Every frame writes the session's mission value into the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
	private Text mission;

	private void Awake()
	{
		mission = GetComponent<Text>();
	}

	private void Update()
	{
		mission.text = SessionAssistant.main.mission.ToString();
	}

}

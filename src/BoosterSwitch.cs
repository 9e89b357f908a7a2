/*
 * While enabled, waits for the session to settle, turns on forced swapping, and waits until both
 * the event count and the moves count have changed. It then turns forced swapping off, increments
 * movesCount and returns to the Field page.
 */
using System.Collections;
using UnityEngine;

public class BoosterSwitch : MonoBehaviour
{
	public BoosterSwitch()
	{
	}

	private void OnEnable()
	{
		StartCoroutine(Switch());
	}
	
	private void OnDisable()
	{
		AnimationAssistant.main.forceSwap = false;
	}
	
	IEnumerator Switch()
	{
		yield return StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));
		
		int currentEventCount = SessionAssistant.main.eventCount;
		int currentMovesCount = SessionAssistant.main.movesCount;
		AnimationAssistant.main.forceSwap = true;
		
		while (currentEventCount == SessionAssistant.main.eventCount ||
			currentMovesCount == SessionAssistant.main.movesCount)
			yield return 0;

		AnimationAssistant.main.forceSwap = false;
		SessionAssistant.main.movesCount++;
		UIServer.main.ShowPage("Field");
	}
}

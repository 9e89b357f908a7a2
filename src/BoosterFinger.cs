/*
 * While enabled, turns off ControlAssistant input, waits until SessionAssistant allows it, then
 * polls every frame for a tap. The first tap on a SimpleChip turns that chip's slot into a
 * FireBomb powerup, runs matching, and returns to the Field page. Disabling restores input.
 */
using System.Collections;
using UnityEngine;

public class BoosterFinger : MonoBehaviour
{
	public BoosterFinger()
	{
	}
	
	private void OnEnable()
	{
		TurnController(false);
		StartCoroutine(Finger());
	}
	
	private void OnDisable()
	{
		TurnController(true);
	}
	
	private void TurnController(bool b)
	{
		if (ControlAssistant.main == null)
			return;
		
		ControlAssistant.main.enabled = b;
	}

	private IEnumerator Finger()
	{
		yield return StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));
		Chip tChip = null;

		while (true)
		{
			if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
			{
				tChip = ControlAssistant.main.GetChipFromTouch();
			}
			
			if (tChip != null && tChip.gameObject.GetComponent<SimpleChip>() != null)
			{
				Slot tSlot = tChip.parentSlot.slot;
				FieldAssistant.main.AddPowerup(tSlot.x, tSlot.y, Powerup.FireBomb);
				SessionAssistant.main.MatchingCounter();
				break;
			}
			
			yield return 0;
		}

		UIServer.main.ShowPage("Field");
	}
}

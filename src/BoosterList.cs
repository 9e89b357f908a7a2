/*
 * On each enable, hides every child of this grid, then reactivates the transforms in pairs whose
 * target matches the current level's target. It does nothing while no level profile is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class BoosterList : MonoBehaviour
{
	private List<KeyValuePair<FieldTarget, Transform>> pairs = new List<KeyValuePair<FieldTarget, Transform>>();

	public BoosterList()
	{
	}
	
	private void Awake()
	{
		Initialize();
	}
	
	private void Initialize()
	{
	}
	
	private void OnEnable()
	{
		Refresh();
	}
	
	private void Refresh()
	{
		if (DataAssistant.main.levelProfile == null)
			return;
		
		foreach (Transform child in transform)
			child.gameObject.SetActive(false);
		
		foreach (KeyValuePair<FieldTarget, Transform> pair in pairs)
			if (pair.Key == DataAssistant.main.levelProfile.target)
				pair.Value.gameObject.SetActive(true);
	}
}

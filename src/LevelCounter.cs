/*
 * Caches its required Text component in Awake, and enabling it does nothing more.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LevelCounter : MonoBehaviour
{
	Text label;

	
	void Awake()
	{
		label = GetComponent<Text> ();
	}

	void OnEnable()
	{
	}
}

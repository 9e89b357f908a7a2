/*
 * Caches the Text label on the same object in Awake; RequireComponent makes sure that Text exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TargetScoreCounter : MonoBehaviour
{
	#region Component

	Text label;

	#endregion

	#region Implementtion

	void Awake ()
	{
		label = GetComponent<Text>();
    }

    void OnEnable()
	{
    }
	#endregion
}

/*
 * Component whose only method, LateUpdate, is empty, so it changes nothing.
 */
using UnityEngine;

public class BackgroundScaler : MonoBehaviour 
{
	void LateUpdate() {
	}
}

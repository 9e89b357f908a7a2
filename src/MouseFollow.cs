using UnityEngine;

/// <summary>
/// Keeps this object (the wand cursor) under the pointer while it is enabled.
/// </summary>
public class MouseFollow : MonoBehaviour {

	void Update ()
	{
		Vector3 point = Camera.main ? Camera.main.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
		point.z = transform.position.z;
		transform.position = point;
	}
}

/*
 * Holds visibleMask targets and can show or hide all direct child objects of this transform
 * together.
 */
using UnityEngine;

public class ModeMask : MonoBehaviour
{
	public FieldTarget[] visibleMask;

	private void OnEnable()
	{
	}

	void SetVisible(bool v){
		foreach(Transform t in transform){
			t.gameObject.SetActive(v);
		}
	}
}

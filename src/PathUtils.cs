/*
 * Draws the path through the assigned transforms as editor gizmos using iTween.
 */
using UnityEngine;

public class PathUtils : MonoBehaviour {
	public Transform[] path;

	void OnDrawGizmos() {
		iTween.DrawPath(path);
	}

	void Start () {
		
	}
	
}

using UnityEngine;

public class Test : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns one degree about negative Z every frame, so spin speed follows frame rate.
		transform.Rotate(new Vector3(0,0,-1));
	}
}

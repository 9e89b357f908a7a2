using UnityEngine;

public class Test1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Five degrees per frame; at 60 frames per second that is 300 degrees a second.
		transform.Rotate(new Vector3(0,0,-5));
	}
}

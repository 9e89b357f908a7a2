using UnityEngine;

public class TimeGame : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Records the level-load time at this object's Awake, shared through a static field.
        TimeToAdd = Time.timeSinceLevelLoad;
	}
	
    public static float TimeToAdd = 0;

}

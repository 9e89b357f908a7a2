/*
 * Calls Messenger.Cleanup after each level load and whenever this component is disabled.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
    private void Awake() {
        
    }
	public void OnLevelWasLoaded (int unused) {
		Messenger.Cleanup ();
	}
	void OnDisable() {
		Messenger.Cleanup ();
	}
}

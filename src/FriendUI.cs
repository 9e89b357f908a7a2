/*
 * Passes the clicked friend's name to UIServer. It unchecks the invite when this Toggle reads on
 * and checks it otherwise.
 */
using UnityEngine;

public class FriendUI : MonoBehaviour 
{
	void Start () 
	{	
	
	}

	public void OnClick_Check(GameObject go)
	{
		if (GetComponent<UnityEngine.UI.Toggle> ().isOn) {
			UIServer.main.OnClick_UncheckInvite (go.name);
		} else {
			UIServer.main.OnClick_CheckInvite (go.name);
		}
	}
}

/*
 * Refreshes each achievement child through FieldAchievement when enabled, and on a claim click
 * uses the clicked object's name as the id, claims it, plays a sound and refreshes that object.
 */
using UnityEngine;

public class AchievementUI : MonoBehaviour 
{
	public GameObject parentAchieve;

	void OnEnable()
	{
		for (int i = 0; i < parentAchieve.transform.childCount; i++) 
		{
			Transform achi = parentAchieve.transform.GetChild(i);
			FieldAchievement.main.UpdateState(achi.gameObject);
		}
	}

	public void Claim_OnClick(GameObject go)
	{
		// A name that is not a number, or is outside the short range, throws here before anything
		// is claimed.
		int id = short.Parse(go.name);
		FieldAchievement.main.Claim (id);
		UIServer.main.OnSound ();
		FieldAchievement.main.UpdateState (go);
	}

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}

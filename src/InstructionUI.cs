using UnityEngine;

public class InstructionUI : MonoBehaviour 
{
	void Start () 
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "SetInstruction");
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// Called through NotificationCenter with the text under "1"; registration in Start
	/// misses earlier posts.
	/// </summary>
	public void SetInstruction(Notification receivedData)
	{
		 GetComponent<UnityEngine.UI.Text>().text=(string) receivedData.data["1"];
	}
}

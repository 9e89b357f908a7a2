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
	/// Called through NotificationCenter with the text as its argument; registration in Start
	/// misses earlier posts.
	/// </summary>
	public void SetInstruction(string receivedData)
	{
		 GetComponent<UnityEngine.UI.Text>().text=(string) receivedData;
	}
}

/*
 * Forwards a buy click to the UIControl on the object named Canvas, looked up again on every
 * click.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour 
{
	void Start () 
	{
	
	}

	public void OnClick(GameObject Go)
	{
		GameObject.Find ("Canvas").GetComponent<UIControl>().OnClick_BuyItem (Go);
	}

	void Update () 
	{
	
	}
}

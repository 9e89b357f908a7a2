/*
 * Registers for "updateWand", which UIControl posts for booster type 3, and forwards the
 * notification to updateNumber.
 */
using UnityEngine;

public class UpdateNumberWand : NumberBoosterUI
{
    // Use this for initialization
    public override void Awake()
    {
        
        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateWand");
    }

	public void updateWand (Notification receivedData)
	{
		updateNumber(receivedData);   
	}
}

/*
 * Registers for "updateFreeMove", which UIControl posts for booster type 2, and forwards the
 * notification to updateNumber.
 */
using UnityEngine;

public class UpdateNumberFreeMove : NumberBoosterUI
{
    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateFreeMove");
    }

    public void updateFreeMove(Notification receivedData)
    {
        updateNumber(receivedData);
    }
}

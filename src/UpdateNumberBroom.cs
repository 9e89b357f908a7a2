/*
 * Registers for "updateBroom", which UIControl posts for booster type 10, and forwards the
 * notification to updateNumber.
 */
using UnityEngine;

public class UpdateNumberBroom : NumberBoosterUI
{
    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateBroom");
    }

    public void updateBroom(Notification receivedData)
    {
        updateNumber(receivedData);
    }
}

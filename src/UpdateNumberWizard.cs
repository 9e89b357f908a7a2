/*
 * Registers for "updateWizard", which UIControl posts for booster type 4, forwards it to
 * updateNumber and logs a warning.
 */
using UnityEngine;

public class UpdateNumberWizard : NumberBoosterUI
{
    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateWizard");
    }

    public void updateWizard(Notification receivedData)
    {
        updateNumber(receivedData);
        Debug.LogWarning("updateWizard");
    }
}

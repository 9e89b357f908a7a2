/*
 * Registers for "updateCombo", which UIControl posts for booster type 5 with the new count.
 */
using UnityEngine;

public class UpdateNumberCombo : NumberBoosterUI
{

    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateCombo");
    }

    public void updateCombo(Notification receivedData)
    {
        // Passes 1 to DisableAddObject, not the shop type 5, before updating the displayed number.
        int boosterId = 1;
        FindObjectOfType<LevelInfoUI>().DisableAddObject(boosterId);
        updateNumber(receivedData);
    }
}

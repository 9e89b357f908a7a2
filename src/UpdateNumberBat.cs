/*
 * Registers for "updateBat", which UIControl posts for booster type 6 with the new count.
 */
using UnityEngine;

public class UpdateNumberBat : NumberBoosterUI
{
    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateBat");
    }

    public void updateBat(Notification receivedData)
    {
        // Passes 2 to DisableAddObject, not the shop type 6, before updating the displayed number.
        int boosterId = 2;
        FindObjectOfType<LevelInfoUI>().DisableAddObject(boosterId);
        updateNumber(receivedData);
    }
}

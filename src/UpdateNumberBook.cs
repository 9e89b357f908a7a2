/*
 * Registers for "updateBook", which UIControl posts for booster type 1 with the new count.
 */
using UnityEngine;

public class UpdateNumberBook : NumberBoosterUI
{

    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        NotificationCenter.DefaultCenter.AddObserver(this, "updateBook");
    }

    public void updateBook(Notification receivedData)
    {
        // Passes 0 to DisableAddObject, not the shop type 1, and then logs a warning after
        // updating the number.
        int boosterId = 0;
        FindObjectOfType<LevelInfoUI>().DisableAddObject(boosterId);
        updateNumber(receivedData);
        Debug.LogWarning("updateBook");
    }
}

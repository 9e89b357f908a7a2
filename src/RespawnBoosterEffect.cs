/*
 * Flies a booster effect to a slot. Move stores the slot and powerup and tweens the object there
 * linearly over lobTime. When the tween completes, iTween calls CleanUp, which plays the heart
 * particles, adds the powerup at that slot and destroys the object one second later.
 */
using UnityEngine;

public class RespawnBoosterEffect : MonoBehaviour
{
    public GameObject core;
    public GameObject heart;
    private Vector3 targetPosition;
    private Slot s;
    private Powerup p;

    float lobHeight = 4.0f;
    float lobTime = 0.5f;

    void Awake()
    {
        heart.GetComponent<ParticleSystem>().Stop();
    }

    public void Move(Slot slot, Powerup powerup)
    {
        targetPosition = slot.transform.position;
        s = slot;
        p = powerup;
        iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "time", lobTime,
                                              "easeType", iTween.EaseType.linear, "onComplete", "CleanUp"));
    }

    void CleanUp()
    {
        Debug.LogWarning("CleanUp");
        heart.GetComponent<ParticleSystem>().Play();
        FieldAssistant.main.AddPowerup(s.x, s.y, p);
        Destroy(gameObject, 1);
    }
}

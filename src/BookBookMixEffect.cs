/*
 * Runs the book-plus-book mix as a coroutine started from Start. Once the chip sits in a slot and
 * the session allows waiting, it scores 6000 and spawns a BlackHole effect. It then crushes
 * enemies, blocks and webs on every slot of the field, plus ice and the chip wherever a chip
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BookBookMixEffect : BombMixEffect {
    public Powerup targetBomb;
    private Vector3 basePosition;

    private void Start() {
        basePosition = GameObject.Find("basePosition").transform.position;
        StartCoroutine(MixEffect());
    }
    IEnumerator MixChipFunction() {
        yield return 0;
    }

    IEnumerator MixEffect() {
        yield return 0;
        Chip chip = GetChip();
        while (chip.parentSlot == null) yield return 0;
        chip.parentSlot.slot.gravity = true; sideSlot.gravity = true;
        transform.position = chip.parentSlot.transform.position;

        while (!SessionAssistant.main.CanIWait()) yield return 0;
        SessionAssistant.main.matching++;

        SessionAssistant.main.ShowEmotional("BookBook");
        chip.parentSlot.slot.SetScore(6000, 1);

        GameObject e = ContainAssistant.main.GetItem("BlackHole");
        e.transform.position = transform.position;
        // The BlackHole object is removed five seconds after it appears.
        Destroy(e, 5);
        AudioAssistant.Shot("BlackHole");
        Dictionary<string, Slot> target = FieldAssistant.main.slots;
        yield return new WaitForSeconds(0.2f);
        SessionAssistant.main.eventCount++;
        foreach (var s in target) {
            // The Unity bool check skips entries whose slot is null or destroyed.
            if (s.Value) CrushSlot(s.Value);
        }
        yield return new WaitForSeconds(2.0f);
        SessionAssistant.main.matching--;


        destroingLock = false;
        DestroyChipFunction();
    }

    void CrushSlot(Slot s) {
        if (s) {
            int sx = s.x;
            int sy = s.y;
            FieldAssistant.main.EnemyCrush(sx, sy, false);
            FieldAssistant.main.BlockCrush(sx, sy, true);
            FieldAssistant.main.WebCrushOne(sx, sy);
            // Ice and the chip are only touched when the slot holds a chip.
            if (s.GetChip()) {
                FieldAssistant.main.IceCrush(sx, sy);
                s.GetChip().DestroyChipInMix();
            }
        }
    }
}

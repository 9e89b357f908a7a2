/*
 * Frozen chips with the inherited id only lose their ice, while every other chip with that id
 * becomes the targetBomb powerup. All the powerups are destroyed together after a 0.5 second
 * pause. The effect scores 2700 at the mix cell, then crushes the enemy, block, web and ice there
 * before the base class finishes the chip.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FireBookMixEffect : BombMixEffect {
    public Powerup targetBomb;

    private void Start() {
        StartCoroutine(MixEffect());
    }
    IEnumerator MixEffect() {
        yield return 0;
        Chip chip = GetChip();
        while (chip.parentSlot == null) yield return 0;
        transform.position = chip.parentSlot.transform.position;
        chip.parentSlot.slot.SetScore(2700, 1);

        while (!SessionAssistant.main.CanIWait()) yield return 0;
        SessionAssistant.main.matching++;

        SessionAssistant.main.ShowEmotional("FireBook");
        AudioAssistant.Shot("BookBombCrush");
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        // Both queries read c.parentSlot.slot, so every chip found is expected to be placed in a
        // slot.
        Chip[] allChips = FindObjectsOfType<Chip>().Where(c => (c.id == id) && (!c.parentSlot.slot.GetIce())).ToArray();
        Chip[] allIceChips = FindObjectsOfType<Chip>().Where(c => (c.id == id) && (c.parentSlot.slot.GetIce())).ToArray();
        var target = new List<Chip>(allChips);

        foreach (var item in allIceChips) {
            item.CrushIce();
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < target.Count; i++) {
            if (target[i].parentSlot == null) continue;
            int x = target[i].parentSlot.slot.x;
            int y = target[i].parentSlot.slot.y;
            // Replacing the entry makes the detonation loop target the new powerup.
            target[i] = FieldAssistant.main.AddPowerup(x, y, targetBomb);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        SessionAssistant.main.eventCount++;
        chip.parentSlot.slot.gravity = true; sideSlot.gravity = true;
        for (int i = 0; i < target.Count; i++) {
            if (target[i]) target[i].DestroyChip();
        }

        yield return new WaitForSeconds(0.3f);
        SessionAssistant.main.matching--;
        

        // sx and sy hold the mix cell as read before any conversion.
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, false);
        FieldAssistant.main.WebCrushOne(sx, sy);
        destroingLock = false;
        FieldAssistant.main.IceCrush(sx, sy);
        DestroyChipFunction();
    }
}

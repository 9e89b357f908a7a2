/*
 * Turns one randomly chosen chip of each colour id into the targetBomb powerup, drawing a
 * lightning arc to each, then detonates them one at a time. The coroutine waits for the chip's
 * slot and for CanIWait. It keeps the session matching counter raised for the whole sequence and
 * hands back to the base class once done.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class ColorMixEffect : BombMixEffect {
    public Powerup targetBomb;

    private void Start() {
        StartCoroutine(MixEffect());
    }
    IEnumerator MixEffect() {
        yield return 0;
        Chip chip = GetChip();
        while (chip.parentSlot == null) yield return 0;
        transform.position = chip.parentSlot.transform.position;

        while (!SessionAssistant.main.CanIWait()) yield return 0;
        SessionAssistant.main.matching++;

        AudioAssistant.Shot("BookBombCrush");
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.WebCrush(sx, sy);

        SimpleChip[] allChips = (SimpleChip[])FindObjectsOfType(typeof(SimpleChip));
        var sorted = new System.Collections.Generic.List<SimpleChip>[6];
        int[] count = new int[6];
        foreach (var item in allChips) {
            // Chips already being destroyed are left out of the draw.
            if (item.chip.destroing) continue;

            // Ids index six-element arrays, so only ids 0 to 5 are expected here.
            count[item.chip.id]++;
            if (sorted[item.chip.id] == null) sorted[item.chip.id] = new System.Collections.Generic.List<SimpleChip>();
            sorted[item.chip.id].Add(item);
        }
        var target = new System.Collections.Generic.List<Chip>();
        for (int i = 0; i < 6; i++) {
            // Colours with no live chip are skipped: if only ids 0, 2 and 5 remain, three chips
            // are converted.
            if (sorted[i] != null && sorted[i].Count > 0)
                target.Add(sorted[i][UnityEngine.Random.Range(0, sorted[i].Count)].chip);
        }
        for (int i = 0; i < target.Count; i++) {
            if (!target[i].parentSlot) continue;
            int x = target[i].parentSlot.slot.x;
            int y = target[i].parentSlot.slot.y;
            // The list entry is replaced by the new powerup, so the later loop destroys the
            // powerup rather than the old chip.
            target[i] = FieldAssistant.main.AddPowerup(x, y, targetBomb);
            Lightning.CreateLightning(3, transform, target[i].transform, Chip.colors[target[i].id]);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
        SessionAssistant.main.eventCount++;
        for (int i = 0; i < target.Count; i++) {
            if (target[i]) target[i].DestroyChip();
            yield return new WaitForSeconds(0.2f);
        }


        yield return new WaitForSeconds(0.4f);
        SessionAssistant.main.matching--;
        destroingLock = false;
        DestroyChipFunction();
    }

}

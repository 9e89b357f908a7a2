/*
 * Converts every chip matching the inherited id into the targetBomb powerup and detonates them
 * together. Same-id chips on iced slots are only freed from ice, not converted. After the
 * detonations, the enemy, block and web at the original mix cell are crushed, the destroy lock is
 * cleared and the base class finishes the chip.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrystalBookMixEffect : BombMixEffect {
    public Powerup targetBomb;
    private List<Chip> crystalBombs;
    private bool readyExplore;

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

        SessionAssistant.main.ShowEmotional("CrystalBook");

        AudioAssistant.Shot("BookBombCrush");
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        // Each chip is expected to have a parentSlot with a slot; the two queries split same-id
        // chips by whether their slot has ice.
        Chip[] allChips = FindObjectsOfType<Chip>().Where(c => (c.id == id) && (!c.parentSlot.slot.GetIce())).ToArray();
        Chip[] allIceChips = FindObjectsOfType<Chip>().Where(c => (c.id == id) && (c.parentSlot.slot.GetIce())).ToArray();
        var target = new List<Chip>(allChips);

        foreach (var item in allIceChips) {
            item.CrushIce();
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < target.Count; i++) {
            // A chip that has left its slot keeps its list entry unchanged.
            if (target[i].parentSlot == null) continue;
            int x = target[i].parentSlot.slot.x;
            int y = target[i].parentSlot.slot.y;
            target[i] = FieldAssistant.main.AddPowerup(x, y, targetBomb);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        // Gravity is switched back on only after the 0.5 second pause, just before the powerups go
        // off.
        chip.parentSlot.slot.gravity = true; sideSlot.gravity = true;
        SessionAssistant.main.eventCount++;
        for (int i = 0; i < target.Count; i++) {
            
            // All powerups are destroyed in the same frame, with no delay between them.
            if(target[i]) target[i].DestroyChip();
        }

        yield return new WaitForSeconds(0.3f);
        SessionAssistant.main.matching--;

        // sx and sy were read before the conversions, so these crushes hit the cell where the mix
        // started.
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, false);
        FieldAssistant.main.WebCrushOne(sx, sy);
        destroingLock = false;
        DestroyChipFunction();
    }
    IEnumerator DestroyAllCrystal() {
        while (destroingLock) yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(1f);
        GetChip().parentSlot.slot.gravity = true; sideSlot.gravity = true;
        SessionAssistant.main.matching++;
        for (int i = 0; i < crystalBombs.Count; i++) {
            if (crystalBombs[i]) crystalBombs[i].DestroyChip();
        }

        yield return new WaitForSeconds(0.3f);
        SessionAssistant.main.matching--;
        DestroyChipFunction();
    }
}

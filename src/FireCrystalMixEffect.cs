/*
 * Blasts eight rays, horizontal, vertical and diagonal, out to eight cells from the mix cell,
 * after scoring 1900 and waiting for CanIMatch. All crushes happen in one frame, then particles
 * play. After a one-second pause, the coroutine waits for the animation, restores gravity and
 * hands back to the base class.
 */
using UnityEngine;
using System.Collections;


public class FireCrystalMixEffect : BombMixEffect {
    private void Start() {
        StartCoroutine(MixEffect());
    }

    IEnumerator MixEffect() {
        yield return 0;
        Chip chip = GetChip();
        while (chip.parentSlot == null) yield return 0;
        transform.position = chip.parentSlot.transform.position;
        chip.parentSlot.slot.SetScore(1900, 1);

        while (!SessionAssistant.main.CanIMatch()) yield return 0;
        SessionAssistant.main.matching++;
        AudioAssistant.Shot("FireCrystalCombo");
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        yield return new WaitForSeconds(0.1f);
        SessionAssistant.main.ShowEmotional("FireCrystal");
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.WebCrushOne(sx, sy);
        // i runs from 1 to 8 across eight directions, so 64 cells are crushed; from sx = 2 the
        // leftward rays reach x = -6, which Crush still passes to BlockCrush and WebCrushOne.
        for (int i = 1; i < 9; i++) {
            Crush(sx + i, sy + i);
            Crush(sx + i, sy);
            Crush(sx + i, sy - i);
            Crush(sx, sy + i);
            Crush(sx, sy - i);
            Crush(sx - i, sy + i);
            Crush(sx - i, sy);
            Crush(sx - i, sy - i);
        }
        GetComponent<ParticleControl>().play();

        yield return new WaitForSeconds(1f);
        SessionAssistant.main.matching--;
        while (GetComponent<Animation>().isPlaying) yield return 0;
        chip.parentSlot.slot.gravity = true; sideSlot.gravity = true;
        destroingLock = false;
        FieldAssistant.main.IceCrush(sx, sy);
        DestroyChipFunction();
    }

    private void Crush(int x, int y) {
        Slot s = FieldAssistant.main.GetSlot(x, y);
        FieldAssistant.main.BlockCrush(x, y, false);
        FieldAssistant.main.WebCrushOne(x, y);
        // Ice is crushed before the enemy check and the chip's own destruction.
        if (s && s.GetChip()) {
            FieldAssistant.main.IceCrush(x, y);
            if (s.GetChip().id >= 0)
                FieldAssistant.main.EnemyCrush(x, y, true);
            else
                FieldAssistant.main.EnemyCrush(x, y, false);
            s.GetChip().DestroyChip();
        }
    }
}

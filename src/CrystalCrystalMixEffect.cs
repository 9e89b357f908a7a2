/*
 * Clears a three-wide cross centred on the mix cell. After CanIMatch allows it, the coroutine
 * plays the animation and sound and crushes the centre cell. It then sweeps three columns from row
 * 8 down to row 0 and three rows from column 0 to 8, one line every 0.2 seconds, while iTween
 * moves the core object along each sweep. It waits for the animation to end before restoring
 * gravity and handing back to the base class.
 */
using System.Collections;
using UnityEngine;

public class CrystalCrystalMixEffect : BombMixEffect {
    int sx, sy;
    public GameObject core, coreVer;
    private Vector3 firstPos;
    private void Start() {
        firstPos = core.transform.position;
        StartCoroutine(MixEffect());
    }
    IEnumerator MixEffect() {
        yield return 0;
        Chip chip = GetChip();
        while (chip.parentSlot == null) yield return 0;
        transform.position = chip.parentSlot.transform.position;
        chip.parentSlot.slot.SetScore(2400, 1);

        while (!SessionAssistant.main.CanIMatch()) yield return 0;
        SessionAssistant.main.matching++;
        SessionAssistant.main.ShowEmotional("CrystalCrystal");
        GetComponent<Animation>().Play();
        AudioAssistant.Shot("RollingSphere");
        sx = chip.parentSlot.slot.x;
        sy = chip.parentSlot.slot.y;
        yield return new WaitForSeconds(0.3f);
        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.IceCrush(sx, sy);
        FieldAssistant.main.WebCrush(sx, sy);

        firstPos = chip.transform.position;
        // The core starts 10 units above the chip and is sent 10 units below it over 10 seconds.
        core.transform.position = firstPos + new Vector3(0, 10, 0);
        iTween.MoveTo(core, iTween.Hash("position", new Vector3(0, -10, 0) + firstPos, "time", 10));
        // Nine steps at 0.2 seconds take 1.8 seconds; near an edge, such as sx = 0, column -1 is
        // also passed to Crush.
        for (int i = 8; i >= 0; i--) {
            Crush(sx - 1, i);
            Crush(sx, i);
            Crush(sx + 1, i);
            yield return new WaitForSeconds(0.2f);
        }

        core.transform.position = new Vector3(-10, 0, 0) + firstPos;
        iTween.MoveTo(core, iTween.Hash("position", new Vector3(10, 0, 0) + firstPos, "time", 10));
        // The centre (sx, sy) and its neighbours lie in both sweeps, so those cells are crushed
        // twice.
        for (int i = 0; i < 9; i++) {
            Crush(i, sy - 1);
            Crush(i, sy + 1);
            Crush(i, sy);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.2f);
        SessionAssistant.main.matching--;
        while (GetComponent<Animation>().isPlaying) yield return 0;
        chip.parentSlot.slot.gravity = true; sideSlot.gravity = true;
        destroingLock = false;
        FieldAssistant.main.IceCrush(sx, sy);
        DestroyChipFunction();
    }

    /// <summary>
    /// Block and web are crushed even when GetSlot finds no slot at (x, y); enemy, ice and chip are
    /// crushed only when a chip is there.
    /// </summary>
    void Crush(int x, int y) {
        Slot s = FieldAssistant.main.GetSlot(x, y);
        FieldAssistant.main.BlockCrush(x, y, false);
        FieldAssistant.main.WebCrushOne(x, y);
        if (s && s.GetChip()) {
            if (s.GetChip().id >= 0)
                FieldAssistant.main.EnemyCrush(x, y, true);
            else
                FieldAssistant.main.EnemyCrush(x, y, false);
            FieldAssistant.main.IceCrush(x, y);
            s.GetChip().DestroyChip();
        }

    }

    bool CheckTarget(int x, int y) {
        if (x == sx) return true;
        if (y == sy) return true;
        if ((x - y) == (sx - sy)) return true;
        if ((x + y) == (sx + sy)) return true;
        return false;
    }
}

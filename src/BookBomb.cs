/*
 * A Unity component that makes a chip a book bomb. On Awake it tags the chip, stores the session
 * event count, reports the new book and plays a sound. Its coroutines clear the bomb's own cell
 * and then strike every chip with a chosen id with lightning, crushing the obstacles under each
 * one. The matching property keeps a counter on SessionAssistant raised during each coroutine's
 * active phase. Each coroutine ends by waiting for the chip's animation and then destroying the
 * game object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BookBomb : MonoBehaviour {

    Chip chip;
    int birth;
    public Color color;

    bool mMatching;
    /// <summary>
    /// The counter changes only on a real transition, so setting true twice adds just one, and
    /// several bombs can add to the same shared count.
    /// </summary>
    bool matching {
        get {
            return mMatching;
        }
        set {
            if (value == mMatching) {
                return;
            }
            mMatching = value;
            if (mMatching) {
                SessionAssistant.main.matching++;
            } else {
                SessionAssistant.main.matching--;
            }
        }
    }

    /// <summary>
    /// If the object is destroyed partway through a coroutine, this still releases its share of the
    /// counter. It does nothing when matching is already false.
    /// </summary>
    void OnDestroy() {
        matching = false;
    }

    void Awake () {
        chip = GetComponent<Chip>();
        chip.chipType = "BookBomb";
        birth = SessionAssistant.main.eventCount;

        FieldAchievement.main.UpdateCreatedBook();
        AudioAssistant.Shot("MagicBookCreation");
    }
    
    /// <summary>
    /// This and MixChipFunction differ only in how long matching stays raised: 0.1 seconds here and
    /// 5 seconds there.
    /// </summary>
    IEnumerator EatChipFunction() {
        UnityEngine.Debug.Log("Receiver eatChip");
        matching = true;

        yield return new WaitForSeconds(0.1f);
        matching = false;

        chip.ParentRemove();
        while (GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        Destroy(gameObject);
    }

    IEnumerator MixChipFunction() {
        UnityEngine.Debug.Log("Receiver eatChip");
        matching = true;

        yield return new WaitForSeconds(5);
        matching = false;

        chip.ParentRemove();
        while (GetComponent<Animation>().isPlaying) {
            yield return 0;
        }
        Destroy(gameObject);
    }

    IEnumerator DestroyChipFunction() {
        matching = true;

        UnityEngine.Debug.Log("Delete Book bomb-2");

        chip.PlayAnimation("bookopen");

        AudioAssistant.Shot("Thunders");

        chip.parentSlot.slot.SetScore(500, 1);


        int width = FieldAssistant.main.field.width;
        int height = FieldAssistant.main.field.height;
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        UnityEngine.Debug.Log("Delete Book bomb-1");

        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.WebCrush(sx, sy);

        // The first try uses an id from 0 to 5, since the integer Random.Range excludes its
        // maximum. If no chip has that id, up to 20 retries draw from 0 to chipCount minus one.
        // After 20 misses allChips stays empty, so nothing is struck.
        int id = Random.Range(0, 6);
        int count = 0;
        Chip[] allChips = FindObjectsOfType<Chip>().Where(c => c.id == id).ToArray();
        while (allChips.Length == 0 && count < 20) {
            id = Random.Range(0, FieldAssistant.main.field.chipCount);
            allChips = FindObjectsOfType<Chip>().Where(c => c.id == id).ToArray();
            count++;
        }
        for (int i = 0; i < allChips.Length; i++) {
            Lightning.CreateLightning(3, transform, allChips[i].transform, color);
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < allChips.Length; i++) {
            // A target may have lost its slot during the 0.3 second wait, and this check skips it.
            // DestroyChip acts on whatever chip the slot holds now.
            if (allChips[i].parentSlot) {
                Slot s = allChips[i].parentSlot.slot;
                int x = s.x;
                int y = s.y;

                FieldAssistant.main.BlockCrush(x, y, true);
                FieldAssistant.main.WebCrush(x, y);
                FieldAssistant.main.IceCrush(x, y);
                FieldAssistant.main.EnemyCrush(x, y, true);
                s.GetChip().DestroyChip();
            }
        }


        yield return new WaitForSeconds(1.0f);

        // matching is released only after a further 1 second, so the shared counter covers the
        // whole strike.
        matching = false;

        chip.ParentRemove();

        UnityEngine.Debug.Log("Delete Book bomb0");

        while (GetComponent<Animation>().isPlaying) {
            yield return 0;
        }

        UnityEngine.Debug.Log("Delete Book bomb1");

        // The bomb's cell uses sx and sy, captured before ParentRemove detached the chip.
        FieldAssistant.main.IceCrush(sx, sy);

        Destroy(gameObject);
    }



    /// <summary>
    /// The target id comes from the caller, so unlike DestroyChipFunction there is no random draw
    /// and no retry.
    /// </summary>
    IEnumerator DestroyBookType(int id) {

        UnityEngine.Debug.Log("Delete Book bomb-3");
        matching = true;

        UnityEngine.Debug.Log("Delete Book bomb-2");

        chip.PlayAnimation("bookopen");

        AudioAssistant.Shot("Thunders");

        // The score multiplier is capped at 2, so an amountScore of 5 gives 2 and an amountScore
        // of 1 gives 1.
        int amount = Mathf.Min(SessionAssistant.main.amountScore, 2);
        chip.parentSlot.slot.SetScore(500, amount);


        int width = FieldAssistant.main.field.width;
        int height = FieldAssistant.main.field.height;
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        FieldAssistant.main.EnemyCrush(sx, sy, true);
        FieldAssistant.main.BlockCrush(sx, sy, true);
        FieldAssistant.main.WebCrush(sx, sy);
        // The chip is detached here, before the strike, while DestroyChipFunction detaches it only
        // after the strike's waits.
        chip.ParentRemove();

        Chip[] allChips = FindObjectsOfType<Chip>().Where(c => c.id == id).ToArray();
        for (int i = 0; i < allChips.Length; i++) {
            Lightning.CreateLightning(3, transform, allChips[i].transform, color);
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < allChips.Length; i++) {
            if (allChips[i].parentSlot) {
                Slot s = allChips[i].parentSlot.slot;
                int x = s.x;
                int y = s.y;

                FieldAssistant.main.EnemyCrush(x, y, true);
                FieldAssistant.main.BlockCrush(x, y, true);
                FieldAssistant.main.IceCrush(x, y);
                FieldAssistant.main.WebCrush(x, y);
                s.GetChip().DestroyChip();
            }
        }


        yield return new WaitForSeconds(1.0f);

        matching = false;

        UnityEngine.Debug.Log("Delete Book bomb0");

        while (GetComponent<Animation>().isPlaying) {
            yield return 0;
        }

        UnityEngine.Debug.Log("Delete Book bomb1");

        FieldAssistant.main.IceCrush(sx, sy);

        Destroy(gameObject);
    }
    
}

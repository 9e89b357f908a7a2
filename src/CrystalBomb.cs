/*
 * Drives a crystal chip that explodes in two stages around its slot. Awake tags the chip and
 * starts SecondDestroy, which idles until DestroyCrystal has run the first blast and set readyDie.
 * The second blast then waits two seconds, and until the chip stops moving, before it crushes the
 * slot and its neighbours again and destroys the object. Both stages raise the shared
 * SessionAssistant.main.matching counter while busy and lower it afterwards.
 * AnimationAssistant.main.swaping stays true from the first blast until the second finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalBomb : MonoBehaviour
{
    private Chip chip;
    private int birth;
    private bool mMatching;
    private bool dele;
    private bool wait;
    private bool flag;
    private bool readyDie;
    private float timeOut = 2f;
    private float time_ = 2f;

    /// <summary>
    /// Mirrors the flag into the shared SessionAssistant.main.matching counter. Only a real change
    /// adds or removes one, so setting the same value twice leaves the counter unchanged.
    /// </summary>
    private bool matching
    {
        get
        {
            return mMatching;
        }
        set
        {
            if (value == mMatching)
            {
                return;
            }
            mMatching = value;
            if (mMatching)
            {
                SessionAssistant.main.matching += 1;
            }
            else
            {
                SessionAssistant.main.matching -= 1;
            }
        }
    }


    private void OnDestroy()
    {
        // Gives back any count still held when the object is destroyed in the middle of a
        // coroutine. If the flag is already false, nothing changes.
        matching = false;
    }

    private void Awake()
    {
        chip = GetComponent<Chip>();
        chip.chipType = "CrystalBomb";
        birth = SessionAssistant.main.eventCount;
        AudioAssistant.Shot("CrystalBallCreation");
        // Starts at once but only polls every 0.1 s until DestroyCrystal sets readyDie, so the
        // crystal stays inert until it is triggered.
        StartCoroutine(SecondDestroy());
    }

    private System.Collections.IEnumerator EatChipFunction()
    {
        Debug.Log("Receiver eatChip");
        // Holds one matching count for 0.1 s, detaches the chip from its slot, then waits for any
        // playing animation before destroying the object.
        matching = true;
        yield return new WaitForSeconds(0.1f);
        matching = false;
        chip.ParentRemove();
        while (GetComponent<Animation>().isPlaying == true)
        {
            yield return 0;
        }
        Destroy(gameObject);
    }

    private System.Collections.IEnumerator MixChipFunction()
    {
        Debug.Log("Receiver eatChip");
        // Same as EatChipFunction, except that it plays Minimizing and holds the count for 5 s.
        matching = true;
        GetComponent<Animation>().Play("Minimizing");
        yield return new WaitForSeconds(5.0f);
        matching = false;
        chip.ParentRemove();
        while (GetComponent<Animation>().isPlaying == true)
        {
            yield return 0;
        }
        Destroy(gameObject);
    }

    private System.Collections.IEnumerator DestroyCrystal()
    {
        // Once readyDie is set, further calls exit at once, so the first stage does not repeat
        // after it has completed.
        if (readyDie == true)
        {
            yield break;
        }
        // A crystal with no slot is removed without any blast.
        if (!chip.parentSlot)
        {
            chip.destroing = true;
            Destroy(gameObject);
            yield break;
        }
        // Index 8 of the chip's colour list is the crush animation; for example, id 0 plays
        // "redcrush".
        chip.PlayAnimation(Preference.AnimationNames[chip.id][8], true);
        GetComponent<Animation>().Play("CrystalWait");
        AnimationAssistant.main.swaping = true;
        // Raised directly rather than through the matching property, and lowered by hand near the
        // end of this coroutine.
        SessionAssistant.main.matching += 1;
        GetComponent<ParticleControl>().play();
        AudioAssistant.Shot("CrystalBall");
        // The coordinates are saved before the wait; the crush calls after it use these saved
        // values.
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        yield return new WaitForSeconds(0.3f);
        // Re-checked after the wait because the chip may have lost its slot in the meantime.
        if (chip.parentSlot && chip.parentSlot.slot)
        {
            FieldAssistant.main.WebCrush(sx, sy);
            FieldAssistant.main.IceCrush(sx, sy);
            foreach (KeyValuePair<Side, Slot> pair in chip.parentSlot.slot.nearSlot)
            {
                NeighborMustDie(pair.Value);
            }
        }
        yield return new WaitForSeconds(0.1f);
        SessionAssistant.main.matching -= 1;
        timeOut = Time.time;
        // Releases the polling loop in SecondDestroy.
        readyDie = true;
    }

    private System.Collections.IEnumerator SecondDestroy()
    {
        while (readyDie == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Gives the crystal a negative id, which the id >= 0 checks in NeighborMustDie treat
        // differently from colour chips.
        chip.id = -1;
        chip.destroing = false;
        // If the slot was lost during the first stage, the object goes at once and swaping is
        // cleared here, since the normal path that clears it is skipped.
        if (!chip.parentSlot)
        {
            Destroy(gameObject);
            AnimationAssistant.main.swaping = false;
            yield break;
        }
        // Waits a fixed 2 s and then until the chip has stopped moving, so the second blast
        // happens where the chip settled.
        yield return new WaitForSeconds(2.0f);
        while (chip.move)
        {
            yield return new WaitForSeconds(0.1f);
        }
        SessionAssistant.main.matching += 1;
        GetComponent<Animation>().Play("CrystalBump");
        GameObject o = ContainAssistant.main.GetItem("CrystalBump");
        o.transform.position = transform.position;
        // The second argument is amountScore capped at 2: an amountScore of 5 becomes 2, and 1
        // stays 1.
        int amount = Mathf.Min(SessionAssistant.main.amountScore, 2);
        chip.parentSlot.slot.SetScore(200, amount);
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        yield return new WaitForSeconds(0.1f);
        if (chip.parentSlot.slot)
        {
            FieldAssistant.main.WebCrush(sx, sy);
            FieldAssistant.main.IceCrush(sx, sy);
            foreach (KeyValuePair<Side, Slot> pair in chip.parentSlot.slot.nearSlot)
            {
                NeighborMustDie(pair.Value);
            }
        }
        // Detached only after the neighbour crushes, which read the chip's slot.
        chip.ParentRemove();
        yield return new WaitForSeconds(0.1f);
        AudioAssistant.Shot("CrystalBall2");
        SessionAssistant.main.matching -= 1;
        AnimationAssistant.main.swaping = false;
        // Lets the CrystalBump animation finish before the object is destroyed.
        while (GetComponent<Animation>().isPlaying == true)
        {
            yield return 0;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Crushes the enemy, block and web on a neighbouring slot. If that slot holds a chip, it
    /// crushes the enemy again (true for colour chips with id &gt;= 0, false otherwise), crushes
    /// ice and destroys the chip. A missing slot is skipped.
    /// </summary>
    private void NeighborMustDie(Slot s)
    {
        if (s)
        {
            int sx = s.x;
            int sy = s.y;
            FieldAssistant.main.EnemyCrush(sx, sy, false);
            FieldAssistant.main.BlockCrush(sx, sy, true);
            FieldAssistant.main.WebCrush(sx, sy);
            if (s.GetChip())
            {
                if (s.GetChip().id >= 0)
                {
                    FieldAssistant.main.EnemyCrush(sx, sy, true);
                }
                else
                {
                    FieldAssistant.main.EnemyCrush(sx, sy, false);
                }
                FieldAssistant.main.IceCrush(sx, sy);
                s.GetChip().DestroyChip();
            }
        }
    }
}

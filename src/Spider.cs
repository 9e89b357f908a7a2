/*
 * Moves the spider enemy. Active starts Jump while Enemy.Number is under 6, but only every third
 * call does anything. That call raises Enemy.Number, picks a weighted random neighbour, has the
 * neighbour slot eat the spider's chip and updates the field's enemy grid.
 */
using UnityEngine;
using System.Collections;

public class Spider : Enemy
{
    int ijump;
    public Spider()
    {

    }

    public override void Awake()
    {
        base.Awake();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override void Active()
    {
        if (Enemy.Number < 6)
        {
            StartCoroutine(Jump());
        }
    }

    IEnumerator Jump()
    {
        ijump++;
        Debug.Log("Jump");
        int r = Random.Range(0, 4);
        // Calls 1 and 2 return at once; call 3 resets ijump to 0 and continues.
        if (ijump < 3)
        {
            yield break;
        }
        else { ijump = 0; }

        Enemy.Number++;

        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot ? chip.parentSlot.slot : null;

        if (slot == null)
        {
            matching = false;
            yield break;
        }
        int rnd = 1;
        // 0-25 gives side 2, 26-50 side 4, 51-75 side 3 and 76-99 side 1.
        int number = UnityEngine.Random.Range(0, 100);

        if (number > 75)
        {
            rnd = 1;
        }
        else if (number > 50)
        {
            rnd = 3;
        }
        else if (number > 25)
        {
            rnd = 4;
        }
        else
        {
            rnd = 2;
        }

        Side side = (Side)rnd;
        int count = 0;

        // Up to 10 tries, cycling 1 to 4 through NextIndex. Sides are skipped if they have no
        // slot, no chip, ice, a blocking item or no gravity, or are more than one step away in y.
        while (count < 10)
        {
            if (!slot[side])
            {
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else if (!slot[side].GetChip() || slot[side].GetIce() || slot[side].GetBlockByItem() || !(slot[side].gravity))
            {
                Debug.Log(Mathf.Abs(slot[side].y - slot.y) + ":Jump far");
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else if (Mathf.Abs(slot[side].y - slot.y) > 1)
            { // Far
                Debug.Log(Mathf.Abs(slot[side].y - slot.y) + ":Jump far");
                rnd = NextIndex(rnd);
                side = (Side)rnd;
            }
            else
            {
                break;
            }
            count++;
        }

        if (count >= 10)
        {
            matching = false;
            yield break;
        }

        // A neighbour without gravity, or one holding a chip with a negative id, is not entered.
        if (!(slot[side].gravity) || slot[side].GetChip().id < 0)
        {
            matching = false;
            yield break;
        }

        slot[side].EatChip(chip);

        // The destination cell is marked 1 in the enemy grid and the old cell is cleared to 0.
        FieldAssistant.main.field.enemy[slot[side].x, slot[side].y] = 1;
        FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;

        yield return new WaitForSeconds(0.1f);
        matching = false;
    }

    int NextIndex(int rnd)
    {
        if (rnd >= 4)
        {
            return 1;
        }
        else { return rnd + 1; }
    }
}

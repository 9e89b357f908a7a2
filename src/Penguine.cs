/*
 * Moves the penguin enemy by swapping its chip with a random neighbour's chip when Active runs
 * while Enemy.Number is under 6. It does not raise that count itself.
 */
using UnityEngine;
using System.Collections;

public class Penguine : Enemy {

    public Penguine()
    {

    }

    public override void Awake()
    {
        base.Awake();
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
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;

        // The first side is any of 1 to 7 because the upper bound is exclusive; retries draw only
        // 1 to 3.
        int rnd = UnityEngine.Random.Range(1, 8);
        Side side = (Side)rnd;
        int count = 0;

        // At most ten attempts. A side is rejected if it has no slot, the neighbour has no chip or
        // has ice, or the penguin's own slot is blocked by an item.
        while (count < 10)
        {
            if (!slot[side])
            {
                rnd = UnityEngine.Random.Range(1, 4);
                side = (Side)rnd;
            }
            else if (!slot[side].GetChip() || slot[side].GetIce() || slot.GetBlockByItem())
            {
                rnd = UnityEngine.Random.Range(1, 4);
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

        Chip sideChip = slot[side].GetChip();
        slot[side].SetChip(chip);
        slot.SetChip(sideChip);

        yield return new WaitForSeconds(0.1f);
        matching = false;
    }

    void FindWay(int puX,int puY)
    {
        
    }
}

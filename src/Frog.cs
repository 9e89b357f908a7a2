/*
 * Runs the frog enemy's turn. Active first tries to eat a booster next to the frog. Otherwise,
 * while the shared Enemy.Number is under 5, it raises that count and either jumps toward the
 * nearest powerup or hops to a random neighbour. Each action is a coroutine that waits 0.3 s,
 * holds matching true while it changes the board, and sets it back to false before it ends.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class Frog : Enemy
{
    public Frog()
    {

    }

    public override void Awake()
    {
        base.Awake();
    }

    public void Eat()
    {

    }

    public override void Active()
    {
        // A chip with no parent slot has no neighbours to look up, so the turn is skipped.
        if (!chip.parentSlot)
        {
            return;
        }
        Slot slot = chip.parentSlot.slot;
        Side side = Side.Null;
        Chip nearChip = slot.GetBoosterNear(out side);

        // Eating is tried first and does not raise Enemy.Number; only chips with an id of 0 or
        // more are eaten.
        if (nearChip && nearChip.id >= 0)
        { // Eat Booster
            StartCoroutine(EatBooster(nearChip, side));
        }
        else if (Enemy.Number < 5)
        {
            Enemy.Number++;

            Chip powerup = SessionAssistant.main.FindNearestPowerup(chip.parentSlot.slot, out side);

            if (powerup)
            {
                StartCoroutine(JumpNormal(side, powerup));
            }
            else
            {
                StartCoroutine(MoveRandom());
            }
        }
    }

    IEnumerator EatBooster(Chip nearChip, Side side)
    {
        // The eated flag is set before the first wait, so another eater that reaches this chip
        // during the delay skips it.
        if (!nearChip.eated)
        {
            nearChip.eated = true;
            yield return new WaitForSeconds(0.3f);
            matching = true;

            // Left-facing sides reuse the side, topside and bottomside animations with -1 as the
            // extra argument; any other side plays no eat animation.
            switch (side)
            {
                case Side.Bottom:
                    PlayAnimation("eat_bottom");
                    break;
                case Side.Top:
                    PlayAnimation("eat_top");
                    break;
                case Side.Left:
                    PlayAnimation("eat_side", -1);
                    break;
                case Side.Right:
                    PlayAnimation("eat_side");
                    break;
                case Side.TopLeft:
                    PlayAnimation("eat_topside", -1);
                    break;
                case Side.TopRight:
                    PlayAnimation("eat_topside");
                    break;
                case Side.BottomLeft:
                    PlayAnimation("eat_bottomside", -1);
                    break;
                case Side.BottomRight:
                    PlayAnimation("eat_bottomside");
                    break;
            }

            yield return new WaitForSeconds(0.5f);
            nearChip.EatChip();
            AnimationAssistant.main.swaping = false;

            // Each eaten booster raises age by one, and the child TextMeshPro label shows the new
            // value.
            age++;
            GetComponentInChildren<TextMeshPro>().text = age.ToString();

            yield return new WaitForSeconds(0.5f);
            PlayIdleAnimation();
            matching = false;
        }
        else
        {
            yield break;
        }
    }

    IEnumerator JumpNormal(Side side, Chip powerup)
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        // The checks run in order: the slot exists, a side was found, a neighbour is there, it has
        // gravity, it has no ice and it holds a chip. Any failure ends the move.
        Slot slot = chip.parentSlot.slot;

        if (!slot)
        {
            matching = false;
            yield break;
        }

        if (side == Side.Null)
        {
            matching = false;
            yield break;
        }

        if (!slot[side])
        {
            matching = false;
            yield break;
        }

        if (!(slot[side].gravity))
        {
            matching = false;
            yield break;
        }

        if (slot[side].GetIce())
        {
            matching = false;
            yield break;
        }

        if (!slot[side].GetChip())
        {
            matching = false;
            yield break;
        }

        Chip sideChip = slot[side].GetChip();
        // The chips are swapped: the frog takes the neighbour slot and the neighbour's chip takes
        // the frog's old slot.
        slot[side].SetChip(chip);
        slot.SetChip(sideChip);
        Debug.Log("Jump normal");

        yield return new WaitForSeconds(0.1f);
        matching = false;
    }

    IEnumerator JumpDijkstra(Chip powerup)
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;

        // Cells are numbered x * 9 + y. Slot (2, 3) becomes 21, and a returned step of 21 decodes
        // back to x = 21 / 9 = 2 and y = 21 % 9 = 3.
        int des = powerup.parentSlot.slot.x * 9 + powerup.parentSlot.slot.y;
        int s = slot.x * 9 + slot.y;
        int step = FieldAssistant.main.DijkstraNew(s, des);
        Debug.Log("Step: " + step);

        // -1 from DijkstraNew means no step was found, so the frog stays where it is.
        if (step == -1)
        {
            matching = false;
            yield break;
        }

        int stepX = step / 9;
        int stepY = step % 9;
        Slot stepSlot = FieldAssistant.main.GetSlot(stepX, stepY);
        Chip stepChip = stepSlot.GetChip();
        stepSlot.SetChip(chip);
        slot.SetChip(stepChip);

        yield return new WaitForSeconds(0.1f);
        matching = false;
        Debug.Log("Jump dijkstra");
    }

    IEnumerator MoveRandom()
    {
        yield return new WaitForSeconds(0.3f);
        matching = true;
        Slot slot = chip.parentSlot.slot;

        if (slot == null)
        {
            matching = false;
            yield break;
        }
        int rnd = 1;
        // Range(0, 100) yields 0 to 99: 76-99 picks side 1 (24 values), 51-75 side 3, 26-50 side
        // 4, and 0-25 side 2 (26 values).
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

        // Up to 10 tries. A side is rejected if it has no slot, no chip, ice, a blocking item or
        // no gravity, or if it is more than one step away in y. Each rejection moves on through
        // NextIndex, which cycles 1, 2, 3, 4 and back to 1.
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

        // After ten rejections the move ends with the frog unmoved.
        if (count >= 10)
        {
            matching = false;
            yield break;
        }

        if (!slot[side].GetChip() || !(slot[side].gravity))
        {
            matching = false;
            yield break;
        }
        // Chips with a negative id are never swapped with the frog.
        if (slot[side].GetChip().id < 0)
        {
            matching = false;
            yield break;
        }
        Chip sideChip = slot[side].GetChip();
        slot[side].SetChip(chip);
        slot.SetChip(sideChip);

        // In the field's enemy grid, the destination cell is marked 2 and the cell the frog left
        // is cleared to 0.
        FieldAssistant.main.field.enemy[slot[side].x, slot[side].y] = 2;
        FieldAssistant.main.field.enemy[slot.x, slot.y] = 0;

        yield return new WaitForSeconds(0.1f);
        matching = false;
        Debug.Log("Move Random");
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

/*
 * Controls a fire bomb chip that clears its own cell and up to three cells in each of the four
 * straight directions when it is destroyed. DestroyChipFunction skips a bomb created during the
 * current event unless a booster is in use. Otherwise it holds the shared matching count, scores,
 * plays its bump, detaches, crushes web and ice on its own cell and hits twelve surrounding cells
 * through NeighborMustDie. It then spawns the crush effect and destroys itself once its animation
 * ends. The matching property changes SessionAssistant.main.matching only on a real change, and
 * OnDestroy releases any count still held.
 */
using UnityEngine;

public class FireBomb : MonoBehaviour
{
    private Chip chip;
    private int birth;
    private bool mMatching;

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
        matching = false;
    }


    private void Awake()
    {
        chip = GetComponent<Chip>();
        chip.chipType = "FireBomb";
        birth = SessionAssistant.main.eventCount;
        AudioAssistant.Shot("MagicFireCreation");
    }

    /// <summary>
    /// Holds one matching count for 0.1 s, detaches the chip, waits for any playing animation, then
    /// destroys the object.
    /// </summary>
    private System.Collections.IEnumerator EatChipFunction()
    {
        Debug.Log("Receiver eatChip");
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

    /// <summary>
    /// Same as EatChipFunction, except that it plays Minimizing and holds the count for 5 s.
    /// </summary>
    private System.Collections.IEnumerator MixChipFunction()
    {
        Debug.Log("Receiver eatChip");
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

    private System.Collections.IEnumerator DestroyChipFunction()
    {
        // A bomb whose birth equals the current eventCount survives unless a booster is in use;
        // destroing is reset to false before leaving.
        if ((birth == SessionAssistant.main.eventCount) && (ControlAssistant.main.useBooster == false))
        {
            chip.destroing = false;
            yield break;
        }
        matching = true;
        // The second argument is amountScore capped at 2: 3 becomes 2, and 1 stays 1.
        int amount = Mathf.Min(SessionAssistant.main.amountScore, 2);
        chip.parentSlot.slot.SetScore(200, amount);
        GetComponent<Animation>().Play("SimpleBump");
        yield return new WaitForSeconds(0.1f);
        AudioAssistant.Shot("MagicFire");
        if (!chip.parentSlot)
        {
            Destroy(gameObject);
            yield break;
        }
        // The coordinates are saved before ParentRemove, and every crush below uses them.
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        bool flag1 = false;
        bool flag2 = false;
        bool flag3 = false;
        bool flag4 = false;
        chip.ParentRemove();
        FieldAssistant.main.WebCrush(sx, sy);
        FieldAssistant.main.IceCrush(sx, sy);
        // a runs from 1 to 3. With the bomb at (4,4), the cells hit are (5,4) to (7,4), (4,5) to
        // (4,7), (4,3) to (4,1) and (3,4) to (1,4): twelve in all.
        for (int a = 1; a < 4; a++)
        {
            NeighborMustDie(sx + a, sy);
            NeighborMustDie(sx, sy + a);
            NeighborMustDie(sx, sy - a);
            NeighborMustDie(sx - a, sy);
        }
        GameObject o = ContainAssistant.main.GetItem("SimpleBombCrush");
        o.transform.position = transform.position;
        yield return new WaitForSeconds(0.5f);
        // Released after a fixed 0.5 s, whether or not the bump animation is still playing.
        matching = false;
        while (GetComponent<Animation>().isPlaying == true)
        {
            yield return 0;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Block and web are crushed at the given coordinates whatever GetSlot returns. The chip branch
    /// runs only when GetSlot yields a slot holding a chip. This uses WebCrushOne, where
    /// CrystalBomb calls WebCrush.
    /// </summary>
    private void NeighborMustDie(int x, int y)
    {
        Slot s = FieldAssistant.main.GetSlot(x, y);
        FieldAssistant.main.BlockCrush(x, y, true);
        FieldAssistant.main.WebCrushOne(x, y);
        if (s && s.GetChip())
        {
            // Colour chips (id >= 0) pass true to EnemyCrush; other chips pass false.
            if (s.GetChip().id >= 0)
            {
                FieldAssistant.main.EnemyCrush(x, y, true);
            }
            else
            {
                FieldAssistant.main.EnemyCrush(x, y, false);
            }
            FieldAssistant.main.IceCrush(x, y);
            s.GetChip().DestroyChip();
        }
    }
}

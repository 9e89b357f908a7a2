using UnityEngine;

/// <summary>
/// Base of the effects that two swapped bombs make together. Its chip sits on the cell the swap
/// moved to; sideSlot is the partner cell and id the colour the combo works on. Both cells stay
/// frozen while destroingLock holds; the effect ends through DestroyChipFunction.
/// </summary>
public class BombMixEffect : MonoBehaviour {

	public int id;
	public Slot sideSlot;
	public bool destroingLock;

	public Chip GetChip ()
	{
		return GetComponent<Chip>();
	}

	/// <summary>
	/// Frees both cells, takes the effect's chip off the board and removes the effect.
	/// </summary>
	public void DestroyChipFunction ()
	{
		Chip chip = GetChip();
		if (chip.parentSlot)
			chip.parentSlot.slot.gravity = true;
		if (sideSlot)
			sideSlot.gravity = true;
		chip.ParentRemove();
		Destroy(gameObject);
	}
}

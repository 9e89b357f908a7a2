using UnityEngine;

/// <summary>
/// Fills its empty slot: the chip in the slot above falls in, or, where nothing can fall from above
/// (top of the board, under a hole, a block, a frozen cell or ice), a new chip is made. Waits while
/// any effect holds the session's matching count.
/// </summary>
public class SlotGravity : MonoBehaviour
{
	Slot slot;
	// The slot above that feeds this one.
	Slot feeder;
	// True when new chips are made here instead.
	bool generator;

	void Awake()
	{
		slot = GetComponent<Slot>();
	}

	/// <summary>
	/// Recomputes for every slot where its chips come from, after blocks or gravity changed.
	/// </summary>
	public static void Reshading()
	{
		foreach (SlotGravity g in FindObjectsOfType<SlotGravity>())
		{
			g.feeder = g.slot[Side.Top];
			g.generator = !g.feeder || g.feeder.block || !g.feeder.gravity;
		}
	}

	void Update()
	{
		if (SessionAssistant.main.matching > 0 || !Empty())
			return;
		if (generator || feeder.GetIce())
		{
			FieldAssistant.main.NewChip(slot);
			return;
		}
		Chip c = feeder.GetChip();
		if (c && CanFall(c, feeder))
			slot.SetChip(c);
	}

	/// <summary>
	/// True while this slot is empty and a chip is on its way to it.
	/// </summary>
	internal bool CanFill()
	{
		if (!Empty())
			return false;
		if (generator || feeder.GetIce())
			return true;
		Chip c = feeder.GetChip();
		if (c)
			return CanFall(c, feeder);
		return feeder.GetComponent<SlotGravity>().CanFill();
	}

	bool Empty()
	{
		return slot.gravity && !slot.block && !slot.GetChip();
	}

	static bool CanFall(Chip c, Slot from)
	{
		return from.gravity && !c.destroing && !c.eated;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cell of the board, on an object named "Slot_<x>x<y>". It holds at most one chip (a child of
/// this object) and the cell's layers: block, web and ice.
/// </summary>
public class Slot : MonoBehaviour
{
	// x is the column, y the row with 0 at the bottom.
	public int x;
	public int y;
	/// <summary>
	/// False freezes the cell: no chip falls into it or out of it.
	/// </summary>
	public bool gravity = true;
	/// <summary>
	/// Neighbours in all eight directions, null where there is none. Top and Bottom skip
	/// pass-through cells, so they may be more than one row away.
	/// </summary>
	public Dictionary<Side, Slot> nearSlot = new Dictionary<Side, Slot>();

	// Layers on this cell, each with the hits it still takes.
	internal Block block;
	internal int blockLevel;
	internal GameObject web;
	internal int webLevel;
	internal GameObject ice;
	internal int iceLevel;

	Chip chip;
	SlotForChip holder;

	void Awake()
	{
		holder = GetComponent<SlotForChip>();
	}

	public Slot this[Side side]
	{
		get
		{
			Slot s;
			nearSlot.TryGetValue(side, out s);
			return s;
		}
	}

	public Chip GetChip()
	{
		return chip;
	}

	/// <summary>
	/// Puts c here; the chip that was here is let go and c leaves its old slot. Two calls swap two
	/// chips. The chip then slides from where it is to the slot's centre.
	/// </summary>
	public void SetChip(Chip c)
	{
		if (holder == null)
			holder = GetComponent<SlotForChip>();
		if (chip == c)
			return;
		if (chip && chip.parentSlot == holder)
			chip.parentSlot = null;
		chip = c;
		if (c)
		{
			if (c.parentSlot && c.parentSlot != holder)
				c.parentSlot.slot.chip = null;
			c.parentSlot = holder;
			c.transform.SetParent(transform, true);
			c.move = c.transform.localPosition != Vector3.zero;
		}
	}

	/// <summary>
	/// The eater takes this cell and the chip that was here is eaten.
	/// </summary>
	public void EatChip(Chip eater)
	{
		Chip eaten = chip;
		SetChip(eater);
		if (eaten)
			eaten.EatChip();
	}

	/// <summary>
	/// Adds score × multiplier to the session and tells the HUD.
	/// </summary>
	public void SetScore(int score, int multiplier)
	{
		SessionAssistant.main.score += score * multiplier;
		NotificationCenter.DefaultCenter.PostNotification(this, "updateScore");
	}

	public bool GetIce()
	{
		return ice != null;
	}

	public Block GetBlockByItem()
	{
		return block;
	}

	/// <summary>
	/// A bomb in one of the eight neighbouring cells, and the side it is on; null and Side.Null
	/// when there is none.
	/// </summary>
	public Chip GetBoosterNear(out Side side)
	{
		for (int i = 1; i <= 8; i++)
		{
			Slot s = this[(Side)i];
			if (s && s.GetChip() && Chip.IsBomb(s.GetChip()))
			{
				side = (Side)i;
				return s.GetChip();
			}
		}
		side = Side.Null;
		return null;
	}
}

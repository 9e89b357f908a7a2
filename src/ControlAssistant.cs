using UnityEngine;

/// <summary>
/// The player's input on the board: pressing a chip and dragging onto a straight neighbour swaps
/// the two. Disabled while a booster takes the input. main is set in Awake.
/// </summary>
public class ControlAssistant : MonoBehaviour
{
	public static ControlAssistant main;

	// A booster is armed and takes the board input.
	public bool useBooster;
	// Set once the level is won or lost.
	public bool endGame;

	Chip pressedChip;

	void Awake()
	{
		main = this;
	}

	void Update()
	{
		if (useBooster || endGame || Time.timeScale == 0)
		{
			pressedChip = null;
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			pressedChip = CanSwap() ? GetChipFromTouch() : null;
		}
		else if (Input.GetMouseButton(0) && pressedChip)
		{
			Chip target = GetChipFromTouch();
			if (target && target != pressedChip && pressedChip.parentSlot && Near(pressedChip, target) && Free(pressedChip) && Free(target)
				&& (!Tutorial.main.isActive || Tutorial.main.CheckHighlightItems(pressedChip, target)))
			{
				AnimationAssistant.main.SwapTwoItem(pressedChip, target);
				pressedChip = null;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			pressedChip = null;
		}
	}

	/// <summary>
	/// The chip under the pointer, through its own collider or its slot's; null when there is none.
	/// </summary>
	public Chip GetChipFromTouch()
	{
		Vector2 point = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
		RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);
		if (hit.transform == null)
			return null;
		Chip chip = hit.transform.GetComponent<Chip>();
		if (chip == null)
		{
			Slot slot = hit.transform.GetComponent<Slot>();
			if (slot != null)
				chip = slot.GetChip();
		}
		return chip;
	}

	/// <summary>
	/// The board is settled, the session is not waiting on an offer and moves or time are left.
	/// </summary>
	bool CanSwap()
	{
		return SessionAssistant.main.CanIWait() && !SessionAssistant.main.wait && !AnimationAssistant.main.swaping && SessionAssistant.main.movesCount > 0;
	}

	static bool Near(Chip a, Chip b)
	{
		Slot s = a.parentSlot.slot;
		for (int i = 1; i <= 4; i++)
			if (s[(Side)i] && s[(Side)i].GetChip() == b)
				return true;
		return false;
	}

	// Chips under ice, in frozen cells, dying or enemies do not swap.
	static bool Free(Chip c)
	{
		return c.parentSlot && c.parentSlot.slot.gravity && !c.parentSlot.slot.GetIce() && !c.destroing && c.chipType != "Enemy";
	}
}

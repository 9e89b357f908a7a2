using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the player's swaps. A swap that makes no line is swapped back, unless forceSwap is set;
/// two bombs swapped together start their mix, and a book swapped with a colour chip strikes that
/// colour. main is set in Awake.
/// </summary>
public class AnimationAssistant : MonoBehaviour
{
	public static AnimationAssistant main;

	// Swap lock: no swap starts while it is set.
	public bool swaping;
	// Swaps count even without a line (BoosterSwitch).
	public bool forceSwap;
	// Set while the developer overlay edits enemies.
	public bool m_enemy;
	// A player swap is under way; the board looks for lines only once it is decided.
	internal bool swapRunning;

	/// <summary>
	/// Mix effect prefab per pair of bomb types, in either order.
	/// </summary>
	Dictionary<BombPair, string> mixes = new Dictionary<BombPair, string>
	{
		{ new BombPair("FireBomb", "FireBomb"), "ColorMixEffect" },
		{ new BombPair("FireBomb", "CrystalBomb"), "FireCrystalMixEffect" },
		{ new BombPair("CrystalBomb", "CrystalBomb"), "CrystalCrystalMixEffect" },
		{ new BombPair("FireBomb", "BookBomb"), "FireBookMixEffect" },
		{ new BombPair("CrystalBomb", "BookBomb"), "CrystalBookMixEffect" },
		{ new BombPair("BookBomb", "BookBomb"), "BookBookMixEffect" }
	};

	void Awake()
	{
		main = this;
	}

	/// <summary>
	/// Swaps chip a (pressed) with its neighbour b.
	/// </summary>
	internal void SwapTwoItem(Chip a, Chip b)
	{
		StartCoroutine(Swap(a, b));
	}

	IEnumerator Swap(Chip a, Chip b)
	{
		swaping = true;
		swapRunning = true;
		FieldAssistant.main.ResetHint();
		Slot sa = a.parentSlot.slot;
		Slot sb = b.parentSlot.slot;
		sa.SetChip(b);
		sb.SetChip(a);
		while (a.move || b.move)
			yield return 0;

		bool mix = Chip.IsBomb(a) && Chip.IsBomb(b);
		Chip book = null;
		if (!mix && a.chipType == "BookBomb" && b.id >= 0) book = a;
		if (!mix && b.chipType == "BookBomb" && a.id >= 0) book = b;
		FieldAssistant.main.swapA = sb;
		FieldAssistant.main.swapB = sa;
		if (!mix && !book && !forceSwap && !Matches(sa) && !Matches(sb))
		{
			// No line: the chips go back and no move is spent.
			FieldAssistant.main.swapA = null;
			FieldAssistant.main.swapB = null;
			sa.SetChip(a);
			sb.SetChip(b);
			while (a.move || b.move)
				yield return 0;
			swaping = false;
			swapRunning = false;
			yield break;
		}

		AudioAssistant.Shot("SwapSuccess");
		SessionAssistant.main.OnMove();
		// A swap of the tutorial's highlighted chips finishes its step.
		if (Tutorial.main.isActive)
			Tutorial.main.NextTutorial();
		if (mix)
			Mix(a, b, sa, sb);
		else if (book)
		{
			book.destroing = true;
			book.GetComponent<BookBomb>().StartCoroutine("DestroyBookType", book == a ? b.id : a.id);
		}
		swaping = false;
		swapRunning = false;
	}

	/// <summary>
	/// True when the chip in s is in a line of three.
	/// </summary>
	static bool Matches(Slot s)
	{
		Chip c = s.GetChip();
		if (!c || c.id < 0)
			return false;
		int across = 1 + Count(s, Side.Left, c.id) + Count(s, Side.Right, c.id);
		int down = 1 + Count(s, Side.Bottom, c.id) + Count(s, Side.Top, c.id);
		return across >= 3 || down >= 3;
	}

	static int Count(Slot s, Side side, int id)
	{
		int n = 0;
		for (Slot next = Next(s, side); next && next.GetChip() && next.GetChip().id == id; next = Next(next, side))
			n++;
		return n;
	}

	// The neighbouring cell, not across a pass-through gap.
	static Slot Next(Slot s, Side side)
	{
		Slot n = s[side];
		if (n && Mathf.Abs(n.y - s.y) > 1)
			return null;
		return n;
	}

	/// <summary>
	/// The two bombs leave and the mix effect takes the cell a moved to; both cells stay frozen
	/// until the effect lets them go. The combo's colour is the non-book bomb's.
	/// </summary>
	void Mix(Chip a, Chip b, Slot sa, Slot sb)
	{
		string key = mixes[new BombPair(a.chipType, b.chipType)];
		int id = a.chipType == "BookBomb" ? b.id : a.id;
		sa.gravity = false;
		sb.gravity = false;
		a.ParentRemove();
		b.ParentRemove();
		Destroy(a.gameObject);
		Destroy(b.gameObject);
		BombMixEffect effect = ContainAssistant.main.GetItem<BombMixEffect>(key, sb.transform.position);
		effect.id = id;
		effect.sideSlot = sa;
		effect.destroingLock = true;
		sb.SetChip(effect.GetChip());
	}
}

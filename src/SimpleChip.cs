using UnityEngine;
using System.Collections;

/// <summary>
/// An ordinary colour chip. Its destroy, eat and mix coroutines answer the messages Chip sends.
/// </summary>
public class SimpleChip : MonoBehaviour
{
	public Chip chip;

	bool mMatching;

	/// <summary>
	/// Holds SessionAssistant.main.matching raised by one while the chip is dying.
	/// </summary>
	bool matching
	{
		get { return mMatching; }
		set
		{
			if (value == mMatching) return;
			mMatching = value;
			if (mMatching) ++SessionAssistant.main.matching; else --SessionAssistant.main.matching;
		}
	}

	void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleChip";
	}

	void OnDestroy()
	{
		matching = false;
	}

	/// <summary>
	/// Scores the chip times the cascade multiplier, plays its crush clip, then frees the cell.
	/// </summary>
	IEnumerator DestroyChipFunction()
	{
		matching = true;
		if (chip.parentSlot)
			chip.parentSlot.slot.SetScore(ScoreConstant.ChipScore, SessionAssistant.main.amountScore);
		chip.PlayAnimation(Preference.AnimationNames[chip.id][8]);
		yield return new WaitForSeconds(0.2f);
		matching = false;
		chip.ParentRemove();
		Destroy(gameObject);
	}

	IEnumerator MixChipFunction()
	{
		return DestroyChipFunction();
	}

	IEnumerator EatChipFunction()
	{
		matching = true;
		yield return new WaitForSeconds(0.1f);
		matching = false;
		chip.ParentRemove();
		Destroy(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Sits beside Slot on the slot object. A chip's parentSlot points here while the chip is in that
/// slot, and is null once the chip has left it.
/// </summary>
public class SlotForChip : MonoBehaviour
{
	public Slot slot;

	void Awake()
	{
		slot = GetComponent<Slot>();
	}
}

using UnityEngine;

/// <summary>
/// A blocker sitting on a slot instead of a chip. It carries a 2D collider so boosters can hit it;
/// its strength is kept by the slot.
/// </summary>
public class Block : MonoBehaviour
{
	public Slot slot;
}

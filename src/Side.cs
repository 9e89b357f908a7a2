/// <summary>
/// Directions from a slot. Top is the slot above (y + 1). 1 to 4 are the straight sides, which
/// Frog and Spider cycle through; Null is no side.
/// </summary>
public enum Side
{
	Null,
	Top,
	Bottom,
	Left,
	Right,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}

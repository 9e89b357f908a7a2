using UnityEngine;

/// <summary>
/// The web layer of a slot, on an object named "Web_<x>x<y>". A booster that hits the cell sends it
/// "WebCrush", which takes one level off the web.
/// </summary>
public class Web : MonoBehaviour
{
	public Slot slot;

	void WebCrush()
	{
		FieldAssistant.main.WebCrush(slot.x, slot.y);
	}
}

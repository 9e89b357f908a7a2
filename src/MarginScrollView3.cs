/*
 * Each LateUpdate clamps this RectTransform's anchored y to 0..MAXY (4120 by default) and puts x
 * back to its Start value, so the content never scrolls past either edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarginScrollView3 : MonoBehaviour
{
	private RectTransform Scroll;
	private float posY = 256f;
	private float posX = -258f;
	[SerializeField]
	public float MAXY = 4120f;

	// Use this for initialization
	private void Start()
	{
		Scroll = this.GetComponent<RectTransform>();
		this.posX = Scroll.anchoredPosition.x;
	}

	// Update is called once per frame
	private void LateUpdate()
	{
		this.posY = this.Scroll.anchoredPosition.y;
		// Example: y of -10 becomes 0 and y of 5000 becomes 4120.
		this.posY = Mathf.Clamp(this.posY, 0, this.MAXY);
		this.posY = Mathf.Max(this.posY, 0);
		this.posY = Mathf.Min(this.posY, this.MAXY);
		this.Scroll.anchoredPosition = new Vector2(this.posX, this.posY);
	}
}

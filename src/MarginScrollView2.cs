/*
 * Each LateUpdate clamps this RectTransform's anchored y to 360..MAXY (400 by default) and puts x
 * back to its Start value, confining scrolling to a narrow band.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarginScrollView2 : MonoBehaviour
{
	private RectTransform Scroll;
	private float posY = 259;
	private float posX = -258f;
	[SerializeField]
	public float MAXY = 400f;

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
		// Example: y of 100 becomes 360 and y of 500 becomes 400; if MAXY were set below 360, the
		// final Min would leave y at MAXY.
		this.posY = Mathf.Clamp(this.posY, 360f, this.MAXY);
		this.posY = Mathf.Max(this.posY, 360f);
		this.posY = Mathf.Min(this.posY, this.MAXY);
		this.Scroll.anchoredPosition = new Vector2(this.posX, this.posY);
	}
}

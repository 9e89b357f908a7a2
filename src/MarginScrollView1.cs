/*
 * Each LateUpdate clamps this RectTransform's anchored y to 0..MAXY and puts x back to its Start
 * value, so scrolling cannot pass either edge or drift sideways.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarginScrollView1 : MonoBehaviour
{
	private RectTransform Scroll;
	private float posY = 269;
	private float posX = -258f;
	[SerializeField]
	public float MAXY = 4000f;

	// Use this for initialization
	private void Start()
	{
		Scroll = this.GetComponent<RectTransform>();
		// Captures the starting x; the posX initializer is overwritten here.
		this.posX = Scroll.anchoredPosition.x;
	}

	// Update is called once per frame
	private void LateUpdate()
	{
		this.posY = this.Scroll.anchoredPosition.y;
		// Example: y of -50 becomes 0, and with MAXY 4000, y of 4100 becomes 4000.
		this.posY = Mathf.Clamp(this.posY, 0, this.MAXY);
		this.posY = Mathf.Max(this.posY, 0);
		this.posY = Mathf.Min(this.posY, this.MAXY);
		this.Scroll.anchoredPosition = new Vector2(this.posX, this.posY);
	}
}

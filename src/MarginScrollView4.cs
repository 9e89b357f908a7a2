/*
 * Each LateUpdate clamps this RectTransform's anchored y to -30..MAXY (1600 by default) and puts x
 * back to its Start value, so the content never scrolls past either edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarginScrollView4 : MonoBehaviour
{
	private RectTransform Scroll;
	private float posY = 256f;
	private float posX = -258f;
	[SerializeField]
	public float MAXY = 1600f;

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
		// The lower bound is negative, so content may sit 30 units below zero; y of -45 becomes
		// -30.
		this.posY = Mathf.Clamp(this.posY, -30, this.MAXY);
		this.posY = Mathf.Max(this.posY, -30);
		this.posY = Mathf.Min(this.posY, this.MAXY);
		this.Scroll.anchoredPosition = new Vector2(this.posX, this.posY);
	}
}

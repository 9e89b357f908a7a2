/*
 * Each LateUpdate clamps this RectTransform's anchored y to -20..MAXY (3000 by default) and puts x
 * back to its Start value, so the content never scrolls past either edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarginScrollView5 : MonoBehaviour
{
	private RectTransform Scroll;
	private float posY = 256f;
	private float posX = -258f;
	[SerializeField]
	public float MAXY = 3000f;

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
		// The lower bound is negative, so content may sit 20 units below zero; y of -35 becomes
		// -20.
		this.posY = Mathf.Clamp(this.posY, -20f, this.MAXY);
		this.posY = Mathf.Max(this.posY, -20);
		this.posY = Mathf.Min(this.posY, this.MAXY);
		this.Scroll.anchoredPosition = new Vector2(this.posX, this.posY);
	}
}

/*
 * Each frame after updates, keeps the scrolled RectTransform at the x it had at Start and clamps
 * its y into 0 to 320.
 */
using UnityEngine;

public class MarginScrollView : MonoBehaviour {

	RectTransform Scroll;
	[SerializeField]
	public float posY=269;
	[SerializeField]
	public float posX=-258;
	// Use this for initialization
	void Start () {
		Scroll=GetComponent<RectTransform>();
		posX=Scroll.anchoredPosition.x;
	}
	void LateUpdate()
	{
		posY=Scroll.anchoredPosition.y;
		posY=Mathf.Clamp(posY,0,320);
		Scroll.anchoredPosition=new Vector2(posX,posY);
	}
}

/*
 * Star image that resets to the empty sprite each time it is enabled, clearing its filled flag and
 * lastUpdate; starType tells which star it is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ScoreStar : MonoBehaviour
{
	private Image image;
	private float lastUpdate;
	private bool filled;

	public Sprite fullStar;
	public Sprite emptyStar;
	public StarType starType;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	void OnEnable()
	{
		lastUpdate = 0;
		filled = false;
		image.sprite = emptyStar;
	}
}

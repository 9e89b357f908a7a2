/*
 * Caches its RectTransform on Awake and holds the StarType this notch stands for; OnEnable does
 * nothing.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ScoreBarNotch : MonoBehaviour
{
	private RectTransform rect;
	public StarType star;

	// Use this for initialization
	void Awake()
	{
		rect = GetComponent<RectTransform>();
	}

	//指定のタイミングで呼ばれる
	void OnEnable()
	{
	}

}

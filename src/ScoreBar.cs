/*
 * Eases a slider toward the session score each frame, so the bar is full at the level's third-star
 * score.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ScoreBar : MonoBehaviour
{
	private Slider slider;
	private float target;
	private float current;
	private int max;

	void Awake()
	{
		slider = GetComponent<Slider>();
	}

	void OnEnable()
	{
		// The bar is full at the third star's score.
		max = DataAssistant.main.levelProfile.thirdStarScore;
	}

	void Update()
	{
		target = SessionAssistant.main.score;
		// Moves a third of the remaining gap per second, then rounds up. For example, from 0
		// toward 300 at 60 fps, the first frame gives ceil(1.67) = 2.
		current = Mathf.CeilToInt(Mathf.MoveTowards(current, target, Time.deltaTime * (target - current) / 3f));
		slider.value = current/max;
	}
}

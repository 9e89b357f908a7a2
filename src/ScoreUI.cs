/*
 * Shows the session score, starting at "0". It refreshes with a BubbleScore animation whenever
 * updateScore runs, whether called directly or through the updateScore notification it registers
 * for in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour
{
	private Text label;

	private int target;
	private int current;

	public float updateSpeed = 1.0f;

	private void Awake()
	{
		label = GetComponent<Text>();
		NotificationCenter.DefaultCenter.AddObserver(this, "updateScore");
	}

	// Use this for initialization
	void Start()
	{
		label.text = "0";
	}

	public void updateScore()
	{
		label.text = SessionAssistant.main.score.ToString();
		GetComponent<Animation>().Play("BubbleScore");
	}
}

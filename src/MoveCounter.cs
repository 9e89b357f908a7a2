/*
 * Shows the move count: the level profile's moveCount at Start, then the session's movesCount,
 * with a BubbleScore animation, each time an updateMove notification arrives.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MoveCounter : MonoBehaviour
{
	private Text label;

	private void Awake()
	{
		label = GetComponent<Text>();
		NotificationCenter.DefaultCenter.AddObserver(this, "updateMove");
	}

	// Use this for initialization
	void Start()
	{
		label.text = DataAssistant.main.levelProfile.moveCount.ToString();
	}

	private void updateMove(Notification receivedData)
	{
		label.text = SessionAssistant.main.movesCount.ToString();
		GetComponent<Animation>().Play("BubbleScore");
	}
}

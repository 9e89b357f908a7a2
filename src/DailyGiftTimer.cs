/*
 * Each frame writes DailyGift.main.TimeLeft into its Text as hours:minutes:seconds, with each part
 * padded to two digits.
 */
using UnityEngine;

using UnityEngine.UI;

public class DailyGiftTimer : MonoBehaviour 
{
	Text text;

	float hour_, min_, sec_;

	void Start ()
	{	
		text = GetComponent<Text> ();
	}

	void Update () 
	{
		text.text = ToTimerFormat (DailyGift.main.TimeLeft);
	}

	string ToTimerFormat(float t)
	{
		int time = (int)t;
		string str = string.Empty;

		// Fractions of a second are dropped. For example, 3725 gives 1 hour, 2 minutes and 5
		// seconds, shown as 01:02:05, and 100 or more hours keep all their digits.
		hour_ = Mathf.FloorToInt(time / 3600);
		min_ = Mathf.FloorToInt(time % 3600 / 60);
		sec_ = Mathf.FloorToInt(time % 3600 % 60);

		str += hour_.ToString ();
		if (str.Length < 2)
			str = "0" + str;

		str += ":";
		if (min_.ToString ().Length < 2)
			str += "0";

		str += min_.ToString ();
		str += ":";

		if (sec_.ToString ().Length < 2)
			str += "0";

		str += sec_.ToString ();

		return str;
	}
}

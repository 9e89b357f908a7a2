/*
 * Shows the player's life count and the countdown to the next life, and reads both from LivesUtil
 * every frame. At five or more lives, the timer and hideText read "MAX". Otherwise
 * LivesUtil.main.TimeLeft is shown as mm:ss and copied into hideText. Start runs the same logic,
 * so the labels are right before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesUI : MonoBehaviour
{
    int min_;
    int sec_;
    public Text lifeText, timeText;
    public Text hideText;

    void Start ()
    {
        if (LivesUtil.LifeCounter >= 5) {
            lifeText.text = "5";
            timeText.text = "MAX";
            hideText.text = "MAX";
        }
        else {
            lifeText.text = LivesUtil.LifeCounter.ToString ();
            timeText.text = ToTimerFormat (LivesUtil.main.TimeLeft);
            hideText.text = timeText.text;
            }
	}
	// Update is called once per frame
	void Update () {
        if(LivesUtil.LifeCounter >= 5) {
            lifeText.text = "5";
            timeText.text = "MAX";
            hideText.text = "MAX";
        }
        else {
            lifeText.text = LivesUtil.LifeCounter.ToString ();
            timeText.text = ToTimerFormat (LivesUtil.main.TimeLeft);
            hideText.text = timeText.text;
        }
	}

    /// <summary>
    /// The value is cut to whole seconds, so 125.7 becomes 125 and shows as "02:05". Minutes are
    /// padded to two digits but not capped, so 900 shows as "15:00".
    /// </summary>
    string ToTimerFormat ( float t )
    {
        int time = (int)t;
        string str = string.Empty;
       min_ = Mathf.FloorToInt ((time / 60));
        sec_ = Mathf.FloorToInt ((time % 60));
        str += min_.ToString ();
        if (str.Length < 2) {
            str = "0" + str;
        }
        str += ":";
        if (sec_.ToString ().Length < 2) {
            str += "0";
        }
        str += sec_.ToString ();
        return str;
    }
}

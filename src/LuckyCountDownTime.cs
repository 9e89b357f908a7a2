/*
 * Shows FreeCoinLuckyUtils.main.TimeLeft as an hh:mm:ss countdown and refreshes it every frame.
 * The Text it writes to must sit on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyCountDownTime : MonoBehaviour
{
    Text label;
    int min_;
    int sec_;
    int hour_;

    void Start ()
    {
        label = GetComponent<Text> ();
    }
    // Update is called once per frame
    void Update () {
        label.text = ToTimerFormat (FreeCoinLuckyUtils.main.TimeLeft);


    }
    //format to hh:mm:ss time to string
    string ToTimerFormat ( float t )
    {

        int time = (int)t;

        string str = string.Empty;
        // Worked example: 3725 s gives hour 1, then (3725 % 3600) / 60 = 2 minutes and 5 seconds,
        // which prints "01:02:05". Hours do not wrap at 24, so 90000 s prints "25:00:00".
        hour_ = Mathf.FloorToInt ((time / 3600));
        min_ = Mathf.FloorToInt (((time % 3600) / 60));
        sec_ = Mathf.FloorToInt (((time % 3600) % 60));

        str += hour_.ToString ();

        if (str.Length < 2) {
            str = "0" + str;
        }

        str += ":";
        if (min_.ToString ().Length < 2) {
            str += "0";
        }
        str += min_.ToString ();

        str += ":";

        if (sec_.ToString ().Length < 2)
            str += "0";

        str += sec_.ToString ();
        return str;
    }
}

/*
 * Each frame, shows the remaining ad-removal time from RemoveAds.main in the attached Text,
 * formatted as days, hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class RemoveAdsUI : MonoBehaviour
{
    private Text adsText;

    private int hour_;
    private int day_;
    private int min_;
    private int sec_;

    void Start()
    {
        adsText = GetComponent<Text>();
    }

    void Update()
    {
        // A blocked state returns before any update, so the label keeps whatever it last showed.
        if (RemoveAds.main.blockRemoveAds == "yes")
        { return; }

        if (RemoveAds.main.canRemoveAds == "yes")
        {
            // The text changes only while canRemoveAds is "yes".
            adsText.text = ToTimerFormat (RemoveAds.main.TimeLeft);
        }
   }

    /// <summary>
    /// Convert to time format.
    /// </summary>
    /// <returns>time format</returns>
    private string ToTimerFormat(float t)
    {
        // Casting truncates the fraction, e.g. 90061.7 becomes 90061, which formats as
        // 01D:01:01:01.
        int tt= (int)t;
        string temp = string.Empty;
        hour_ = Mathf.FloorToInt ((tt % 86400)/3600);
        day_ = Mathf.FloorToInt (tt / 86400);
        min_ = Mathf.FloorToInt ((tt % 86400)%3600 / 60);
        sec_ = Mathf.FloorToInt ((tt % 86400)%3600 % 60);

        temp += day_.ToString ();

        // Days pad to two digits, but values above 99 keep all their digits.
        if (temp.Length < 2)
        {
            temp= "0" + temp;
        }

        temp += "D:";

        if (hour_.ToString().Length < 2)
        {
            temp += "0";
        }
        temp += hour_.ToString();
        temp += ":";

        if (min_.ToString().Length < 2)
        {
            temp += "0";
        }
        temp += min_.ToString();
        temp += ":";

        if (sec_.ToString().Length < 2)
        {
            temp += "0";
        }
        temp += sec_.ToString();
        return temp;
    }
}

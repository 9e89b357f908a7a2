/*
 * Runs a notification popup whose show and hide clips are stepped by hand with unscaled time, so
 * they still move when Time.timeScale changes. SetActive(Hashtable) opens the popup and fills the
 * title, the text and optional icons. SetActive(bool) opens or closes it. Both set the shared
 * currentClip, which Update advances, samples and clears once it ends. When the ending clip is the
 * hide clip, the object is deactivated. Pressing Escape closes the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class NotifyUI : MonoBehaviour
{

    public GameObject tittleObject;
    public GameObject textObject;
    public GameObject icons;
    public string hide;
    public string show;
    private string currentClip = string.Empty;
    /// <summary>
    /// Expects the hash keys "1" for the title, "2" for the text and "3" for a boxed bool that
    /// turns the icons on. Keys "4" and "5" hold the target and mode sprites. A popup that is
    /// already open is left as it is. With an empty show clip, the method returns before any text
    /// is set.
    /// </summary>
    public void SetActive(System.Collections.Hashtable hash)
    {
        Debug.LogWarning("NotifyUI");
        if (gameObject.activeSelf)
        {
            return;
        }
        currentClip = string.Empty;
        gameObject.SetActive(true);
        AudioAssistant.Shot("open_popup");
        if (show != string.Empty)
        {
            currentClip = show;
        }
        else
        {
            return;
        }
        // Runs one Update step at once, which also checks Escape; the clip is then played again
        // from time 0 below.
        Update();
        currentClip = show;
        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0f;
        string tittle = hash["1"].ToString();
        string content = hash["2"].ToString();
        // Unboxing throws if key "3" is missing or does not hold a bool.
        bool hasIcon = (bool)hash["3"];
        Debug.Log(content);
        tittleObject.GetComponent<Text>().text = tittle;
        textObject.GetComponent<Text>().text = content;
        if (hasIcon)
        {
            icons.SetActive(true);
            icons.transform.Find("target").GetComponent<Image>().sprite = hash["4"] as Sprite;
            icons.transform.Find("mode").GetComponent<Image>().sprite = hash["5"] as Sprite;
        }
        else if (icons)
        {
            icons.SetActive(false);
        }
        else
            return;

    }


    /// <summary>
    /// Does nothing when the popup is already in the requested state. Closing without a hide clip
    /// deactivates the popup at once. With a hide clip, the popup stays active until Update reaches
    /// the clip's end.
    /// </summary>
    public void SetActive(bool a)
    {
        if (gameObject.activeSelf == a)
        {
            return;
        }
        currentClip = string.Empty;
        if (!a)
        {
            if (hide != string.Empty)
            {
                currentClip = hide;
            }
            else
            {
                gameObject.SetActive(false);
                AudioAssistant.Shot("close_popup");
                return;
            }
        }
        if (a)
        {
            gameObject.SetActive(true);
            AudioAssistant.Shot("open_popup");


            if (show != string.Empty)
            {
                currentClip = show;
            }
            else
            {

                return;

            }
            GetComponent<Animation>()[currentClip].time = 0f;
            Update();
        }
        if (currentClip == string.Empty)
        {
            return;
        }

        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0f;
    }


    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioAssistant.Shot("close_popup");
            SetActive(false);
        }
        if (currentClip == string.Empty)
        {
            return;
        }
        // The step is capped at maximumDeltaTime, so one long frame cannot skip most of the clip.
        // The clip is enabled only for the Sample call, so the Animation component never plays it
        // by itself.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;
        // A finished show clip leaves the popup open. A finished hide clip closes it.
        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
        {
            if (currentClip == hide)
            {
                AudioAssistant.Shot("close_popup");
                gameObject.SetActive(false);
            }
            currentClip = string.Empty;
        }


    }
}

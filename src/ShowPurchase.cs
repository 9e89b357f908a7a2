/*
 * Shows a purchased item in a popup. SetSprite loads the item's sprite from Resources and shows
 * its count. SetActive opens or closes the popup with show and hide clips. Update steps those
 * clips by hand with unscaled time, as the other popups do. Both Escape and the OK button close
 * the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class ShowPurchase : MonoBehaviour
{

    public string hide;
    public string show;
    int number_ = 0;
    int id_ = 0;
    public GameObject item;
    string currentClip = string.Empty;
    private Dictionary<int, string> messages = new Dictionary<int, string>{
        {3,"updateWand"},
        {10,"updateBroom"},
        {2,"updateFreeMove"},
        {4,"updateWizard"},
        {1,"updateBook"},
        {5,"updateCombo"},
        {6,"updateBat"}
	};
    /// <summary>
    /// Loads from the path "Sprite/" plus name. When nothing is found there, the image gets a null
    /// sprite.
    /// </summary>
    public void SetSprite(string name, int number)
    {

        number_ = number;

        item.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/" + name);
        item.GetComponentInChildren<Text>().text = number.ToString();

    }
    public void SetSprite(string name, int number, int id)
    {
        SetSprite(name, number);
        id_ = id;

    }
    /// <summary>
    /// Does nothing when the popup is already in the requested state. Closing without a hide clip
    /// deactivates the popup at once. Otherwise it stays active until Update finishes the hide
    /// clip.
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
                return;
            }
        }
        if (a)
        {
            gameObject.SetActive(true);


            if (show != string.Empty)
            {
                currentClip = show;
            }
            else
            {

                return;

            }
            // Runs one Update step right after activation, then Play below starts the clip again
            // from time 0.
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
            OnClick_OK();
        }
        if (currentClip == string.Empty)
        {
            return;
        }
        // Capped at maximumDeltaTime, so a long stall cannot jump far into the clip. Enabling the
        // clip only for Sample keeps the Animation component from playing it by itself.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;
        // Only the hide clip deactivates the popup when it ends. currentClip is cleared in both
        // cases, which stops further sampling.
        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
        {
            if (currentClip == hide)
            {
                gameObject.SetActive(false);
            }
            currentClip = string.Empty;
        }
    }

    /// <summary>
    /// The OK button and Escape both end here. Closing plays the hide clip when one is set.
    /// </summary>
    public void OnClick_OK()
    {
        SetActive(false);
    }
}

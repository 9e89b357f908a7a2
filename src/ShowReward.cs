/*
 * Shows a reward popup. SetSprite picks an image from sprites by index and can show a count label.
 * SetActiveALittleBit(index, text) shows the reward and closes it after two seconds. It also shows
 * the win screen when the current scene is "Game". The SetActiveAlongTime overloads keep the popup
 * open. The three-argument overload also stores an id, a count and a sprite index. The
 * SetActiveALittleBit overload with no arguments then uses them to add the booster, pass the
 * reward on to showReward and close. Show and hide clips are stepped by hand in Update, as in the
 * other popups.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
public class ShowReward : MonoBehaviour
{
    public string hide;
    public string show;
    public Sprite[] sprites;
    public Image image;
    public ShowRewardNormal showReward;
    public GameObject numberTextObject;
    string currentClip = string.Empty;
    /// <summary>
    /// -1 until the three-argument SetActiveAlongTime stores a value.
    /// </summary>
    int id_ = -1;
    int number_ = -1;
    int indexSprite_ = -1;
    /// <summary>
    /// Hides the count label on every enable, so the label appears only when SetSprite gets a
    /// non-empty string.
    /// </summary>
    void OnEnable()
    {
        numberTextObject.SetActive(false);
    }
    public void SetSprite(int index, string numberStr)
    {

        // An index at or past sprites.Length keeps the previous sprite.
        if (index < sprites.Length)
        {
            image.sprite = sprites[index];
        }
        Debug.Log("String: " + index);
        // An empty string leaves the label hidden, as OnEnable set it.
        if (numberStr != string.Empty)
        {
            numberTextObject.SetActive(true);
            numberTextObject.GetComponentInChildren<Text>().text = numberStr;
        }

    }
    public void SetSprite(int index)
    {

        if (index < sprites.Length)
        {
            image.sprite = sprites[index];
        }


    }
    /// <summary>
    /// Does nothing when the popup is already in the requested state. Without a hide clip, closing
    /// deactivates at once. Otherwise Update deactivates the popup when the hide clip ends.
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
                return ;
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
            Update();
        }
        if (currentClip == string.Empty)
        {
            return;
        }

        GetComponent<Animation>().Play(currentClip);
        GetComponent<Animation>()[currentClip].time = 0f;
    }
    /// <summary>
    /// SetActive must run before SetSprite. Activation calls OnEnable, which hides the count label,
    /// and SetSprite then shows it again.
    /// </summary>
    public void SetActiveALittleBit(int index, string numberstr)
    {
        SetActive(true);
        SetSprite(index, numberstr);
        StartCoroutine(EnumSetActiveAlittle());
       
    }
    /// <summary>
    /// Uses the id, count and index saved by the three-argument SetActiveAlongTime. Without that
    /// call, all three are still -1.
    /// </summary>
    public void SetActiveALittleBit()
    {
        SessionAssistant.main.AddBoosterByReward(id_, number_);
        if (showReward)
        {
            showReward.SetActiveALittleBit(indexSprite_,number_.ToString());
        }
        SetActive(false);
     
    }
    public void SetActiveAlongTime(int index, string numberstr)
    {
        SetActive(true);
        SetSprite(index, numberstr);
    }
    /// <summary>
    /// Despite its name, numberstr is an int count. It is shown as text and stored for the later
    /// claim.
    /// </summary>
    public void SetActiveAlongTime(int ID, int index, int numberstr)
    {
        SetActive(true);
        SetSprite(index, numberstr.ToString());
        id_ = ID;
        number_ = numberstr;
        indexSprite_ = index;
    }
    /// <summary>
    /// Closes without adding the booster and shows the win screen without a reward.
    /// </summary>
    public void Close_Popup()
    {
        SetActive(false);
        SessionAssistant.main.ShowWinWithoutReward();
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so a timeScale of 0 holds the popup open.
    /// </summary>
    IEnumerator EnumSetActiveAlittle()
    {
        yield return new WaitForSeconds(2.0f);
        if (LoadingScene.CURRENT_SCENE == "Game")
        {
            SessionAssistant.main.ShowWinWithoutReward();
        }
       
        SetActive(false);
    }
    void Update()
    {
        // Escape is checked only while a clip is running.
        if (currentClip == string.Empty)
        {
            return;
        }
        // Escape closes the popup only in the "Game" scene.
        if (Input.GetKeyDown(KeyCode.Escape) && LoadingScene.CURRENT_SCENE == "Game")
        {
            Close_Popup();
        }
        // Advances by unscaled time, capped at maximumDeltaTime. The clip is enabled only for the
        // Sample call.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;
        // A finished hide clip deactivates the popup. Clearing currentClip stops the sampling.
        if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
        {
            if (currentClip == hide)
            {
                gameObject.SetActive(false);
            }
            currentClip = string.Empty;
        }

    }
}

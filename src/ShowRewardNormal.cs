/*
 * Plays a show or hide animation clip on a reward popup by stepping the clip by hand each frame
 * with unscaled time, so it runs whatever Time.timeScale is set to. SetSprite picks the reward
 * image and can show a count label, which OnEnable hides again each time the object is activated.
 * SetActive starts the clip and Update advances it, deactivating the object once a hide clip ends.
 * SetActiveALittleBit shows the popup, waits two seconds, asks the session to show the win screen
 * without a reward, then hides it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShowRewardNormal : MonoBehaviour
{
	/// <summary>
	/// The hide.
	/// </summary>
	#region Animation
	public string hide;
	public string show;
	#endregion

	#region Components
	public Sprite[] sprites;
	public Image image;

	public GameObject numberTextObject;
	#endregion

	#region varialbe
	private int indexSprite_;
	/// <summary>
	/// Empty means no clip is in progress, and Update then does nothing.
	/// </summary>
	private string currentClip = string.Empty;
	private int id_ = -1;
	private int number_ = -1;
    #endregion

	#region interface
	void OnEnable()
	{
        numberTextObject.SetActive(false);
	}

    /// <summary>
    /// An index at or past sprites.Length keeps the current sprite; an empty numberStr leaves the
    /// label in the hidden state OnEnable set.
    /// </summary>
    public void SetSprite(int index, string numberStr)
    {
        if (index < sprites.Length)
        {
            image.sprite = sprites[index];

        }
        Debug.Log("String: " + index);
        if (numberStr != string.Empty)
        {
            numberTextObject.SetActive(true);
            numberTextObject.GetComponentInChildren<Text>().text = numberStr;
        }
    }

	public void SetSprite(int index)
	{
		if(index < sprites.Length)
		{
            image.sprite = sprites[index];
		}
	}

    //----------------------------------------------------------
    public void SetActive(bool a)
	{
        Debug.Log("SetActive1");

        // Returns early when the object is already in the requested state, so repeated calls do
        // not restart a clip.
        if(gameObject.activeSelf == a)
            return;
        Debug.Log("SetActive!");
		currentClip = string.Empty;
		if(!a)
		{
            Debug.Log("SetActive2");
            // With no hide clip the object is deactivated at once and nothing is played.
            if (hide != string.Empty)
			{
                currentClip = hide;
            }
			else
			{
				gameObject.SetActive(false);
                Debug.Log("SetActive3");
                return;
            }
		}
        
		if(a)
		{
			// Activating first lets Update run on later frames to advance the show clip.
			gameObject.SetActive(true);
			if(show != string.Empty)
			{
                currentClip = show;
            }
			else
			{
				return;
			}
            // Samples the first step at once; the lines below then rewind the clip to time 0.
            Update();
        }
		if(currentClip == string.Empty)
			return;
        
        
        // Play registers the clip state, and resetting its time to 0 makes the manual stepping in
        // Update start from the beginning.
        GetComponent<Animation>().Play(currentClip);
		GetComponent<Animation>()[currentClip].time = 0;
	}

    public void SetActiveALittleBit(int index, string numberstr)
    {
        SetActive(true);
        SetSprite(index, numberstr);

        StartCoroutine(EnumSetActiveAlittle());
    }

    IEnumerator EnumSetActiveAlittle()
    {
        yield return new WaitForSeconds(2);

        SessionAssistant.main.ShowWinWithoutReward();

        // an reward item

        SetActive(false);
    }

    void Update()
	{
        if(currentClip == string.Empty)
			return;

        // The step is capped at Time.maximumDeltaTime, so after a hitch of 1 s with a maximum of
        // 0.333 s the clip moves only 0.333 s.
        GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        // Enabling, sampling and disabling again applies the pose for the set time while leaving
        // the Animation component unable to advance the clip by itself.
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;

        if(GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
		{
			// Only the hide clip deactivates the object at its end; a finished show clip just
			// clears currentClip.
			if(currentClip == hide)
			{
				gameObject.SetActive(false);
			}
            currentClip = string.Empty;
        }
		
	}
	#endregion

	
}

/*
 * Shows a Facebook leaderboard panel in one of three states. When flagFB is 0, Start shows the
 * disconnected state; otherwise it shows the connecting state and the list. The Facebook button
 * initialises FB_Controller and waits for login before doing the same. ShowListObject reads
 * FB_Preference.ScoreList, records the player's own score and fills up to three avatar images.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardUI : MonoBehaviour
{

    public GameObject theFirstState;
    public GameObject disconnectedState;
    public GameObject connectingState;

    public Image[] LB_Image;

    int count;
    int myScore;
    bool wait;

    /// <summary>
    /// Facebook ids of the first three score entries; index i pairs with LB_Image[i].
    /// </summary>
    string[] LB_ID = new string[3];


    public LeaderboardUI()
    {
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("flagFB", 0) == 0)
        {
            disconnectedState.SetActive(true);
            theFirstState.SetActive(false);
            connectingState.SetActive(false);
        }
        else
        {
            disconnectedState.SetActive(false);
            theFirstState.SetActive(false);
            connectingState.SetActive(true);
            ShowListObject();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick_FB_Leaderboard()
    {
        FB_Controller.main.setInit();
        StartCoroutine(ILoadFB());
    }

    IEnumerator ILoadFB()
    {
        int iBegin = 1;
        // Polls every 0.1 s until FBlogout holds a value other than 1. A missing key reads as 1,
        // so the loop keeps waiting.
        while (iBegin == 1)
        {
            yield return new WaitForSeconds(0.1f);
            iBegin = PlayerPrefs.GetInt("FBlogout", 1);
        }

        disconnectedState.SetActive(false);
        theFirstState.SetActive(false);
        connectingState.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        ShowListObject();
    }

    void ShowListObject()
    {

        foreach (object item in FB_Preference.ScoreList)
        {
            // Each entry must be a dictionary holding a "user" dictionary with an "id", plus a
            // "score".
            Dictionary<string, object> entry = (Dictionary<string, object>)item;

            Debug.Log(entry.Count + ":entry count");

            Dictionary<string, object> user = (Dictionary<string, object>)entry["user"];

            if (user["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {

                Debug.Log("xxx");

            }
            else
            {
                myScore = int.Parse(entry["score"].ToString());
            }
            // count is a field and is not reset here, so once three ids are stored, later calls
            // leave LB_ID unchanged.
            if (count < 3)
            {
                LB_ID[count] = user["id"].ToString();
                count++;

                Debug.Log(count + ":entry count");

            }



            // A 50x50 picture is requested for every entry. The callback places it only in the
            // slot whose stored id matches, so pictures for entries past the third are not shown.
            FB.API(Util.GetPictureURL(user["id"].ToString(), 50, 50), HttpMethod.GET, pictureResult =>
            {

                if (pictureResult.Error == null)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (user["id"].ToString() == LB_ID[i])
                            LB_Image[i].sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, pictureResult.Texture.width, pictureResult.Texture.height), new Vector2(0.5f, 0.5f));

                    }

                    if (user["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
                    {

                        Debug.Log("xxx");

                    }

                }

            });

        }
    }
}

/*
 * Drives a leaderboard panel. On enable it uses PlayerPrefs flags to show either a login view or
 * the ranking pane, then asks GameSparks for up to 20 entries of the "LEADERBOARD" board and
 * builds one prefab row per entry, plus a separate row for the current player. Facebook avatars
 * load asynchronously, so names and scores can appear before their pictures. The entries list and
 * the num_entry counter are shared by the fetch, the row builder and the loading coroutine.
 * GameSparkslogin links the Facebook token to GameSparks, retries on failure, then posts a score.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using System.Collections;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using System.Collections.Generic;
using GameSparks.Core;
using Facebook.Unity;

public class Ranks : MonoBehaviour
{
    /// <summary>
    /// Never reset, so GameSparkslogin makes at most five attempts over the component's lifetime:
    /// the fifth call sets it to 5, and 5 &lt; 5 fails, so no further retry happens.
    /// </summary>
    int numReconect = 0;
    /// <summary>
    /// Rows created by the latest fetch. GetLeaderboard refetches only while this is zero or less,
    /// so once a fetch has produced rows, later calls keep the existing ones.
    /// </summary>
    int num_entry = 0;
    public Transform parent;
    public GameObject loading, loginObj, paneObj;
    public Sprite[] frameAvatars, frameOrders;
    public GameObject prefFriends, myObject;

    Sprite ProfilePic;
    public List<GameObject> entries = new List<GameObject>();

    public void GameSparkslogin()
    {
        // Counted before the login check, so a call made while Facebook is logged out still uses
        // up an attempt.
        numReconect++;
        if (FB.IsLoggedIn)
        {
            new FacebookConnectRequest()
            .SetAccessToken(AccessToken.CurrentAccessToken.TokenString)
            .Send((response) => {
                if (response.HasErrors)
                {
                    Debug.Log("Something failed with connecting with Facebook");
                    if (numReconect < 5) GameSparkslogin();
                }
                else
                {
                    Debug.Log("Connecting GameSparks successful " + numReconect);

                    // After a successful connect it submits a score of 10 through PostScores.
                    PostScores(10);
                }
            });
        }
    }//end login FB

    void OnEnable()
    {
        // FBlogout defaults to 1 when the key is missing, so a fresh install shows the login view.
        // The value 0 opens the pane, but rows are fetched only when FB_Controller reports a
        // GameSparks login.
        if (PlayerPrefs.GetInt("FBlogout", 1) == 0)
        {
            Debug.Log("Show leaderboard");
            loginObj.SetActive(false);
            paneObj.SetActive(true);
            if (FB_Controller.main.isGSPLoggedIn)
                OnGetListFriends();
        }
        else
        {
            loginObj.SetActive(true);
            paneObj.SetActive(false);
            StartCoroutine(ILoadFB());
        }
        // Started in both branches, so the spinner is shown even on the login view.
        StartCoroutine("ShowLoading");
    }
    IEnumerator ShowLoading()
    {
        loading.SetActive(true);
        // Checks every 0.1 s and stops once a row exists. If a fetch returns no entries, both
        // num_entry and entries stay at zero and the spinner stays on until the object is
        // disabled.
        while (num_entry == 0)
        {
            yield return new WaitForSeconds(0.1f);
            if (entries.Count != 0)
            {
                loading.SetActive(false);
                yield break;
            }
        }
        loading.SetActive(false);
        yield return 0;
    }
    void OnDisable()
    {
        // Stops ShowLoading and ILoadFB. OnEnable starts them again on the next activation.
        StopAllCoroutines();
    }
    IEnumerator ILoadFB()
    {
        // Polls every 0.1 s until either flag stops being 1. The pane opens only when FBlogout
        // changes, so a change of failedFB alone ends the loop and leaves the login view showing.
        int iBegin = 1, iFailed = 1;
        while (iBegin == 1 && iFailed == 1)
        {
            yield return new WaitForSeconds(0.1f);
            iBegin = PlayerPrefs.GetInt("FBlogout", 1);
            iFailed = PlayerPrefs.GetInt("failedFB", 1);
        }
        if (iBegin != 1)
        {
            loginObj.SetActive(false);
            paneObj.SetActive(true);
            OnGetListFriends();
        }
    }
    public void CreateOBJRank(long rank, string name, long score, string ID)
    {
        // Spawned at the parent's position and parented to it, so the parent's layout places the
        // row.
        GameObject go = Instantiate(prefFriends, parent.position, Quaternion.identity, parent);
        go.name = name;
        LoadInfo(rank, go, name, score, ID);
    }
    void OnGetListFriends()
    {
        GetLeaderboard();
        GetUserInfo();
    }
    void GetUserInfo()
    {
        // Names the single board whose entry for the current player is requested.
        List<string> ability2 = new List<string>() { "LEADERBOARD" };

        new GetLeaderboardEntriesRequest().SetLeaderboards(ability2).Send((response) =>
        {

            if (!response.HasErrors)
            {
                var data = SimpleJSON.JSON.Parse(response.JSONString);

                // The JSON nests the player's own entry under the board short code. Its Facebook
                // id feeds the avatar request below.
                string ID = (string)data["LEADERBOARD"]["externalIds"]["FB"];
                myObject.SetActive(true);
                FB.API(Util.GetPictureURL(ID, 50, 50), HttpMethod.GET, delegate (IGraphResult pictureResult)
                {
                    if (pictureResult.Error == null)
                    {
                        // The player's row keeps its Image directly on "Avatar". Leaderboard rows
                        // use the first child of "Avatar" instead.
                        myObject.transform.Find("Avatar").GetComponent<Image>().sprite = Sprite.Create(
                            pictureResult.Texture,
                            new Rect(0, 0, pictureResult.Texture.width, pictureResult.Texture.height),
                            new Vector2(0.5f, 0.5f));
                    }
                });

                myObject.transform.Find("Name").GetComponent<Text>().text = (string)data["LEADERBOARD"]["userName"];
                myObject.transform.Find("Order").GetComponent<Text>().text = (string)data["LEADERBOARD"]["rank"];
                myObject.transform.Find("Text").GetComponent<Text>().text = (string)data["LEADERBOARD"]["SCORE"];
            }

        });

    }
    /// <summary>
    /// Text is filled at once. The avatar callback captures go and fills the picture later. Ranks
    /// 1–3 use "Order" with sprite index rank−1 and hide "OrderNormal". Any other rank uses
    /// "OrderNormal" with index 3. For example, rank 2 gets frameOrders[1], and rank 7 gets
    /// frameOrders[3] with the label "7". Both sprite arrays therefore need at least four items.
    /// </summary>
    void LoadInfo(long rank, GameObject go, string name, long score, string ID)
    {
        FB.API(Util.GetPictureURL(ID, 50, 50), HttpMethod.GET, delegate (IGraphResult pictureResult)
        {
            if (pictureResult.Error == null)
            {
                go.transform.Find("Avatar").GetChild(0).GetComponent<Image>().sprite = Sprite.Create(
                    pictureResult.Texture,
                    new Rect(0, 0, pictureResult.Texture.width, pictureResult.Texture.height),
                    new Vector2(0.5f, 0.5f));
            }
        });

        go.transform.Find("Name").GetChild(0).GetComponent<Text>().text = Utils.NameToFormat(name, 12);
        go.transform.Find("Text").GetComponent<Text>().text = Utils.PointToFormat(score);
        if (rank == 1)
        {
            go.transform.Find("OrderNormal").gameObject.SetActive(false);
            go.transform.Find("Order").GetComponent<Image>().sprite = frameOrders[0];
            go.transform.Find("Order").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[0];
        }
        else if (rank == 2)
        {
            go.transform.Find("OrderNormal").gameObject.SetActive(false);
            go.transform.Find("Order").GetComponent<Image>().sprite = frameOrders[1];
            go.transform.Find("Order").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[1];
        }
        else if (rank == 3)
        {
            go.transform.Find("OrderNormal").gameObject.SetActive(false);
            go.transform.Find("Order").GetComponent<Image>().sprite = frameOrders[2];
            go.transform.Find("Order").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[2];
        }
        else
        {
            go.transform.Find("Order").gameObject.SetActive(false);
            go.transform.Find("OrderNormal").GetComponent<Image>().sprite = frameOrders[3];
            go.transform.Find("OrderNormal").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[3];

        }
        // Tracking the row lets GetLeaderboard destroy it on the next refetch and lets ShowLoading
        // detect that data has arrived.
        entries.Add(go);
    }
    public void PostScores(int score)
    {
        // Sends the score as the "SCORE" attribute of the "SUBMIT_SCORE" event. The outcome is
        // only logged.
        new LogEventRequest().SetEventKey("SUBMIT_SCORE")
                .SetEventAttribute("SCORE", score)
                .Send((response) => {
                    if (response.HasErrors)
                    {
                        Debug.Log("Failed");
                    }
                    else
                    {
                        Debug.Log("Successful");
                    }

                });
    }
    public void GetLeaderboard()
    {
        if (num_entry <= 0)
        {

            // Destroys the old rows before the list is cleared, because after clearing they would
            // stay in the hierarchy with no reference left to them.
            for (int i = 0; i < entries.Count; i++)
            {
                Destroy(entries[i]);
            }
            entries.Clear();
            num_entry = 0;
            new LeaderboardDataRequest()
                .SetEntryCount(20)
                .SetLeaderboardShortCode("LEADERBOARD")
                .Send((response) => {
                    if (!response.HasErrors)
                    {
                        Debug.Log("Found Leaderboard Data...");
                        foreach (var entry in response.Data)
                        {
                            // Increments the counter before the row is built. .Value on Rank and
                            // on SCORE needs both fields to be present in each entry.
                            num_entry++;
                            CreateOBJRank(entry.Rank.Value, entry.GetStringValue("userName"), entry.GetNumberValue("SCORE").Value, entry.ExternalIds.GetString("FB"));
                            Debug.Log(entry.Rank.ToString());
                            Debug.Log(entry.GetStringValue("userName"));
                            Debug.Log(entry.GetNumberValue("SCORE").ToString());
                            Debug.Log(entry.ExternalIds.GetString("FB"));
                        }
                    }
                    else
                    {
                        Debug.Log("Error Retrieving Leaderboard Data...");
                    }
                });
        }



    }

    void getavt(string ID)
    {
        // The picture comes back through FuntionGetProfilePic, which stores it in the ProfilePic
        // field rather than in a row.
        FB.API(Util.GetPictureURL(ID, 50, 50), HttpMethod.GET, FuntionGetProfilePic);
    }
    void FuntionGetProfilePic(IGraphResult result)
    {
        if (result.Error == null)
        {
            // The sprite covers the whole texture and has its pivot at the centre.
            ProfilePic = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            Debug.Log("error load img");
        }
    }
}

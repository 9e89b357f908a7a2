/*
 * Runs the Facebook side of the game: starting the SDK, logging in, loading the avatar, friends
 * and scores, sharing, inviting, and linking the login to GameSparks so the current score can be
 * posted. Control runs from setInit through FB.Init and initCallback to Facebooklogin and
 * LoginCallback, then into afterlogin, which starts the picture, friend, GameSparks and score
 * requests. PlayerPrefs keys are the state shared by these callbacks and the polling coroutines:
 * FBlogout becomes 0 on a successful login, failedFB becomes 0 on a login error, and flagFB
 * records a login that granted user_friends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class FB_Controller : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to awake is the one other scripts reach.
    /// </summary>
    public static FB_Controller main;

    //Invite
    public Sprite DefaultAvt;
    public CPanel facebookPanel;
    /// <summary>
    /// Static so the avatar outlives a scene load; it starts as DefaultAvt and is replaced once the
    /// profile picture arrives.
    /// </summary>
    public static Sprite saveAvatar;
    public GameObject invitePanel,publishPanel, facebookBtn;
    public List<string> listIdFriends = new List<string>();
    public List<string> listIdchoose = new List<string>();
    public bool isGSPLoggedIn;
	/// <summary>
	/// Counts the friends from the latest friend-list response; Sentquestest sends nothing while it
	/// is 0.
	/// </summary>
	public static int CountInvite;
    string permissions;
    bool isShare;
    bool isShareNormal;
    int numReconect;
    void Awake()
    {
        main = this;

    }

	void Start ()
    {
        // Only the first instance to start seeds the default, so an avatar loaded earlier is not
        // overwritten.
        if (saveAvatar == null)
        {
            saveAvatar = DefaultAvt;
        }
        // flagFB equals 1 only after afterlogin saw the user_friends permission, so a user who has
        // connected never sees the login button again.
        if(facebookBtn && PlayerPrefs.GetInt("flagFB", 0) == 1)
        {
            facebookBtn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("flagFB", 0) == 1)
        {
            // The automatic re-login runs only in the Main scene.
            if (SceneManager.GetActiveScene().name == "Main")
            {
                main.setInit();
            }
        }
		if (SceneManager.GetActiveScene().name == "Game")
		{
			PlayerPrefs.SetInt("begin", 1);
		}
    }
    //Logging In And Getting Facebook Info
    private void LoadAvatar()    
    {
        setInit();
    }


    public void setInit()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            Debug.Log("Init");
			// OnHideUnity is passed as the hide handler, so game time is paused whenever the SDK
			// hides the game.
			FB.Init(initCallback, OnHideUnity);
        }
        else
        {
            if (!FB.IsLoggedIn)
            {
                // failedFB defaults to 1 and is set to 0 by a login error, so after one failed
                // login this path stops opening the login dialog until afterlogin resets the key
                // to 1.
                if (PlayerPrefs.GetInt("failedFB", 1) == 1)
                {
                    Facebooklogin();
                }
                else return;
            }
            else
                afterlogin();
        }
    }


    private void initCallback()
    {
        if (FB.IsInitialized)
        { // Signal an app activation App Event
            FB.ActivateApp();
            if (!FB.IsLoggedIn)
            {
                Facebooklogin();
            }
            else
            {
                afterlogin();
            }
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Freezes game time with a time scale of 0 while the game is hidden and restores 1 when it is
    /// shown.
    /// </summary>
    private void OnHideUnity(bool On)
    {
        if (On)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }
    }

	private void Facebooklogin()
	{
        Debug.Log("FB is not login");
		FB.LogInWithReadPermissions(new List<string>() { "user_friends" }, this.LoginCallback);
	} 




		private void LoginCallback(ILoginResult result)
        {
            if (result.Error == null)
            {
                if (FB.IsLoggedIn)
                {
                    Debug.Log("It's is the halt!");
                    afterlogin();
                }
                else
                {
                    // A cancelled dialog ends the waits for this login, so a later tap tries again.
                    StopAllCoroutines();
                    isShare = isShareNormal = false;
                }
            }
            else
            {
                Debug.Log("It's is the normal");
                // A login error shows the failure popup and clears the stored flags; failedFB=0 is
                // also what ends the polling loops in the coroutines.
                UIServer.main.ShowPage("FBFailedPopup");
                PlayerPrefs.SetInt("failedFB", 0);
                PlayerPrefs.SetInt("flagFB", 0);
                PlayerPrefs.SetInt("rated", 0);
                PlayerPrefs.SetInt("flagFB0", 0);
            }
        }

        private void onShareFacebook()
        {
            if (FB.IsLoggedIn)
            {
				FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier), "Magic Jewel Legend", "A Great Puzzle Game By Bright Tile Studio For Free on Mobile!", new Uri("http://studio.example/img/icon_magic.png"));
                // The reward is granted only for the first share: with shared at 0 it posts 20
                // under key "1" to SetMoney and then stores shared=1.
                if (PlayerPrefs.GetInt("shared", 0) == 0)
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("1", 20);
                    NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", hashtable);
                    FindObjectOfType<RewardLuckyUI>().OnGetCoin();
                    PlayerPrefs.SetInt("shared", 1);
                }
            }
        }

        /// <summary>
        /// Shares the same link as onShareFacebook but never grants a reward.
        /// </summary>
        private void onShareFacebookNormal()
        {
            if (FB.IsLoggedIn)
            {
                FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier), "Magic Jewel Legend", "A Great Puzzle Game By Bright Tile Studio For Free on Mobile!", new Uri("http://studio.example/img/icon_magic.png"));
            }
        }

        public void shareGame()
        {
            // While a login-then-share coroutine is pending, further taps are ignored; the
            // coroutine clears the flag when it ends, or a cancelled login does.
            if (isShare) return;
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                isShare = true;
                StartCoroutine(setInitvsShare());
            }
            else
            {
                onShareFacebook();
            }
        }

        public void ShareGameNormal()
        {
            if (isShareNormal) return;
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                isShareNormal = true;
                StartCoroutine(setInitvsShareNormal());
            }
            else
            {
                onShareFacebookNormal();
            }
        }
        IEnumerator setInitvsShare()
        {
            setInit();
			int iBegin = 1;
			int iFailed = 1;
			// Waits until afterlogin writes FBlogout=0 or a login error writes failedFB=0. A
			// cancelled login stops this coroutine and clears isShare instead.
			while (iBegin == 1 && iFailed == 1)
			{
                yield return new WaitForSeconds(0.1f);
                iBegin = PlayerPrefs.GetInt("FBlogout", 1);
				iFailed = PlayerPrefs.GetInt("failedFB", 1);
			}
            // The extra half second after the wait ends comes before the share dialog is opened.
            yield return new WaitForSeconds(0.5f);
            Debug.Log("iBegin:" + iBegin);
            // iBegin is 0 only when afterlogin ran; if the loop ended on failedFB instead, nothing
            // is shared.
            if (iBegin != 1)
            {
                onShareFacebook();
            }
           isShare = false;
        }

        IEnumerator setInitvsShareNormal()
        {
            setInit();
            int iBegin = 1;
            int iFailed = 1;
            while (iBegin == 1 && iFailed == 1)
            {
                yield return new WaitForSeconds(0.1f);
                iBegin = PlayerPrefs.GetInt("FBlogout", 1);
                iFailed = PlayerPrefs.GetInt("failedFB", 1);
            }
            yield return new WaitForSeconds(0.5f);
            Debug.Log("iBegin:" + iBegin);
            if (iBegin != 1)
            {
                onShareFacebookNormal();
            }
            isShareNormal = false;
        }

        public void rateGame()
        {
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
			// Stores rated=1; a later login error resets it to 0.
			PlayerPrefs.SetInt("rated", 1);
		}

        public void likeGame()
        {
            Application.OpenURL("https://www.facebook.com/brighttilestudio.example");
            // Like sharing, liking pays the 20 only once, guarded by the liked key.
            if (PlayerPrefs.GetInt("liked", 0) == 0)
			{
				Hashtable hashtable = new Hashtable();
				hashtable.Add("1", 20);
				NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", hashtable);
				FindObjectOfType<RewardLuckyUI>().OnGetCoin();
                PlayerPrefs.SetInt("liked", 1);
			}
        }

        private void afterlogin()
        {
            Debug.Log("afterlogin");
            // The granted permissions are joined into the permissions string so the user_friends
            // check below is a substring test.
            foreach (string perm in AccessToken.CurrentAccessToken.Permissions)
            {
                permissions += " " + perm;
            }
            Debug.LogWarning("Permission1");
            // Writing FBlogout=0 ends every polling loop, and resetting failedFB to 1 lets setInit
            // offer the login dialog again later.
            PlayerPrefs.SetInt("FBlogout", 0);
            PlayerPrefs.SetInt("failedFB", 1);
            GetUserInfo();
            // Without user_friends the friend list, GameSparks link and score query are skipped,
            // and flagFB0=1 records that case.
            if (permissions.Contains("user_friends"))
            {
                GetFriendsID();
                PlayerPrefs.SetInt("flagFB", 1);
                if(facebookBtn)
                {
					facebookBtn.SetActive(false);
                }
                GameSparkslogin();
                NotificationCenter.DefaultCenter.PostNotification(this, "SetAvatar");
                QueryScores();
            }
            else
            {
                PlayerPrefs.SetInt("flagFB", 0);
                PlayerPrefs.SetInt("flagFB0", 1);
            }
        }

        /// <summary>
        /// Login without setting
        /// </summary>
        private void loginWithoutSetting()
        {
            foreach (string perm in AccessToken.CurrentAccessToken.Permissions)
            {
                permissions += " " + perm;
            }
            GetUserInfo();
            if (permissions.Contains("user_friends"))
            {
                GetFriendsID();
                if(facebookBtn)
                {
					facebookBtn.SetActive(false);
                }
                NotificationCenter.DefaultCenter.PostNotification(this, "SetAvatar");
                QueryScores();
            }
        }

        public void GetFriendsID()
    {
        FB.API("/me/invitable_friends?limit=50", HttpMethod.GET, IdFriendsCallback);
    }

    void IdFriendsCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
			// Each entry is cast to a dictionary and must hold "id" and "picture"/"data" keys; the
			// lists and CountInvite are rebuilt from scratch on every successful response.
			List<object> friendList = Util.DeserializeScores(result.RawResult);
			FB_Preference.Friends = friendList;
			listIdFriends.Clear();
			listIdchoose.Clear();
			CountInvite = 0;
			foreach (object o in friendList)
			{
				var entry = (Dictionary<string, object>)o;
				var picture = (Dictionary<string, object>)entry["picture"];
				var pictureData = (Dictionary<string, object>)picture["data"];

				// Every friend goes into both lists and counts in CountInvite, once per call.
				listIdFriends.Add(entry["id"].ToString());
				listIdchoose.Add(entry["id"].ToString());
				CountInvite++;
			}
        }
        else
        {
            Debug.LogWarning("Can't get friend");
        }
    }

    public void GetUserInfo()
    {
        FB.API(Util.GetPictureURL("me", 64, 64), HttpMethod.GET, FuntionGetProfilePic);
    }

    void FuntionGetProfilePic(IGraphResult result)
    {
        if (result.Error == null)
        {
            // The sprite covers the whole returned texture with a centred pivot.
            saveAvatar = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    public void OnClick_FB()
    {
        setInit();
        StartCoroutine(ILoadAndWaitMoney());
    }

	IEnumerator ILoadAndWaitMoney()
	{
		int iBegin = 1;
		int iFailed = 1;
		// Waits until login succeeds (FBlogout=0) or fails (failedFB=0), then hides the login
		// button only on success.
		while (iBegin == 1 && iFailed == 1)
		{
			yield return new WaitForSeconds(0.1f);
			iBegin = PlayerPrefs.GetInt("FBlogout", 1);
			iFailed = PlayerPrefs.GetInt("failedFB", 1);
		}
        if (iBegin != 1)
		{
			if (facebookBtn.activeSelf)
			{
				facebookBtn.SetActive(false);
			}
		}
		else
		{
			yield return 0;
		}
        
	}

    //Invite Friends

    public void Sentquestest(List<string> listID)
    {
        if (CountInvite > 0)
        {
            // The request result is ignored, so a failed or cancelled invite leaves no trace here.
            FB.AppRequest("Great game, Join me now!", listID, null, null, null, null, "Invite Friends", delegate (IAppRequestResult result) { return; });
        }
    }

        public void CancelRate()
        {
            LevelButtonMap.rateAmount = 0;
            UIServer.main.HideCurrent();
        }

    //LogOut
    public void Logout()
    {
        // FBlogout=1 makes the polling coroutines wait again until the next successful login.
        PlayerPrefs.SetInt("FBlogout", 1);
        FB.LogOut();
    }

    public void QueryScores()
    {
        FB.API(FB.AppId + "/scores", HttpMethod.GET, ScoresCallback);
    }

    void ScoresCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
            FB_Preference.ScoreList = Util.DeserializeScores(result.RawResult);
        }
    }


    public void LoginRead()
    {
        // No callback is passed, so the outcome of this login is not handled in this class.
        FB.LogInWithReadPermissions(perms: new List<string>() { "user_friends" });
    }


    public void HideLoginFB()
    {
        PlayerPrefs.SetInt("showagain", 1);
    }

	public void GameSparkslogin()
	{
        // numReconect is never reset in this class, so failed attempts retry by recursion only
        // until five attempts in total have been made, counting from the first call; e.g. a fifth
        // failure stops retrying, and later calls send a single request each.
        numReconect++;
		if (FB.IsLoggedIn)
		{
			Debug.Log("Connecting GameSparks with Facebook access token");

			new FacebookConnectRequest().SetAccessToken(AccessToken.CurrentAccessToken.TokenString).Send((response) => {
				if (response.HasErrors)
				{
					//failed to authenticate.
					Debug.Log("Something failed with connecting with Facebook");
                    if (numReconect < 5)  GameSparkslogin();
				}
				else
				{
					//Authentication was successful
                    isGSPLoggedIn = true;
					Debug.Log("Connecting GameSparks successful " + numReconect.ToString());
					// After a successful link the current score from FieldLevel.main is posted
					// straight away.
					PostScores(FieldLevel.main.getScore());
				}
			});
		}
	}

	public void PostScores(int score)
	{
		//  Lets post to the leaderboard to win fame!
		new LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("SCORE", score).Send((response) => {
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

}

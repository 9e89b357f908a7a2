/*
 * Builds the friend list for a Facebook invite screen and tracks which friends are selected. On
 * Start it walks FB_Preference.Friends, records each friend id in originalList, creates one row
 * under parent for each friend and loads that friend's avatar in a coroutine. selectList starts as
 * a full copy of originalList, so every friend is selected by default. The row toggles add or
 * remove ids, and the master toggle resets the list to all or none. OnClick_Sent hands selectList
 * to FB_Controller.main.Sentquestest, or shows a notice if the list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameSparks.Api.Messages;
using MiniJSON;
using GameSparks.Core;
using GameSparks.Api.Requests;
using System.Collections.Generic;
public class InviteFriends : MonoBehaviour
{
    public GameObject prefFriends;
    public Transform parent;

    [HideInInspector]
    public List<string> selectList = new List<string> ();
    [HideInInspector]
    public List<string> originalList = new List<string> ();

    void Start ()
    {
        OnGetListFriends();
	}

    public void CreateOBJ ( string url , string name , string id )
    {
        GameObject item = (GameObject)Instantiate (prefFriends , parent.position , Quaternion.identity , parent);
        // The row takes the friend id as its name, which ties each instantiated row to its entry
        // in originalList.
        item.name = id;
        StartCoroutine (LoadInfo (url , item , name));
    }

    void OnGetListFriends ()
    {
        GetListFriends ();
    }
    void GetListFriends ()
    {
        foreach (object friend in FB_Preference.Friends) {
            // Each friend must be a dictionary whose "picture" entry holds a "data" dictionary
            // with a "url". A missing key or a different type throws, and that stops the loop for
            // the remaining friends.
            var friend_ = (Dictionary<string , object>)friend;
            var picture = (Dictionary<string , object>)friend_["picture"];
            var data = (Dictionary<string , object>)picture["data"];
            originalList.Add (friend_["id"].ToString ());
            CreateOBJ (data["url"].ToString () , friend_["name"].ToString () , friend_["id"].ToString ());
        }
        // The list is copied after the loop so that every friend starts out selected. Because it
        // is a separate list, later Add and Remove calls on selectList leave originalList
        // untouched.
        selectList = new List<string> (originalList);
    }

    IEnumerator LoadInfo ( string url , GameObject go , string name )
    {
        WWW www = new WWW (url);
        // The row keeps its prefab avatar and name until the download finishes, because the name
        // is only set afterwards.
        yield return www;
        Texture2D texture = www.texture;


        Sprite sprite = Sprite.Create (texture , new Rect (0 , 0 , texture.width , texture.height) , new Vector2 (0.5f , 0.5f));
        go.transform.Find ("Avatar").GetComponent<Image> ().sprite = sprite;
        go.transform.Find ("Name").GetComponent<Text> ().text = name;
    }

    void Update ()
    {


    }


    public void OnClick_Check ( string id )
    {
        // There is no duplicate check, so checking the same id twice puts it in selectList twice.
        selectList.Add (id);

    }
    public void OnClick_Uncheck ( string id )
    {

        // List.Remove drops only the first occurrence of the id, and does nothing if the id is not
        // in the list.
        selectList.Remove (id);

    }
    /// <summary>
    /// Sets every row toggle to match the master toggle, and selectList with them.
    /// </summary>
    public void OnClick_SelectAll ( GameObject go )
    {
        // Setting isOn on a Unity Toggle fires its onValueChanged handlers. The list is replaced
        // or cleared after the loop, so it ends up all or empty whatever those handlers did.
        if (go.GetComponent<Toggle> ().isOn) {
            for (int i = 0; i < parent.childCount; i++) {
                parent.GetChild (i).GetComponent<Toggle> ().isOn = true;
            }
            selectList = new List<string> (originalList);
        }
        else {
            for (int i = 0; i < parent.childCount; i++) {
                parent.GetChild (i).GetComponent<Toggle> ().isOn = false;
            }
            selectList.Clear ();
        }
    }

    public void OnClick_Sent ()
    {

        if (selectList.Count > 0) {

            FB_Controller.main.Sentquestest (selectList);
        }
        else {
            // Keys "1" and "2" carry the title and message that UIServer.main.ShowNotify displays.
            Hashtable data = new Hashtable ();
            data.Add ("1" , "Facebook");
            data.Add ("2" , "You don't select any friends!");
            data.Add ("3" , false);
            UIServer.main.ShowNotify (data);
        }

    }
}

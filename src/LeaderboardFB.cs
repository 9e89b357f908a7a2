/*
 * Fills friend leaderboard rows. GetListFriends walks FB_Preference.Friends. LoadInfo is a
 * coroutine that downloads a picture, turns it into a sprite for the row's Avatar image, and then
 * fills the row's Name, Order and score texts.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardFB : MonoBehaviour
{
	public GameObject prefFriends;
	public Transform parent;

	public GameObject loading;
	
	void GetListFriends()
	{
		// Each entry must be a dictionary whose picture value is a dictionary holding a data
		// dictionary, or a cast throws.
		foreach (object pair in FB_Preference.Friends) {
			Dictionary<string, object> e = (Dictionary<string, object>)pair;
			Dictionary<string, object> p = (Dictionary<string, object>)e ["picture"];
			Dictionary<string, object> d = (Dictionary<string, object>)p ["data"];
		}
	}

	IEnumerator LoadInfo(string url, GameObject go, string name, int order, int level)
	{
		WWW www = new WWW(url);
		// The texts below are set only after the download finishes, so a row shows no name until
		// its picture arrives.
		yield return www;
		Texture2D texture = www.texture;
		// The sprite covers the whole texture and pivots at its center.
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height ), new Vector2(0.5f, 0.5f));
		go.transform.Find("Avatar").GetComponent<UnityEngine.UI.Image>().sprite = sprite;

		go.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = name;
		// An order of 3 shows as "3. ".
		go.transform.Find("Order").GetComponent<UnityEngine.UI.Text>().text = order.ToString() + ". ";
		go.transform.Find("score").GetComponent<UnityEngine.UI.Text>().text = level.ToString() ;
	}
}

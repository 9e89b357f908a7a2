/*
 * Runs a cross-promotion popup. Start downloads an XML list of promoted games, keeps the last
 * pushgame entry, and on some launches shows PushGamePopup with that game's icon and name. A
 * launch counter and a download flag persist in PlayerPrefs. The download button opens the
 * promoted link and grants coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml;
using System.Xml.XPath;

public class JalvarexPush : MonoBehaviour
{

    string linkPush, namePush, linkicon, IdGame;
    int status;
    public GameObject panelPush;

    public Image icon;
    public Text Gamename;
    private int countpush;

    void Start()
    {
        countpush = PlayerPrefs.GetInt("countpush", 0);
        StartCoroutine(LoadXML());

    }

    IEnumerator LoadXML()
    {
        IdGame = Application.identifier;
        WWW www = new WWW("http://moregames.example/more_game/files/android.xml");
        yield return www;
        if (www.text != "Page not found" && www.text != string.Empty)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);
            XmlNodeList Cardnode = xmlDoc.SelectNodes("/moregames/pushgame");
            if (Cardnode != null)
            {
                // Each node overwrites the fields, so only the last pushgame entry is used.
                foreach (XmlNode nodeCard in Cardnode)
                {
                    status = int.Parse(nodeCard["status"].InnerText);
                    namePush = nodeCard["name"].InnerText;
                    linkicon = nodeCard["icon"].InnerText;
                    linkPush = nodeCard["link"].InnerText;
                }
                // The promo applies only when status is 1 and its link does not contain this app's
                // identifier; otherwise the push flag is reset to 0.
                if (status == 1 && !linkPush.Contains(IdGame))
                {
                    countpush++;
                    // This check reads the stored count, not the incremented one. A stored value
                    // of 0 to 4 only saves count + 1 and stops, while a stored 5 goes on to try
                    // the popup.
                    if (PlayerPrefs.GetInt("countpush", 0) != 5)
                    {
                        PlayerPrefs.SetInt("countpush", countpush);
                        yield break;
                    }
                    // The popup also needs push 0, begin 1 and neither map flag set. If any of
                    // these fails, storage keeps 5 and the next launch tries again.
                    if (PlayerPrefs.GetInt("push") == 0 && PlayerPrefs.GetInt("begin", 0) == 1 && !LevelButtonMap.gotoMapFlag && !LevelButtonMap.reachMapFlag)
                    {
                        FieldData.unable = true;
                        UIServer.main.ShowPage("PushGamePopup");

                        countpush = 0;
                        PlayerPrefs.SetInt("countpush", countpush);
                        StartCoroutine(initpush());
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("push", 0);
                }


            }
            else
            {
                Debug.Log(" something else!");
            }

        }
        else
        {
            Debug.Log("don't load!");
        }

    }
    IEnumerator initpush()
    {
        WWW www = new WWW(linkicon);
        yield return www;
        if (www.texture != null)
            icon.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        Gamename.text = namePush;
    }

    void Update()
    {

    }

    public void download()
    {
        // Setting push to 1 keeps the popup from appearing until a later check resets the flag.
        PlayerPrefs.SetInt("push", 1);
        Application.OpenURL(linkPush);
        Hashtable h = new Hashtable();
        h.Add("1", 80);
        NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", h);

        Object.FindObjectOfType<RewardLuckyUI>().OnGetCoin();
        panelPush.SetActive(false);
        FieldData.unable = false;
    }
}

/*
 * Downloads an XML feed once at start and writes its data into CC_Interface.Current. That data is
 * a sale flag and proportion for entries linking to this game, the links and icons of other games,
 * and a push-game offer. Start sets the static current field before the coroutine runs. If the
 * response text is empty or reads "Page not found", nothing is parsed.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
public class CC_Sale : MonoBehaviour
{
    string IdGame;
    [HideInInspector]
    public List<string> linkApp = new List<string>();
    [HideInInspector]
    public List<string> linkIcon = new List<string>();
    #region singleton
    public static CC_Sale current;
    #endregion
    void Start()
    {
        current = this;
        StartCoroutine(LoadXML());
    }
    IEnumerator LoadXML()
    {
        // The app identifier is matched against each link to recognise entries that point to this
        // game.
        IdGame = Application.identifier;
        WWW www = new WWW("http://moregames.example/more_game/files/android.xml");
        yield return www;
        string contentTxt = www.text;
        if (www.text != "Page not found" && www.text != string.Empty)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(contentTxt);
            XmlNodeList nodeSale = document.SelectNodes("/moregames/sale");
            if (nodeSale != null)
            {
                foreach (XmlNode nodeMain in nodeSale)
                {
                    // A sale applies only when its status is nonzero and its link contains this
                    // game's identifier; int.Parse throws on a non-numeric status.
                    if (int.Parse(nodeMain["status"].InnerText) != 0)
                    {
                        if (nodeMain["link"].InnerText.Contains(IdGame))
                        {
                            CC_Interface.Current.SaleState = true;
                            CC_Interface.Current.propo_sale = int.Parse(nodeMain["proportion"].InnerText);
                        }
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log(" something else!");
            }
            XmlNodeList nodesApp = document.SelectNodes("/moregames/app");
            if (nodesApp != null)
            {
                foreach (XmlNode nodeMain in nodesApp)
                {
                    // Skips this game's own entry, so both lists hold only other games and stay
                    // index-aligned.
                    if (nodeMain["link"].InnerText.Contains(IdGame))
                    {
                        continue;
                    }
                    else
                    {
                        CC_Interface.Current.linkApp.Add(nodeMain["link"].InnerText);
                        CC_Interface.Current.linkIcon.Add(nodeMain["icon"].InnerText);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log(" something else!");
            }
            XmlNodeList nodesPushGame = document.SelectNodes("/moregames/pushgame");
            if (nodesPushGame != null)
            {
                foreach (XmlNode nodeMain in nodesPushGame)
                {
                    // Each pushgame node overwrites the previous values, so only the last node's
                    // status, name, icon and link remain.
                    status = int.Parse(nodeMain["status"].InnerText);
                    CC_Interface.Current.NamePush = nodeMain["name"].InnerText;
                    CC_Interface.Current.UrlIconPush = nodeMain["icon"].InnerText;
                    CC_Interface.Current.UrlPush = nodeMain["link"].InnerText;
                }
                // A push is offered only when the status is 1, its link is another game, and the
                // saved push flag is 0; in every other case the flag is reset to 0.
                if (status == 1 && !CC_Interface.Current.UrlPush.Contains(IdGame))
                {
                    if (PlayerPrefs.GetInt("push") == 0)
                    {
                        CC_Interface.Current.PushState = true;
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("push", 0);
                }
            }
            else
            {
                UnityEngine.Debug.Log(" something else!");
            }
        }
        else
        {
            Debug.Log("don't load!");
        }
    }
    /// <summary>
    /// Stays 0 when there is no pushgame node, so the short-circuit skips the UrlPush check and the
    /// flag is reset.
    /// </summary>
    int status;
}

/*
 * Shows the lose popup. Each call first hides the four reason objects. The overload that takes a
 * FieldTarget then turns on the one object that matches the target. Both overloads write the
 * session score over the level's first-star score into the child Text named "Score_". No state is
 * kept between calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoseUI : MonoBehaviour
{
    public GameObject enemyObject;
    public GameObject webObject;
    public GameObject iceObject;
    public GameObject missionObject;
    public GameObject tittleObject;
  
    /// <summary>
    /// Resets every reason object, so a popup shown again for a different target never keeps the
    /// earlier one visible.
    /// </summary>
    void Initialize()
    {
        enemyObject.SetActive(false);
        webObject.SetActive(false);
        iceObject.SetActive(false);
        missionObject.SetActive(false);
    }
    public void ShowLosePopup(FieldTarget target)
    {
        Initialize();
        // A FieldTarget with no case here leaves all four reason objects hidden.
        switch (target)
        {
            case FieldTarget.Web:
                {
                    webObject.SetActive(true);
                    break;
                }
            case FieldTarget.Ice:
                {
                    iceObject.SetActive(true);
                    break;
                }
            case FieldTarget.Mission:
                {
                    missionObject.SetActive(true);
                    break;
                }
            case FieldTarget.Enemy:
                {
                    enemyObject.SetActive(true);
                    break;
                }
        }
        // A score of 1200 with a first-star score of 1500 gives "Score: 1200/1500".
        transform.Find("Score_").GetComponent<Text>().text = "Score: " + SessionAssistant.main.score.ToString() + "/" + DataAssistant.main.levelProfile.firstStarScore.ToString();
        
    }
    public void ShowLosePopup()
    {
        Initialize();
        transform.Find("Score_").GetComponent<Text>().text = "Score: " + SessionAssistant.main.score.ToString() + "/" + DataAssistant.main.levelProfile.firstStarScore.ToString();
    }
}

/*
 * Fills the win popup with the score against the first-star target and the level's stored high
 * score. After 0.7 s it reveals the earned stars one by one, half a second apart, and hides the
 * rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WinStar : MonoBehaviour {
    public GameObject[] stars;
    public Transform[] destinations;

    IEnumerator SetStar()
    {
        

        yield return new WaitForSeconds(0.7f);

        int score = SessionAssistant.main.score;
        int amount = 1;
        // A score below the first-star threshold still earns one star; with thresholds
        // 1000/2000/3000, a score of 2500 earns 2.
        if(score >= DataAssistant.main.levelProfile.thirdStarScore) { amount = 3; }
        else if(score >= DataAssistant.main.levelProfile.secondStarScore) { amount = 2; }
        else {amount = 1;}

        for (int i = 0; i < 3; i++)
        {
            // Stars with index below amount fly to destinations[i]; the others are hidden only
            // after the earned stars' waits have passed.
            if(i <= amount - 1)
            {
                stars[i].SetActive(true);
                stars[i].GetComponent<StarMoveByPath>().MoveStarByPath(destinations[i].position);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }

	public void Clean () {
		Debug.LogWarning("on complete star move2");
	}

    public void ShowWinPopup()
    {
        StartCoroutine(SetStar());
        // Looks up the current level's record in FieldLevel to read its high score.
        var heightScore = FieldLevel.main.levels.Find(l => l.lv == DataAssistant.main.levelProfile.level);
        GameObject star = transform.Find("Type_").gameObject;
        star.GetComponent<Text>().text = "Score: " + SessionAssistant.main.score.ToString() + "/" + DataAssistant.main.levelProfile.firstStarScore;
        star = transform.Find("Point_").gameObject;
        star.GetComponent<Text>().text = "HighScore: " + heightScore.highScore.ToString();
    }

    void Update()
    {
    }
}

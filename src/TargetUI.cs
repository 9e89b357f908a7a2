/*
 * Writes the level's first-star score into this object's Text once, on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetUI : MonoBehaviour
{

    Text target;
    void Start()
    {
        target = GetComponent<Text>();
        target.text = DataAssistant.main.levelProfile.firstStarScore.ToString();
    }
}

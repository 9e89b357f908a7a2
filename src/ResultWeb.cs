/*
 * On every enable, writes the session's destroyed web over its web count, such as "3/8", into the
 * first child Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultWeb : MonoBehaviour
{

    Text label;

    void Awake()
    {

    }

    void OnEnable()
    {
        label = GetComponentInChildren<Text>();
        int destroyedEnemy = SessionAssistant.main.destroyedWeb;
        label.text = destroyedEnemy.ToString() + "/" + SessionAssistant.main.web.ToString();
    }

    void Update()
    {

    }
}

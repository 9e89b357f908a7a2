/*
 * On every enable, writes the session's destroyed ice over its ice count, such as "4/10", into the
 * first child Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultIce : MonoBehaviour {

    Text label;

    void Awake()
    {

    }

    void OnEnable()
    {
        label = GetComponentInChildren<Text>();
        int destroyedEnemy = SessionAssistant.main.destroyedIce;
        label.text = destroyedEnemy.ToString() + "/" + SessionAssistant.main.ice.ToString();
    }

    void Update()
    {

    }
}

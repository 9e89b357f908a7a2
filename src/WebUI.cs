using UnityEngine;
using UnityEngine.UI;

public class WebUI : MonoBehaviour
{

    Text textWeb;

    // Use this for initialization
    void Awake()
    {
        textWeb = GetComponent<Text>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame, so the label follows SessionAssistant.main.web_ as it changes.
        textWeb.text = SessionAssistant.main.web_.ToString();
    }
}

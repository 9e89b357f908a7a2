/*
 * Records Menu as the current scene in Awake, then starts music in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAssistant : MonoBehaviour {
    public GameObject btn_FB;

    private void Awake() {
        LoadingScene.CURRENT_SCENE = "Menu";
    }
    void Start() {
        AudioAssistant.main.PlayMusic();
    }
}

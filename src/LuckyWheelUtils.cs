/*
 * Each time it is enabled, plays the lucky music and picks one state. With a spin held (spin == 1)
 * the play button shows. Otherwise an enabled watch button shows when a free video is on offer, or
 * a greyed watch button and the timer show.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyWheelUtils : MonoBehaviour {
	public GameObject timeObject;
	public GameObject playObject;
	public GameObject watchObject;


	// Use this for initialization
	void OnEnable () {
		AudioAssistant.main.PlayLuckyMusic();
		Initialize ();
	}
	
	void Start () {
	}
	void Update () {
	}

	public void Initialize(){
		int tempSpin = FreeCoinLuckyUtils.main.spin;
		// Any spin value other than 1 falls to the video branches.
		if (tempSpin == 1) {
			playObject.SetActive (true);
			playObject.GetComponent<Button>().interactable = true;
			playObject.GetComponentInChildren<Text>(true).color = Color.white;
			timeObject.SetActive (false);
			watchObject.SetActive (false);
		} else {
			if(FreeCoinLuckyUtils.main.canFreeLucky == "yes"){
				playObject.SetActive (false);
				timeObject.SetActive (false);
				watchObject.SetActive (true);
				watchObject.GetComponent<Button>().interactable = true;
				watchObject.GetComponentInChildren<Text>(true).color = Color.white;
			}else{
				timeObject.SetActive (true);
				playObject.SetActive (false);
				watchObject.SetActive (true);
				watchObject.GetComponent<Button>().interactable = false;
				watchObject.GetComponentInChildren<Text>(true).color = Color.gray;
			}
		}
	}
}

/*
 * Fills in up to three star images as the session score passes each level threshold, each time
 * swapping the sprite, playing a sound and placing a crush effect on that star once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StarUI : MonoBehaviour {
	List<Image> images;
	bool check1,check2,check3;

	public Sprite starSprite;

	void Start () {
		// Child order sets star order, so the first three children must carry Image components for
		// stars one to three.
		images = new List<Image>();

		for(int i = 0 ; i < transform.childCount ; i++){
			images.Add(transform.GetChild(i).GetComponent<Image>());
		}
	}
	
	void Update () {
		// The score must exceed the threshold, not equal it, so a threshold of 100 fires at 101;
		// the flag keeps each star from firing again.
		if(SessionAssistant.main.score > DataAssistant.main.levelProfile.firstStarScore && !check1) {
			check1 = true;
			images[0].sprite = starSprite;
			// 播放星星音效
			AudioAssistant.Shot("star1");
			// 飞散的动画特效
			GameObject crush = ContainAssistant.main.GetItem("StarCrush");
			crush.transform.position = images[0].transform.position;
		}

		if(SessionAssistant.main.score > DataAssistant.main.levelProfile.secondStarScore && !check2) {
			check2 = true;
			images[1].sprite = starSprite;
			AudioAssistant.Shot ("star2");
			GameObject crush = ContainAssistant.main.GetItem("StarCrush");
			crush.transform.position = images[1].transform.position;
		}

		if(SessionAssistant.main.score > DataAssistant.main.levelProfile.thirdStarScore && !check3) {
			check3 = true;
			images[2].sprite = starSprite;
			AudioAssistant.Shot ("star3");
			GameObject crush = ContainAssistant.main.GetItem("StarCrush");
			crush.transform.position = images[2].transform.position;
		}
	}
}

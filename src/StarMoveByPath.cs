/*
 * Tweens a star to a destination over 0.8 seconds while spinning it, then plays a sound named
 * after the object and spawns a crush effect where it lands.
 */
using UnityEngine;

public class StarMoveByPath : MonoBehaviour {

	void Start () {
	}
	
	public void MoveStarByPath (Vector3 destination) {
		iTween.MoveTo (gameObject, iTween.Hash ("position", destination, "time", 0.8f, "easeType", iTween.EaseType.linear, "onComplete", "OnComplete"));
		iTween.RotateBy (gameObject, iTween.Hash ("z", 1.0f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.none));
	}

	void OnComplete () {
		// Until the player has rated, arriving on level 2 or when rateAmount is 5 skips both the
		// sound and the effect.
		if (PlayerPrefs.GetInt("rated",0) == 0) {
			if (DataAssistant.main.levelProfile.level == 2 || LevelButtonMap.rateAmount == 5) {
				return;
			}
		}

		AudioAssistant.Shot(name);

		GameObject crush = ContainAssistant.main.GetItem("StarCrush");
		crush.transform.position = transform.position;
	}
	
	void Update () {	
	}
}

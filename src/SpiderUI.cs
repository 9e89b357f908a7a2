/*
 * Copies the session's spider count into this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpiderUI : MonoBehaviour {
	Text spider;

	void Awake () {
		spider = GetComponent<Text>();
	}

	void Update () {
		spider.text = SessionAssistant.main.spider.ToString();
	}
}

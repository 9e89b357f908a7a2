/*
 * Show flips the stick object between visible and hidden on each call; Hide always hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberUI : MonoBehaviour 
{
	public bool active;
	public GameObject stick;

	void Awake () {

		
	}

	void Start () {
	
	}

	public void Show() {
		if(stick.activeSelf) {
			stick.SetActive(false);
		} else {
			stick.SetActive(true);
		}
	}
	public void Hide() {
		stick.SetActive(false);
	}

	void Update () {
		
	}


}

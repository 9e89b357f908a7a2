using UnityEngine;
using UnityEngine.UI;

public class RmAdsNode : MonoBehaviour {
	public Text coin_text;
	// Use this for initialization
	void Start () {
		// The reward label is fixed at "+300" and set once in Start.
		coin_text.text = "+300";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

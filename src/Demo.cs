using UnityEngine;
using UnityEngine.UI ;
public class Demo : MonoBehaviour {
	public Button[] arrBtn;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 2; i++) {
			// Each listener needs its own copy of i; otherwise every button would log 2.
			int index = i;
			arrBtn[i].onClick.AddListener(
				() => Display(index)
				);
		}
	}

	public void Display(int iIndex){
		Debug.Log(iIndex);
	}
	// Update is called once per frame
	void Update () {
	
	}
}

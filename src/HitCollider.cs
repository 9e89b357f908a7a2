using UnityEngine;

public class HitCollider : MonoBehaviour {

	/// <summary>
	/// Static, so taps add up across every HitCollider instance.
	/// </summary>
	static public int count = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnMouseDown ()
	{
		if (gameObject.name == "TopBlock") {
						count = count + 5;		
				}
		Debug.Log ("Count Hack: " + count);
		// Only TopBlock taps add 5, so the seventh one reaches exactly 35.
		if (count == 35) {
			SessionAssistant.main.QuitByCheat ();
				count = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

public class SceneAssistant : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Static, so it can be called without a scene instance.
	/// </summary>
	public static void LoadScene()
	{
	}

}

using UnityEngine;

public abstract class ResultArchive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Non-virtual entry point; subclasses supply the work by overriding Archive.
	/// </summary>
	public void SetActive()
	{
		Archive();
	}

	public abstract void Archive();
}

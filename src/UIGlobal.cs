/*
 * Publishes itself as the static main in Awake. When DataAssistant.SceneNumber is 0 and MapEditor
 * is active, it looks up the object named Canvas and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlobal : MonoBehaviour
{

	
	public GameObject MapEditor;
	public static UIGlobal main = null;
	
	
	void Awake () {
		
		main = this;
        if(DataAssistant.SceneNumber == 0)
        {
            if (MapEditor.activeSelf == true)
            {
                GameObject canvas = GameObject.Find("Canvas");
                canvas.SetActive(false);
            }
        }
		
	}
	
	// Use this for initialization
	void Start ()
	{
				
	}
	
	// Update is called once per frame
	void Update () {
				
	}
}

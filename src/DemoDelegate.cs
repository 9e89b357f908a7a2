using UnityEngine;

public class DemoDelegate : MonoBehaviour {
	public delegate void ShowLog (string str);
	/// <summary>
	/// Default handler just logs; callers may assign another ShowLog.
	/// </summary>
	public ShowLog Show = (string str)=>{
		Debug.Log (str);
	};

	int[] array = new int[]{10,4,3,2,8,6,5,7,9,1};

	// Use this for initialization
	void Start () {
		System.Func<string, int> CaculateLenght = (string s)=>{ // delegate
            return s.Length;
        };
        // Logs 14, the string's character count.
        Debug.Log(CaculateLenght("Ten toi la no1"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

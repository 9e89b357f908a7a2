using UnityEngine;

public class CrystalRotator : MonoBehaviour {

    float signX;
    float signY;

    float speed = 10f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update()
    {
        // Spins at speed degrees per second, scaled per axis by signX and signY.
        transform.Rotate(new Vector3(signX * speed * Time.deltaTime, signY * speed * Time.deltaTime, 0));
	}
}

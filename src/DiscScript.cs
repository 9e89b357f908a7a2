/*
 * Spins a wheel of cellCount equal cells. Each frame the disc turns backward toward a marker
 * cell's angle. On reaching it, the disc slows by acceleration, punches the ticker, plays a click
 * and targets the previous cell. SpinWheel sets a random start speed and the first target. Once
 * the speed falls to acceleration or below, StopWheel turns the last reached cell into a reward
 * index and sends it as a Reward message.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiscScript : MonoBehaviour
{
	public LuckyWheel luckyWheel;

	public bool rot = true;
	public float MAX_VELOCITY = 1000f;

	private Quaternion lastRotation;
	private GameObject cellScript;

	public GameObject ticker;
	public GameObject parentObject;

	public float time_punch = 0.1f;
	public float amount_punch = 100;

	public float velocity = 600.0f;
	public Vector3 eulerAngle = Vector3.zero;

	private float acceleration = 10.0f;
	private float velocityLimit = 80.0f;
	private Vector3 zVector = Vector3.zero;

	public bool isPlaying = false, isReady = false;

	public int cellCount = 8;
	private List<GameObject> cells;

	private float sign = 1.0f;
	private int Index;

	// Use this for initialization
	void Start ()
	{
		cells = new List<GameObject> ();
		for (int i = 0; i < cellCount; i++) {
			GameObject go = new GameObject (i.ToString ());
			go.transform.parent = parentObject.transform;
			// Markers sit at 360*i/cellCount degrees, e.g. 0, 45 … 315 for eight cells.
			go.transform.eulerAngles = new Vector3 (0, 0, 360 * i / cellCount);
			cells.Add (go);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!isPlaying) {
			return;
		}

		if (velocity <= acceleration && isPlaying) {
			StopWheel ();
		}

		eulerAngle.z = 0;
		if (cellScript && transform.eulerAngles != cellScript.transform.eulerAngles && velocity > 0) {
			if (!rot)
				rot = true;
			eulerAngle.z = 100;
			eulerAngle = eulerAngle.normalized * velocity;
			transform.eulerAngles -= eulerAngle * Time.deltaTime;

			// Within one frame's step of the target, the disc snaps to it so that the next frame
			// takes the else branch.
			if (Mathf.Abs (transform.eulerAngles.z - cellScript.transform.eulerAngles.z) < velocity * Time.deltaTime) {
				zVector = transform.eulerAngles;
				zVector.z = cellScript.transform.eulerAngles.z;
				transform.eulerAngles = zVector;
			}
		} else {
			// rot lets the tick run once per reached cell.
			if (rot) {
				velocity -= acceleration;

				rot = false;

				if (velocity > 600) {
					amount_punch = 80;
					time_punch = 0.1f;
				} else {
					if (velocity > 200) {
						amount_punch = 70;
						time_punch = 0.2f;
					} else {
						if (velocity > 100) {
							amount_punch = 60;
							time_punch = 0.3f;
						} else {
							if (velocity > 30) {
								amount_punch = 80;
								time_punch = 0.3f;
							} else {
								amount_punch = 50;
								time_punch = 1f;
							}
						}
					}
				}

				iTween.PunchRotation (ticker, iTween.Hash ("z", amount_punch, "time", time_punch));

				AudioAssistant.Shot ("Ka-Ching");

				Debug.LogWarning (cellScript.name);

				Index = GetNextIndex ();
				cellScript = cells [Index];
			}
		}
	}

	int GetNextIndex ()
	{
		if (Index == 0) {
			return cellCount - 1;
		}

		return Index - 1;

	}

	public void StopWheel ()
	{
		velocity = 0;

		int rewardPosition = 0;

		// Index already points past the last reached cell, so Index + 1 is that cell. With eight
		// cells, Index 2 gives x 3 and reward 5, while Index 7 gives reward 0.
		int x = (Index + 1) % cellCount;
		if (x != 0) {
			rewardPosition = cellCount - x;
		}

		Debug.LogWarning (Index + ": position");

		isPlaying = false;

		SendMessage ("Reward", rewardPosition);
	}

	public void CloseWheel ()
	{
		isPlaying = false;
		velocity = 0;
	}

	public void SpinWheel ()
	{
		Debug.Log ("Spin wheel");

		FieldAchievement.main.UpdateSpin ();
	
		isPlaying = true;

		// Range(1,200) gives 1..199, so the start speed is 801..999, about 80 to 100 ticks at 10
		// each.
		int i = Random.Range(1,200);
		velocity =  (MAX_VELOCITY - i);

		transform.eulerAngles = Vector3.zero;

		cellScript = cells [cellCount - 1];
		Index = cellCount - 1;

		rot = true;
	}
}

/*
 * Marks its Chip as a "Bottle" with id -4 and checks each frame whether it has reached the bottom.
 * It has arrived when it is in row 0 or every field cell below it holds 2. Once there and
 * SessionAssistant.CanIAnimate() is false, it scores 1000 and takes one off the mission count. It
 * is then removed from its slot and either shown in the mission display or destroyed.
 */
using UnityEngine;
using System.Collections;

public class Bottle : MonoBehaviour {

	public Chip chip;
	/// <summary>
	/// 0 = falling and watched, 1 = reached the bottom, 2 = being collected; it only moves forward.
	/// </summary>
	private int dead = 0;

	private bool mMatching;
	
	private SpriteRenderer sr;

	public bool matching
	{
		get { return mMatching; }
		set
		{
			if (value == mMatching) return;
			mMatching = value;
			if (mMatching) ++SessionAssistant.main.matching; else --SessionAssistant.main.matching;
		}
	}
	
	void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "Bottle";
		sr = GetComponentInChildren<SpriteRenderer>();
		chip.id = -4;
	}

	/// <summary>
	/// Releases any matching count still held, so SessionAssistant's counter stays balanced if the
	/// bottle is destroyed mid-collection.
	/// </summary>
	void OnDestroy()
	{
		matching = false;
	}

	void Update () {
		
		if(dead == 0 )
		{
			int y=chip.parentSlot.slot.y;
			int x=chip.parentSlot.slot.x;
			
			bool check = true;
			
			// Scans every row below, stopping at the first cell that does not hold 2.
			for(int i=y-1;i>=0;i--)
			{
				if(FieldAssistant.main.field.slots[x,i] != 2)
				{
					check = false;
					break;
				}
			}
			
			if( chip.parentSlot.slot.y == 0 || check == true )
			{
				if( SessionAssistant.main.CanIAnimate() == false )
					dead = 1;
			}
		}
		
		// Needs CanIAnimate() to be false on a later frame as well; setting 2 makes collection run
		// only once.
		if( dead == 1 && SessionAssistant.main.CanIAnimate() == false )
		{
			dead = 2;
			
			StartCoroutine (DestroyBottleFunction());
			
			DestroyBottle();
			
			Debug.LogWarning ("Ondestroy bottle");
		}
	}

	void DestroyBottle()
	{
		transform.position -= new Vector3( 0, Time.deltaTime*100, 0 );
	}
	
	
	private IEnumerator DestroyBottleFunction ()
	{
		chip.parentSlot.slot.SetScore(1000, 1);
		SessionAssistant.main.mission--;
		Debug.Log("Receiver destroyBottle");
		matching = true;
		
		AudioAssistant.Shot("BottleCrush");
		yield return new WaitForSeconds(0.1f);
		matching = false;
		
		chip.ParentRemove();
		
		while( GetComponent<Animation>().isPlaying )
			yield return 0;
		
		if( DataAssistant.main.levelProfile.target == FieldTarget.Mission )
		{
			sr.sortingLayerName = "UI";
			sr.sortingOrder = 10;
			
			FieldAssistant.main.PresentDetailMatch( gameObject, FieldTarget.Mission, 0.7f );
		}
		else
		{
			Destroy( gameObject );
		}
	}
}

/*
 * Runs the board boosters during play. Each frame it raycasts the mouse or first touch into the 2D
 * board and sends the hit to whichever booster flag is armed. The broom clears one tapped slot
 * after an animation. Free move swaps the pressed chip with its neighbour in the drag direction.
 * The wand collects a drag path of neighbouring slots and clears them when exactly eight are
 * chained and the press ends. The wizard clears every slot. An Active_* call arms a flag, each
 * effect disarms it, and a Complete* method then spends the booster and calls ClosePopUp, which
 * switches input routing off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class BoosterSupport : MonoBehaviour {

	public static BoosterSupport main;
	private Camera controlCamera;
	public bool m_MagicWizard;
	public bool m_MagicWand;
	public bool m_FreeMove;
	public bool m_MagicBroom;
	public GameObject mouseLook;
	public GameObject wizardObject;
	public GameObject broomObject;
	public GameObject freemoveObject;

	private Dictionary<string,GameObject> objectSelected;
	private List<string> objectNames;
	private Transform m_lastSelected;
	private bool m_selected;
	private int width;
	private int height;
	private RaycastHit2D hit;
	private Vector2 pressedPoint;
	private Chip pressedChip;
	private Vector3 m_lastPoint = Vector3.zero;

	/// <summary>
	/// Backing field for matching; the property below only touches SessionAssistant's shared
	/// counter when this value actually changes.
	/// </summary>
	private bool mMatching;
	
	private bool matching
	{
		get { return mMatching; }
		set
		{
			// Ignoring repeated sets keeps the shared counter balanced, so setting true twice
			// still adds only one.
			if (value == mMatching) return;
			mMatching = value;
			if (mMatching) ++SessionAssistant.main.matching; else --SessionAssistant.main.matching;
		}
	}
	void Awake()
	{
		// Static handle used by other scripts to reach this booster controller.
		main = this;
	}
	void Start () {
		objectSelected = new Dictionary<string, GameObject>();
		objectNames = new List<string>();
		m_lastSelected = null;
		controlCamera = Camera.main;
		// All helper objects start hidden and are shown only by the matching Active_* call.
		mouseLook.SetActive( false );
		broomObject.SetActive( false );
		freemoveObject.SetActive( false );
	}
	
	void Update () {
		// Input is only routed while the board is usable and ControlAssistant has a booster in
		// use; ClosePopUp clears useBooster after any booster completes.
		if (FieldData.unable)
			return;
		
		if( ControlAssistant.main.useBooster == false )
			return;
		
		if( Application.isMobilePlatform )
			MobileUpdate();
		else
			DecktopUpdate();
	}
	
	/// <summary>
	/// Handles mouse input on non-mobile builds. It repeats the same press, drag and release logic
	/// as MobileUpdate, which uses the first touch instead.
	/// </summary>
	void DecktopUpdate()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			// Each new press drops any earlier wand selection and resets its red tint to white.
			ClearObjectSeleced();
			
			Vector2 pos = controlCamera.ScreenPointToRay( Input.mousePosition ).origin;
			
			// A zero-direction 2D raycast returns the collider lying under the pointer.
			hit = Physics2D.Raycast( pos, Vector2.zero );

			if( hit.transform == null )
				return;
			
			pressedChip = hit.transform.GetComponent<Chip>();	
			pressedPoint = Input.mousePosition;
			
			// A chip hit clears its parent slot. A bare slot is cleared directly. A block is
			// mapped to the slot it sits on.
			if(m_MagicBroom)
			{
				Debug.Log("Broom3");
				if( pressedChip != null )
				{
					ClearChipByBroom( pressedChip );
				}
				else
				{	
					Slot slot = hit.transform.GetComponent<Slot>();
					
					if(slot != null)
					{
						StartCoroutine( ClearSlotByBroom( slot ) );
					}
					else
					{
						if(hit.transform.GetComponent<Block>() != null)
							StartCoroutine( ClearSlotByBroom( hit.transform.GetComponent<Block>().slot ) );
					}
				}
			}
			else if(m_MagicWand)
			{
				m_selected = true;
				// Enables MouseFollow while the wand is dragging; Active_MagicWand leaves it
				// disabled until the first press.
				mouseLook.GetComponent<MouseFollow>().enabled = true;
				m_lastPoint = hit.transform.position;
				m_lastSelected = hit.transform;
				
				// The selection is capped at eight, and release only fires the wand at exactly
				// eight.
				if( objectSelected.Count < 8 )
				{
					pressedChip = hit.transform.GetComponent<Chip>();
					
					// For a chip, its parent object is treated as the slot; AddChip and
					// DeleteChipChangeEffect expect a Slot component on it.
					if (pressedChip != null)
						AddChip(hit.transform.parent.gameObject);
					else
					{
						Slot slot = hit.transform.GetComponent<Slot>();
						
						if(slot != null)
							AddChip(slot.gameObject);
						else
						{
							if(hit.transform.GetComponent<Block>() != null)
								AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
						}
					}
				}
			}
		}
		else if( Input.GetMouseButton(0) )
		{
			if( m_MagicWand == true )
			{
				Vector2 pos = controlCamera.ScreenPointToRay( Input.mousePosition ).origin;
				
				hit = Physics2D.Raycast( pos, Vector2.zero );

				if( hit.transform == null )
					return;
							
				// Skips frames where the pointer is still over the last added object, so a drag
				// adds each cell once.
				if( hit.transform.position == m_lastPoint )
					return;
				
				if( objectSelected.Count < 8 )
				{
					m_lastSelected = hit.transform;
					m_lastPoint = hit.transform.position;
					
					Chip chip = hit.transform.GetComponent<Chip>();
					
					if (chip != null)
						AddChip(hit.transform.parent.gameObject);
					else
					{
						Slot slot = hit.transform.GetComponent<Slot>();
						
						if(slot != null)
							AddChip(slot.gameObject);
						else
						{
							if(hit.transform.GetComponent<Block>() != null)
								AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
						}
					}
				}
			}
			else if(m_FreeMove)
			{
				Vector2 point = Input.mousePosition;
				
				point -= pressedPoint;

				// The drag must travel 5% of the screen height to count, e.g. 54 pixels on a
				// 1080-pixel-high screen. The longer axis picks the side, and a tie goes
				// horizontal.
				if( point.magnitude > Screen.height*0.05f )
				{
					if( Mathf.Abs(point.x) < Mathf.Abs(point.y) )
					{
						if( point.y > 0 )
							StartCoroutine( FreeMove( pressedChip, Side.Top ) );
						else
							StartCoroutine( FreeMove( pressedChip, Side.Bottom ) );
					}
					else
					{
						if( point.x > 0 )
							StartCoroutine( FreeMove( pressedChip, Side.Right ) );
						else
							StartCoroutine( FreeMove( pressedChip, Side.Left ) );
					}

					// Clearing pressedChip limits each press to one swap, because FreeMove exits
					// at once on null.
					pressedChip = null;
				}
			}
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			// Fewer than eight selected slots on release does nothing; they stay tinted until the
			// next press clears them.
			if( objectSelected.Count == 8 && m_selected && m_MagicWand )
			{
				StartCoroutine( ClearChipByWand() );
			}
			
			m_selected = false;
		}
	}
	
	/// <summary>
	/// Touch version of DecktopUpdate. Only touch 0 is read, and the release branch is reached only
	/// while the wand is armed.
	/// </summary>
	void MobileUpdate()
	{
		if( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began )
		{
			ClearObjectSeleced();
			
			Vector2 pos = controlCamera.ScreenPointToRay( (Vector3)Input.GetTouch(0).position ).origin;
			
			hit = Physics2D.Raycast( pos, Vector2.zero );
			
			if( hit.transform == null )
				return;

			Debug.Log(hit.transform.name);
			pressedChip = hit.transform.GetComponent<Chip>();	
			pressedPoint = Input.GetTouch(0).position;
			
			if(m_MagicBroom)
			{
				Debug.Log("Broom3");
				if( pressedChip != null )
				{
					ClearChipByBroom( pressedChip );
				}
				else
				{	
					Slot slot = hit.transform.GetComponent<Slot>();
					
					if(slot != null)
					{
						StartCoroutine( ClearSlotByBroom( slot ) );
					}
					else
					{
						if(hit.transform.GetComponent<Block>() != null)
							StartCoroutine( ClearSlotByBroom( hit.transform.GetComponent<Block>().slot ) );
					}
				}
			}
			else if(m_MagicWand)
			{
				m_selected = true;
				mouseLook.GetComponent<MouseFollow>().enabled = true;
				m_lastPoint = hit.transform.position;
				m_lastSelected = hit.transform;
				
				if( objectSelected.Count < 8 )
				{
					pressedChip = hit.transform.GetComponent<Chip>();
					
					if (pressedChip != null)
						AddChip(hit.transform.parent.gameObject);
					else
					{
						Slot slot = hit.transform.GetComponent<Slot>();
						
						if(slot != null)
							AddChip(slot.gameObject);
						else
						{
							if(hit.transform.GetComponent<Block>() != null)
								AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
						}
					}
				}
			}
		}
		else if( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved )
		{
			if( m_MagicWand == true )
			{
				Vector2 pos = controlCamera.ScreenPointToRay( (Vector3)Input.GetTouch(0).position ).origin;
				
				hit = Physics2D.Raycast( pos, Vector2.zero );

				if( hit.transform == null )
					return;
							
				if( hit.transform.position == m_lastPoint )
					return;
				
				if( objectSelected.Count < 8 )
				{
					m_lastSelected = hit.transform;
					m_lastPoint = hit.transform.position;
					
					Chip chip = hit.transform.GetComponent<Chip>();
					
					if (chip != null)
						AddChip(hit.transform.parent.gameObject);
					else
					{
						Slot slot = hit.transform.GetComponent<Slot>();
						
						if(slot != null)
							AddChip(slot.gameObject);
						else
						{
							if(hit.transform.GetComponent<Block>() != null)
								AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
						}
					}
				}
			}
			else if(m_FreeMove)
			{
				Vector2 point = Input.GetTouch(0).position;
				
				point -= pressedPoint;

				if( point.magnitude > Screen.height*0.05f )
				{
					if( Mathf.Abs(point.x) < Mathf.Abs(point.y) )
					{
						if( point.y > 0 )
							StartCoroutine( FreeMove( pressedChip, Side.Top ) );
						else
							StartCoroutine( FreeMove( pressedChip, Side.Bottom ) );
					}
					else
					{
						if( point.x > 0 )
							StartCoroutine( FreeMove( pressedChip, Side.Right ) );
						else
							StartCoroutine( FreeMove( pressedChip, Side.Left ) );
					}

					pressedChip = null;
				}
			}
		}
		else if( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && m_MagicWand )
		{
			if( objectSelected.Count == 8 && m_selected )
			{
				StartCoroutine( ClearChipByWand() );
			}
			
			m_selected = false;
		}
	}

	/// <summary>
	/// Arms the wand and shows the cursor object at (-2,2,0) with following switched off until a
	/// press starts.
	/// </summary>
	public void Active_MagicWand()
	{
		m_MagicWand = true;
		mouseLook.SetActive( true );
		mouseLook.GetComponent<MouseFollow>().enabled = false;
		mouseLook.transform.position = new Vector3( -2, 2, 0 );
	}
	
	public void Active_FreeMove()
	{
		m_FreeMove = true;
		freemoveObject.SetActive( true );
		// Parked at x=-100 until FreeMove moves it onto the pressed chip.
		freemoveObject.transform.position = new Vector3( -100, 4, 0 );
	}
	
	public void Active_MagicBroom()
	{
		m_MagicBroom = true;
		broomObject.SetActive( true );
		broomObject.transform.position = new Vector3( -100, 4, 0 );
	}
	
	public void Active_MagicWizard()
	{
		m_MagicWizard = true;
	}
	
	/// <summary>
	/// Disarms every booster and hides the helpers without spending a booster or posting a
	/// notification.
	/// </summary>
	public void ResetBooster()
	{
		m_MagicWand = false;
		m_FreeMove = false;
		m_MagicWizard = false;
		m_MagicBroom = false;
		mouseLook.SetActive( false );
		broomObject.SetActive( false );
		freemoveObject.SetActive( false );
	}
	
	/// <summary>
	/// Broom effect on one slot. During a tutorial, only highlighted slots are accepted. Sequence:
	/// wait, play the animation beside the slot, clear it, spend the booster, then re-enable the
	/// booster UI after a second.
	/// </summary>
	IEnumerator ClearSlotByBroom( Slot slot )
	{
		if (Tutorial.main.isActive && !Tutorial.main.CheckHighlightItems(slot)) yield break;
		
		// Disarming before the first wait stops a second tap during the animation from starting
		// another sweep.
		m_MagicBroom = false;
		
		yield return new WaitForSeconds(0.5f);
		
		// The broom animation plays 1.5 units to the right of the slot.
		broomObject.transform.position = slot.transform.position+new Vector3(1.5f,0,0);
		broomObject.GetComponent<Animation>().Play("MalletAnimation");
		
		while( broomObject.GetComponent<Animation>().isPlaying )
			yield return 0;

		Debug.Log("DeleteSlot1");
		AudioAssistant.Shot("Broom");
		DeleteSlot( slot );

		if( broomObject.activeSelf == true )
			broomObject.SetActive( false );

		
		CompleteBroom();
		
		yield return new WaitForSeconds(1f);
		GamePlayUI.main.EnableBooster();
	}

	/// <summary>
	/// Swaps the pressed chip with the chip in the neighbouring slot on the given side. With no
	/// neighbour chip, or outside the tutorial's highlighted pair, it returns and the booster stays
	/// armed.
	/// </summary>
	IEnumerator FreeMove( Chip pressedChip, Side side )
	{
		if (pressedChip==null) yield break;
		
		var slot = pressedChip.parentSlot.slot;
		var sideChip = slot[side].GetChip();
		
		if (sideChip == null) yield break;

		if (Tutorial.main.isActive && !Tutorial.main.CheckHighlightItems(pressedChip, sideChip)) yield break;
		
		// Disarmed only after all checks pass, so a drag toward an empty side can be retried.
		m_FreeMove = false;

		yield return new WaitForSeconds(0.3f);

		freemoveObject.transform.position = pressedChip.transform.position;

		AudioAssistant.Shot("SwapSuccess");
		
		if( side == Side.Left )
			freemoveObject.GetComponent<Animation>().Play( "left" );
		else if( side == Side.Right )
			freemoveObject.GetComponent<Animation>().Play( "Right" );
		else if( side == Side.Bottom )
			freemoveObject.GetComponent<Animation>().Play( "Down" );
		else if( side == Side.Top )
			freemoveObject.GetComponent<Animation>().Play( "Up" );

		while( freemoveObject.GetComponent<Animation>().isPlaying )
			yield return 0;
		
		// Both SetChip calls run after the animation; the neighbour slot takes the pressed chip
		// first, then the original slot takes the neighbour's chip.
		slot[side].SetChip( pressedChip );
		slot.SetChip( sideChip );
		freemoveObject.SetActive( false );
		CompleteFreeMove();
		
		yield return new WaitForSeconds(1f);
		GamePlayUI.main.EnableBooster();
	}
	
	/// <summary>
	/// Resets the tint of every selected slot and empties both selection collections, which must
	/// always be cleared together.
	/// </summary>
	void ClearObjectSeleced()
	{
		for( int i = 0 ; i < objectNames.Count ; i++ )
		{
			if( objectSelected.ContainsKey( objectNames[i] ) )
			{
				objectSelected[objectNames[i]].GetComponent<SpriteRenderer>().color = Color.white;
			}
		}
		
		objectSelected.Clear();
		objectNames.Clear();
	}
	
	void ClearChipByBroom( Chip pressedChip )
	{
		if( pressedChip == null )
			return;
		
		StartCoroutine( ClearSlotByBroom( pressedChip.parentSlot.slot ) );
	}

	/// <summary>
	/// Fires the wand. The booster is spent and the popup closed first, then the selected slots are
	/// cleared in selection order, 0.1 s apart, so eight slots take about 0.8 s.
	/// </summary>
	IEnumerator ClearChipByWand()
	{
		// Disarming first stops further drag or release input from adding to or refiring the
		// selection.
		m_MagicWand = false;
		
		CompleteWand();
		
		// objectNames is only read in this loop, so indexing stays valid while entries are removed
		// from objectSelected.
		for(int i=0;i<objectNames.Count;i++)
		{
			GameObject go = objectSelected[ objectNames[i] ];
			objectSelected.Remove( go.name );
			DeleteChipChangeEffect( go );
			yield return new WaitForSeconds(0.1f);
		}
		objectSelected.Clear();
		objectNames.Clear();
		m_lastSelected = null;
		
		yield return null;
		
		yield return new WaitForSeconds(1f);
		GamePlayUI.main.EnableBooster();
	}
	
	/// <summary>
	/// Clears everything at one cell: the block, any web found by its name Web_&lt;x&gt;x&lt;y&gt;,
	/// and the chip. EnemyCrush gets true only for chips with id 0 or above; a Bottle chip has id
	/// -4, so it takes the false branch.
	/// </summary>
	void DeleteSlot( Slot slot )
	{
		var x = slot.x;
		var y = slot.y;
		
		FieldAssistant.main.BlockCrush( x, y, false );
		
		Debug.Log("DeleteSlot2");
		
		GameObject web = GameObject.Find("Web_"+x+"x"+y);
		if( web != null )
		{
			web.SendMessage("WebCrush",SendMessageOptions.DontRequireReceiver);
		}
		
		if( slot.GetChip() != null )
		{
			if(slot.GetChip().id >= 0)
				FieldAssistant.main.EnemyCrush(x, y, true);
			else
				FieldAssistant.main.EnemyCrush(x, y, false);
			
			Debug.Log("DeleteSlot3");
			
			slot.GetChip().DestroyChip();
			FieldAssistant.main.IceCrush( x, y );
		}
	}
	/// <summary>
	/// Wand clearing of one selected slot. go must carry a Slot component. The red selection tint
	/// is reset before the cell's block, chip, ice and web are crushed.
	/// </summary>
	void DeleteChipChangeEffect( GameObject go )
	{
		Slot slot = go.GetComponent<Slot>();
		slot.GetComponent<SpriteRenderer>().color = Color.white;
		
		var x = slot.x;
		var y = slot.y;
		
		FieldAssistant.main.BlockCrush( x, y, false );
		
		if( slot.GetChip() != null )
		{
			FieldAssistant.main.IceCrush( x, y );
			if(slot.GetChip().id >= 0)
				FieldAssistant.main.EnemyCrush(x, y, true);
			else
				FieldAssistant.main.EnemyCrush(x, y, false);
			slot.GetChip().DestroyChip();
		}
		
		GameObject web = GameObject.Find("Web_"+x+"x"+y);
		if( web != null )
		{
			web.SendMessage("WebCrush",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Adds a slot to the wand chain. During a tutorial, only slots that are empty or hold a
	/// tutorial chip are accepted.
	/// </summary>
	void AddChip( GameObject go )
	{
		// 인게임 튜토리얼 마법지팡이 튜토리얼 적용
		if (Tutorial.main.isActive)
		{
			var chipSlot = go.GetComponent<Slot>();
			if (chipSlot.GetChip() != null && !chipSlot.GetChip().isTutorial)
				return;
		}
		
		// Selection is keyed by object name, so a slot already in the chain is ignored.
		if( objectSelected.ContainsKey( go.name ) == true )
			return;
		
		// Names must look like <prefix>_<x>x<y>. The cell is compared with the last one added:
		// from 3x4, both 4x5 and 3x5 are accepted (diagonals count), while 5x4 differs by 2 in x,
		// so the whole chain is dropped and the new slot is not added.
		if( objectNames.Count > 0 )
		{
			string lastName = objectNames[objectNames.Count-1];
			string[] lastSplit1 = lastName.Split('_');
			string[] lastSplit2 = lastSplit1[1].Split('x');
			int[] lastPoint = System.Array.ConvertAll(lastSplit2,int.Parse);
			
			string[] firstSplit1 = go.name.Split('_');
			string[] firstSplit2 = firstSplit1[1].Split('x');
			int[] firstPoint = System.Array.ConvertAll(firstSplit2,int.Parse);
			
			if( Mathf.Abs(firstPoint[0]-lastPoint[0]) > 1 || Mathf.Abs(firstPoint[1]-lastPoint[1]) > 1 )
			{
				ClearObjectSeleced();
				return;
			}
		}
		
		objectNames.Add(go.name);
		
		go.GetComponent<SpriteRenderer>().color = Color.red;
		objectSelected.Add(go.name,go);
	}
	
	/// <summary>
	/// Crushes the enemy, block, chip, ice and web at the chip's own slot, using the same id rule
	/// as DeleteSlot.
	/// </summary>
	void DeleteChip( Chip pressedChip )
	{
		Slot slot = pressedChip.parentSlot.slot;
			
		var x = slot.x;
		var y = slot.y;
		
		FieldAssistant.main.EnemyCrush( x,y, true );
		FieldAssistant.main.BlockCrush( x, y, false );
		
		if(pressedChip.id >= 0)
			FieldAssistant.main.EnemyCrush(x, y, true);
		else
			FieldAssistant.main.EnemyCrush(x, y, false);
		
		if( pressedChip != null )
		{
			pressedChip.DestroyChip();
			FieldAssistant.main.IceCrush( x, y );
		}
			
		GameObject web = GameObject.Find("Web_"+x+"x"+y);
		if( web != null )
		{
			web.SendMessage("WebCrush",SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Spends one wand, hides the cursor and posts updateWand with the remaining count returned by
	/// DecreaseBooster under key "1".
	/// </summary>
	void CompleteWand()
	{
		mouseLook.SetActive( false );
		var instances = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.MagicWand, 1));
		var data = new Hashtable ();
		data.Add("1", instances);
		AudioAssistant.Shot("Wand");
		NotificationCenter.DefaultCenter.PostNotification( this, "updateWand", data );
		
		// 블로커 효과로 좌표가 정지한 경우를 위해 Collider 비활성화
		FieldAssistant.main.DisableSlotCollider();
		
		// In a tutorial, the step advances, and the level's tutorial entry is removed only when
		// this booster is the one being taught.
		if (Tutorial.main.isActive)
		{
			Tutorial.main.NextTutorial();
			if (Tutorial.main.booster == ConstantObj.MagicWand)
			{
				FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.MagicWand, 1));
			}
		}
		ClosePopUp();
		
		FieldAssistant.main.ResetHint();
	}
	
	/// <summary>
	/// Broom version of CompleteWand; it posts a Notification object rather than the
	/// sender/name/data overload.
	/// </summary>
	void CompleteBroom()
	{
		var instances = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.MagicBroom, 1));
		
		var data = new Hashtable();
		data.Add("1", instances);		
		NotificationCenter.DefaultCenter.PostNotification( new Notification( this, "updateBroom", data ) );
		
		FieldAssistant.main.DisableSlotCollider();
		
		// 인게임 튜토리얼 마법매 튜토리얼 적용
		if (Tutorial.main.isActive)
		{
			Tutorial.main.NextTutorial();
			if (Tutorial.main.booster == ConstantObj.MagicBroom)
			{
				FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.MagicBroom, 1));
			}
		}
		ClosePopUp();
		
		FieldAssistant.main.ResetHint();
	}
	
	/// <summary>
	/// Spends one wizard and posts updateWizard. Unlike the other Complete methods, it does not
	/// reset the hint.
	/// </summary>
	void CompleteWizard()
	{
		var instances = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.MagicWizard, 1));
		
		var data = new Hashtable();
		data.Add("1", instances);
		NotificationCenter.DefaultCenter.PostNotification( this, "updateWizard", data );
		
		FieldAssistant.main.DisableSlotCollider();
		
		if (Tutorial.main.isActive)
		{
			Tutorial.main.NextTutorial();
			if (Tutorial.main.booster == ConstantObj.MagicWizard)
			{
				FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.MagicWizard, 1));
			}
		}

		ClosePopUp();
	}
	
	/// <summary>
	/// Spends one free move and posts updateFreeMove. Slot colliders stay enabled here.
	/// </summary>
	void CompleteFreeMove()
	{
		var instances = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.FreeMove, 1));
		
		var data = new Hashtable();
		data.Add("1", instances);
		
		NotificationCenter.DefaultCenter.PostNotification( this, "updateFreeMove", data );
		
		// 인게임 튜토리얼 빈무 튜토리얼 적용
		if (Tutorial.main.isActive)
		{
			Tutorial.main.NextTutorial();
			if (Tutorial.main.booster == ConstantObj.FreeMove)
			{
				FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.FreeMove, 1));
			}
		}
		ClosePopUp();
		
		FieldAssistant.main.ResetHint();
	}
	
	public void MagicWizardExcute()
	{
		StartCoroutine( IMagicWizard() );
	}
	
	/// <summary>
	/// Wizard sequence: the figure flies in over one second, every slot is crushed at once, the
	/// booster is spent, and after a 2 s pause the figure flies out. Five seconds later it is reset
	/// and the booster UI is re-enabled, about eight seconds in all.
	/// </summary>
	IEnumerator IMagicWizard()
	{
		// Holds the shared matching counter up while the board is being cleared and the figure is
		// on screen.
		matching = true;
		var slots = FieldAssistant.main.slots;
		
		AudioAssistant.Shot( "Wizard" );
		iTween.MoveTo( wizardObject, iTween.Hash( "position", new Vector3( -1.5f,-1.2f,0 ), "time",1.0f, "easeType", iTween.EaseType.easeInOutCubic ) );
		
		yield return new WaitForSeconds(1f);
		
		foreach( var slot in slots )
		{
			if( slot.Value != null )
			{
				var x = slot.Value.x;
				var y = slot.Value.y;
				
				FieldAssistant.main.EnemyCrush( x,y, false );
				// BlockCrush gets true here, where broom and wand pass false.
				FieldAssistant.main.BlockCrush( x, y, true );
				FieldAssistant.main.WebCrushOne( x, y );
				
				if( slot.Value.GetChip() != null )
				{
					FieldAssistant.main.IceCrush( x, y );
					slot.Value.GetChip().DestroyChip();
				}
			}
		}
		
		CompleteWizard();
		
		yield return new WaitForSeconds(2f);
		iTween.MoveTo( wizardObject, iTween.Hash( "position", new Vector3( 10,-1.2f,0 ), "time",1.0f, "easeType", iTween.EaseType.easeInOutCubic ) );
		matching = false;
		yield return new WaitForSeconds(5f);

		// Moves the figure back to its start at local x=-10, ready for the next use.
		wizardObject.transform.localPosition = new Vector3(-10,0,0);
		
		GamePlayUI.main.unableWizard = false;
		
		GamePlayUI.main.EnableBooster();
	}
	
	/// <summary>
	/// Shared finish for all boosters. It sets amountScore to 1, stops Update from routing booster
	/// input, closes the popup and saves game data.
	/// </summary>
	private void ClosePopUp()
	{
		SessionAssistant.main.amountScore = 1;
		ControlAssistant.main.useBooster = false;
		GamePlayUI.main.ClosePopup();
		FieldData.main.SaveGameData();
	}
}

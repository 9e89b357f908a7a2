/*
 * Runs a per-level, step-by-step tutorial over the board. Start loads Resources/Tutorial/<level>
 * when FieldData marks the level as a tutorial. Each step is then shown by RunTutorial and ended
 * by INext, which advances the shared index current. A step ends in one of two ways: Tap steps
 * advance on the next mouse press caught in Update, and other steps advance when something outside
 * calls NextTutorial. Skip hides everything and releases highlights without advancing. isActive
 * tells other code whether a tutorial is running.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	public static Tutorial main;

	public UITutorial uiTutorial;
	public GameObject HandObject;
	public ShowReward showReward;

	[HideInInspector]public bool isActive;
	public int booster = -1;
	bool wait;
	int current;
	int count;
	Step[] tutorialSteps;
	int level;
	
	public int enableTut;
	
	private bool loading;
	
	bool isTap;
	bool isReward;

	string fileName;

	void Awake ()
	{
		// Set in Awake, before any Start runs, so other objects can reach this instance through
		// Tutorial.main.
		main = this;
		
		if (FieldData.main.isTutorial ()) {
			isActive = true;		
		}
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (1);
		
		// This local hides the enableTut field, which keeps its Inspector value.
		bool enableTut = FieldData.main.isTutorial();

		level = DataAssistant.main.levelProfile.level;

		if (enableTut) {
						isActive = true;
						// The level number names the resource file; for example, level 3 loads
						// Resources/Tutorial/3.
						fileName = level.ToString ();
			StartCoroutine (LoadFileTut (level.ToString()));
				} else {
			isActive = false;
					uiTutorial.SetActive (false);
					HandObject.SetActive (false);
			
				}
	}

	/// <summary>
	/// Shows the step at index current, so callers must keep current below tutorialSteps.Length.
	/// </summary>
	void RunTutorial ()
	{
		
		uiTutorial.SetActive (true);
		
		HandObject.SetActive (true);
		Step step = tutorialSteps [current];
		
		
		int type = step.type;
		
		
		HandObject.GetComponent<Animation>().Play (step.animationClip);
		
		
		// Type 1 is a board step: chips in ActiveObjects get SetHighlight and chips in
		// HighlightObjects get SetOnlyActive; names with no slot or chip are passed over.
		if (type == 1) {
						// Adding 1 to z shifts the hand one unit along z from the position stored
						// in the step.
						HandObject.transform.localPosition = step.handPos + new Vector3 (0, 0, 1);
			foreach (string ActiveObject in step.ActiveObjects) {
								Slot slot = FieldAssistant.main.GetSlot (ActiveObject);
				
								if (slot) {
										Chip chip = slot.GetChip ();
										if (chip) {
												chip.SetHighlight ();
										}
								}
						}
			
			
			foreach (string HighlightObject in step.HighlightObjects) {
								Slot slot = FieldAssistant.main.GetSlot (HighlightObject);
				
								if (slot) {	
										Chip chip = slot.GetChip ();
										if (chip) {
												chip.SetOnlyActive ();
					
										}
								}
						}
		} 
		else if(step.methodStr == "Tap")
		{
			// A Tap step waits for the next mouse press, which Update turns into Tap and then
			// INext.
			HandObject.transform.localPosition = step.handPos + new Vector3 (0, 0, 1);

			uiTutorial.SetActiveMessageTap();

		
			isTap = true;
		}
		else
		{
			// A step with a booster shows the button whose name equals methodStr; with booster 0
			// the step calls Skip, which hides the tutorial without advancing.
			if(step.booster != 0)
			{
				uiTutorial.SetUseBoosterActive(step.methodStr);
				isTap = false;
			}
			else
			{
				this.Skip();
			}
		}
		
		uiTutorial.SetString (step.uiText);
		
	}

	public void NextTutorial ()
	{
		
		StartCoroutine (INext ());
		
	}
	
	/// <summary>
	/// Undoes the current step first. For type 1 only the ActiveObjects chips are released, and for
	/// non-Tap steps the booster button is hidden. It then advances current and either finishes or
	/// runs the next step after one second.
	/// </summary>
	IEnumerator INext ()
	{
		Step step = tutorialSteps [current];
		int type = step.type;
		
			if (type == 1) {
				foreach (string HighlightObject in step.ActiveObjects) {
						Slot slot = FieldAssistant.main.GetSlot (HighlightObject);
					
						if (slot) {	
							Chip chip = slot.GetChip ();
							if (chip) {
								chip.ReleaseHighlight ();
									
							}
						}
					}
			}  
			else if (step.methodStr != "Tap") {
				uiTutorial.SetUseBoosterDeActive (step.methodStr);
			}

		
		current++;
		uiTutorial.SetActive (false);
		
		HandObject.SetActive (false);
		
		// After the last step, a level whose profile is flagged as a tutorial reports completion
		// as id_tutorial plus the level number.
		if (current == tutorialSteps.Length) {
			if(DataAssistant.main.levelProfile.isTutorial)
			{
				CC_Interface.Current.tutorial_complete("id_tutorial" + level.ToString());
			}
			isActive = false;
			
		} else {
			yield return new WaitForSeconds (1);
			
			RunTutorial ();
		}
	}

	/// <summary>
	/// Hides the panel and hand and releases the current step's ActiveObjects highlights if a step
	/// remains. When the booster field is nonzero, the gameplay booster is cancelled as well.
	/// </summary>
	void Skip ()
	{
			isActive = false;
			uiTutorial.SetActive (false);
			HandObject.SetActive (false);

			Debug.Log("current:" + current);
			if(current < tutorialSteps.Length)
			{
			Step step = tutorialSteps[current];
			int type = step.type;
			if (type == 1) {
				foreach (string HighlightObject in step.ActiveObjects) {
					Slot slot = FieldAssistant.main.GetSlot (HighlightObject);
					
					
					if (slot) {	
						Chip chip = slot.GetChip ();
						if (chip) {
							chip.ReleaseHighlight ();
							
						}
					}
				}
				
			}
		}
		if(booster != 0)
		GamePlayUI.main.CancelBooster();
	}

	public void Skip_OnClick ()
	{
		// Ignored when no tutorial is running, the steps are not loaded yet, or the panel is
		// hidden.
		if (!isActive || tutorialSteps == null || !uiTutorial.gameObject.activeSelf) {
			return;
		}
		Skip ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// isTap is cleared right after Tap, so one press advances only one step.
		if (Input.GetMouseButtonDown (0) && isTap) {
			this.Tap();
			isTap = false;
		}
	}

	IEnumerator LoadFileTut(string name)
	{
					loading = true;
		// The JSON holds a Tut array of steps and a top-level booster number.
		TextAsset mytxtData = Resources.Load<TextAsset>("Tutorial/" + name);
		string jsonString = mytxtData.text;
		OnePF.JSON js = new OnePF.JSON ();
		js.serialized = jsonString;
		
		Step[] steps = Step.Array(js.ToArray<OnePF.JSON>("Tut"));
		this.tutorialSteps = steps;
		

		//GET BOOSTER
		booster = js.ToInt("booster");

		// Skips the tutorial when getBooster returns -1 for this booster and either the booster is
		// nonzero or the level is 10.
		if ((FieldData.main.getBooster(booster) == -1 && booster != 0) || (FieldData.main.getBooster(booster) == -1 && DataAssistant.main.levelProfile.level == 10)) {
			this.Skip();
			loading = false;
				yield break;
				}
		
		
		//RUN TUTORIAL
		yield return new WaitForSeconds (0.2f);
		


			RunTutorial ();
		
		loading = false;
	}

	void Tap()
	{
		StartCoroutine(INext());
	}


	#region Highlight Item
	
	/// <summary>
	/// True only when both chips are marked isTutorial.
	/// </summary>
	public bool CheckHighlightItems(Chip a, Chip b)
	{
		if( a.isTutorial && b.isTutorial)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True when the slot exists and holds a chip marked isTutorial.
	/// </summary>
	public bool CheckHighlightItems(Slot a)
	{
		if(a && a.GetChip() && a.GetChip().isTutorial)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs at least 8 highlight names in the current step and at least 8 entries in list; after
	/// that, every entry must be a slot holding a tutorial chip. For example, 8 names and 9 slots,
	/// one of them without a chip, gives false.
	/// </summary>
	public bool CheckHighlightItems(System.Collections.Generic.Dictionary<string, GameObject> list)
	{
		System.Collections.Generic.List<string> highlightList = new System.Collections.Generic.List<string>(tutorialSteps[current].HighlightObjects);
		
		if(highlightList.Count < 8 || list.Count < 8)
		{
			return false;
		}
		
		foreach (System.Collections.Generic.KeyValuePair<string, GameObject> pair in list)
		{
			Slot slot = pair.Value.GetComponent<Slot>();
			if(!slot)
			{
				return false;
			}
			if(!slot.GetChip())
			{
				return false;
			}
			if(!slot.GetChip().isTutorial)
			{
				return false;
			}
		}
		
		return true;
	}
	
	#endregion
}

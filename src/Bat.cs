/*
 * Runs a tappable bat on the board. A tap, accepted only while no bat is running, takes the bat
 * off its slot and picks three target slots, then sends three bird objects along their flight
 * paths. Three seconds later it clears each target and destroys itself. Targets come from
 * SessionAssistant.main.FindAuthority and are topped up with random chip-holding cells. The static
 * isActive flag is shared by every bat and blocks new taps until ActiveBat finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bat : MonoBehaviour
{
	public Slot slot;
	private List<Slot> slots;
    public GameObject Item;
    public GameObject[] childBat;
    public GameObject[] parent;

	public Bat()
	{
	}
	
	
	private void Start()
	{
		this.slots = new List<Slot>();

    }
    public void Initialize()
    {
        this.slot.gravity = false;
        if (DataAssistant.main.levelProfile.level == 10 && this.slot.name == "Slot_7x8")
        {

            MeshRenderer mat = GetComponentInChildren<MeshRenderer>();
            mat.sortingOrder = 20;
            mat.sortingLayerName = "UI";
        }
    }
	public void BatCrush()
	{
		if (Tutorial.main.isActive && Tutorial.main.isActive && DataAssistant.main.levelProfile.level == 10)
		{
			Tutorial.main.NextTutorial();
			FieldData.main.RemoveTutorial(10, new BoosterObj(ConstantObj.MagicBat, 1));
		}
		AudioAssistant.Shot("bird");
		isActive = true;
        this.slot.gravity = true;
		int num = this.slot.x;
		int num2 = this.slot.y;
		FieldAssistant.main.field.bat[num, num2] = false;
		this.slots = SessionAssistant.main.FindAuthority();
		// i is the number of random targets still needed; when three or more were found it is zero
		// or negative and the top-up is skipped.
		int i = 3 - this.slots.Count;
		int num3 = 0;
        if (this.slots.Count < 3)
		{
			while (num3 < i)
			{
				// The integer Range excludes 80, so num4 is 0..79 and splits into x = num4 / 9 and
				// y = num4 % 9; for example, 40 gives (4, 4). Draws that hit the bat's own cell or
				// a cell without a chip are retried.
				int num4 = UnityEngine.Random.Range(0, 80);
				int x = num4 / 9;
                int y = num4 % 9;
				Slot slot = FieldAssistant.main.GetSlot(x, y);
				int num5 = this.slot.x * 9 + this.slot.y;
				if (slot && num5 != num4 && slot.GetChip())
				{
                    this.slots.Add(slot);
                    num3++;
                }
			}
		}

        // Only the first three entries of slots are used here and in ActiveBat, so any extra from
        // FindAuthority is ignored.
        for (int iFly = 0; iFly < 3; iFly++)
        {
            var newBird = new GameObject("" + (5));
            newBird.transform.SetParent(parent[iFly].transform, true);
            newBird.transform.position = this.slots[iFly].transform.position;
            childBat[iFly].SetActive(true);
            childBat[iFly].GetComponent<BirdFlyFollowPath>().Tween();
        }


        StartCoroutine(ActiveBat());
		UnityEngine.Object.Destroy(this.Item);
		
		SlotGravity.Reshading();
	}

	private IEnumerator ActiveBat()
	{
		yield return new WaitForSeconds(3);
        for (int i = 0; i < 3; i++)
        {
            Slot slot = this.slots[i];
            this.ClearSlot(slot);
        }
		isActive = false;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void ClearSlot(Slot slot)
	{
		int x = slot.x;
		int y = slot.y;
		FieldAssistant.main.BlockCrush(x, y, false);
		Chip chip = slot.GetChip();
		if (chip)
		{
            chip.DestroyChip();
			if (chip.id >= 0)
			{

                FieldAssistant.main.EnemyCrush(x, y, true);
			}
			else
			{
                FieldAssistant.main.EnemyCrush(x, y, false);
			}
			FieldAssistant.main.IceCrush(x, y);
		}
		// Webs are found by the name pattern Web_{x}x{y}, and DontRequireReceiver makes the
		// message a no-op when nothing handles WebCrush.
		GameObject gameObject = GameObject.Find("Web_" + x + "x" + y);
		if (gameObject)
		{
			gameObject.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnMouseDown()
	{
		if (!isActive)
		{
			this.BatCrush();
		}
	}
    static public bool isActive = false;

}

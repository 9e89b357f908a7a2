using UnityEngine;

/// <summary>
/// A piece on the board: colour chip, bomb, enemy or bottle. The piece's own component (SimpleChip,
/// FireBomb, CrystalBomb, BookBomb, Enemy, Bottle) sits on the same object; the destroy, eat and
/// mix coroutines of the first four are started from here.
/// </summary>
public class Chip : MonoBehaviour
{
	// Lightning tint per colour id 0 to 5.
	public static Color[] colors = { Color.red, Color.green, Color.blue, Color.yellow, new Color(0.6f, 0.2f, 0.8f), Color.gray };

	public SlotForChip parentSlot;
	// Colour 0 to 5; negative for pieces without colour (-1 spent crystal, -2 enemy, -3 book, -4 bottle).
	public int id;
	public int powerId;
	public string chipType = string.Empty;
	public bool destroing;
	public bool eated;
	// True while the chip slides to its slot.
	public bool move;
	// Marks a chip the tutorial lets the player use.
	public bool isTutorial;
	// The visual child that enemies flip and present.
	public GameObject ticker;

	// Slide speed, world units per second.
	const float speed = 10f;

	void Update()
	{
		if (!parentSlot || transform.localPosition == Vector3.zero)
		{
			move = false;
			return;
		}
		move = true;
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, speed * Time.deltaTime);
	}

	/// <summary>
	/// Starts the piece's own destroy coroutine. Enemies take hits through EnemyCrush and bottles leave
	/// at the bottom, so neither is destroyed here.
	/// </summary>
	public void DestroyChip()
	{
		if (destroing || chipType == "Enemy" || chipType == "Bottle")
			return;
		destroing = true;
		// CrystalBomb names its blast DestroyCrystal.
		Play(chipType == "CrystalBomb" ? "DestroyCrystal" : "DestroyChipFunction");
	}

	/// <summary>
	/// Removal by a bomb mix sweep.
	/// </summary>
	public void DestroyChipInMix()
	{
		if (destroing || chipType == "Enemy" || chipType == "Bottle")
			return;
		destroing = true;
		Play("MixChipFunction");
	}

	/// <summary>
	/// Removal by an enemy: no blast and no score.
	/// </summary>
	public void EatChip()
	{
		destroing = true;
		Play("EatChipFunction");
	}

	/// <summary>
	/// Leaves the slot so the cell can refill; the chip stays where it is and no longer takes hits.
	/// </summary>
	public void ParentRemove()
	{
		if (parentSlot && parentSlot.slot.GetChip() == this)
			parentSlot.slot.SetChip(null);
		parentSlot = null;
		Collider2D col = GetComponent<Collider2D>();
		if (col)
			col.enabled = false;
	}

	/// <summary>
	/// Cracks the ice on this chip's cell and keeps the chip.
	/// </summary>
	public void CrushIce()
	{
		if (parentSlot)
			FieldAssistant.main.IceCrush(parentSlot.slot.x, parentSlot.slot.y);
	}

	/// <summary>
	/// Plays a clip of the piece's skeleton, e.g. a name from Preference.AnimationNames.
	/// </summary>
	public void PlayAnimation(string name, bool loop = false)
	{
		Spine.Unity.SkeletonAnimation skeleton = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		if (skeleton != null)
		{
			skeleton.loop = loop;
			skeleton.AnimationName = name;
		}
	}

	/// <summary>
	/// Tutorial: the chip is drawn above the tutorial cover and may be used.
	/// </summary>
	public void SetHighlight()
	{
		isTutorial = true;
		SetLayer("UI");
	}

	/// <summary>
	/// Tutorial: the chip may be used but stays under the cover.
	/// </summary>
	public void SetOnlyActive()
	{
		isTutorial = true;
	}

	public void ReleaseHighlight()
	{
		isTutorial = false;
		SetLayer("Default");
	}

	void SetLayer(string layer)
	{
		MeshRenderer mesh = GetComponentInChildren<MeshRenderer>();
		if (mesh)
			mesh.sortingLayerName = layer;
	}

	/// <summary>
	/// Starts a coroutine of the piece component by name; other pieces have none.
	/// </summary>
	void Play(string coroutine)
	{
		MonoBehaviour piece = GetComponent<SimpleChip>();
		if (!piece) piece = GetComponent<FireBomb>();
		if (!piece) piece = GetComponent<CrystalBomb>();
		if (!piece) piece = GetComponent<BookBomb>();
		if (piece)
			piece.StartCoroutine(coroutine);
	}

	internal static bool IsBomb(Chip c)
	{
		return c.chipType == "FireBomb" || c.chipType == "CrystalBomb" || c.chipType == "BookBomb";
	}
}

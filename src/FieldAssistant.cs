using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns the board: builds it from DataAssistant.main.levelProfile, finds slots, clears matches, makes
/// bombs and applies damage to blocks, webs, ice and enemies. main is set in Awake.
/// </summary>
public class FieldAssistant : MonoBehaviour
{
	public static FieldAssistant main;

	public Field field;
	// Slots by object name, "Slot_<x>x<y>".
	public Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

	// Distance between neighbouring slots, in world units.
	const float offset = 1f;
	// Idle seconds before a possible move is hinted.
	const float hintDelay = 5f;

	Slot[,] grid;
	// The two slots of the last swap; a bomb made by that swap goes to one of them.
	internal Slot swapA;
	internal Slot swapB;
	float hintTime;
	Chip hintChip;

	void Awake()
	{
		main = this;
	}

	void Update()
	{
		if (field == null || hintChip || ControlAssistant.main.endGame)
			return;
		if (!SessionAssistant.main.CanIWait())
		{
			hintTime = 0;
			return;
		}
		hintTime += Time.deltaTime;
		if (hintTime < hintDelay)
			return;
		hintChip = FindMove();
		if (hintChip)
			hintChip.PlayAnimation(Look(hintChip, 4), true);
	}

	#region Build

	/// <summary>
	/// Builds the slots and pieces of the level. Random colours never line up three at the start.
	/// </summary>
	internal void CreateField()
	{
		LevelProfile profile = DataAssistant.main.levelProfile;
		field = new Field(profile);
		grid = new Slot[field.width, field.height];
		for (int x = 0; x < field.width; x++)
			for (int y = 0; y < field.height; y++)
				if (field.slots[x, y] == 0)
					grid[x, y] = NewSlot(x, y);
		foreach (Slot s in slots.Values)
			Near(s);

		// A column's bottle starts in its top slot.
		bool[,] bottle = new bool[field.width, field.height];
		for (int x = 0; x < profile.bottle.Length && x < field.width; x++)
		{
			if (profile.bottle[x] <= 0)
				continue;
			for (int y = field.height - 1; y >= 0; y--)
			{
				if (grid[x, y])
				{
					bottle[x, y] = true;
					break;
				}
			}
		}

		// The pieces the level sets first, so that the random colours can avoid lines with them.
		for (int y = 0; y < field.height; y++)
		{
			for (int x = 0; x < field.width; x++)
			{
				Slot s = grid[x, y];
				if (!s)
					continue;
				int i = field.Index(x, y);
				Vector3 position = s.transform.position;
				if (profile.block[i] > 0)
					NewBlock(s, profile.block[i]);
				else if (profile.enemy[i] > 0)
					NewEnemy(s, profile.enemy[i], position);
				else if (profile.powerup[i] > 0)
					NewBomb(s, (Powerup)profile.powerup[i], profile.chip[i], position);
				else if (profile.fixedBottle[i] || bottle[x, y])
					NewPiece("Bottle", s, position);
				else if (profile.chip[i] > 0)
					NewSimpleChip(s, position, profile.chip[i] - 1);
				if (profile.web[i] > 0)
					NewWeb(s, profile.web[i]);
				if (profile.Ices[i] > 0)
					NewIce(s, profile.Ices[i]);
				if (profile.bat[i])
					NewBat(s);
			}
		}
		// Then the random colours, each kept out of a line with the chips and bombs already set.
		foreach (Slot s in slots.Values)
			if (!s.GetChip() && !s.block)
				NewSimpleChip(s, s.transform.position, FreeColour(s.x, s.y));
		SlotGravity.Reshading();
	}

	Slot NewSlot(int x, int y)
	{
		GameObject o = new GameObject("Slot_" + x + "x" + y);
		o.transform.SetParent(transform, false);
		o.transform.localPosition = new Vector3((x - (field.width - 1) / 2f) * offset, (y - (field.height - 1) / 2f) * offset, 0);
		o.AddComponent<SpriteRenderer>();
		// Off until a booster has to hit bare slots.
		o.AddComponent<BoxCollider2D>().enabled = false;
		Slot s = o.AddComponent<Slot>();
		s.x = x;
		s.y = y;
		o.AddComponent<SlotForChip>();
		o.AddComponent<SlotGravity>();
		slots.Add(o.name, s);
		return s;
	}

	void Near(Slot s)
	{
		int x = s.x;
		int y = s.y;
		s.nearSlot[Side.Top] = Column(x, y, 1);
		s.nearSlot[Side.Bottom] = Column(x, y, -1);
		s.nearSlot[Side.Left] = GetSlot(x - 1, y);
		s.nearSlot[Side.Right] = GetSlot(x + 1, y);
		s.nearSlot[Side.TopLeft] = GetSlot(x - 1, y + 1);
		s.nearSlot[Side.TopRight] = GetSlot(x + 1, y + 1);
		s.nearSlot[Side.BottomLeft] = GetSlot(x - 1, y - 1);
		s.nearSlot[Side.BottomRight] = GetSlot(x + 1, y - 1);
	}

	/// <summary>
	/// The next slot up (step 1) or down (step -1) the column, passing over pass-through cells; null
	/// at the edge or at a cell without slot.
	/// </summary>
	Slot Column(int x, int y, int step)
	{
		for (y += step; y >= 0 && y < field.height; y += step)
		{
			if (field.slots[x, y] != 2)
				return GetSlot(x, y);
		}
		return null;
	}

	int FreeColour(int x, int y)
	{
		List<int> colours = new List<int>();
		for (int c = 0; c < field.chipCount; c++)
		{
			if (IdAt(x - 1, y) == c && (IdAt(x - 2, y) == c || IdAt(x + 1, y) == c) || IdAt(x + 1, y) == c && IdAt(x + 2, y) == c)
				continue;
			if (IdAt(x, y - 1) == c && (IdAt(x, y - 2) == c || IdAt(x, y + 1) == c) || IdAt(x, y + 1) == c && IdAt(x, y + 2) == c)
				continue;
			colours.Add(c);
		}
		return colours.Count > 0 ? colours[Random.Range(0, colours.Count)] : Random.Range(0, field.chipCount);
	}

	int IdAt(int x, int y)
	{
		Slot s = GetSlot(x, y);
		return s && s.GetChip() ? s.GetChip().id : -1;
	}

	#endregion

	#region Pieces

	/// <summary>
	/// Makes a piece from its prefab in ContainAssistant and puts it in the slot; it slides there
	/// from position.
	/// </summary>
	Chip NewPiece(string key, Slot slot, Vector3 position)
	{
		GameObject o = ContainAssistant.main.GetItem(key, position);
		if (!o.GetComponent<Collider2D>())
			o.AddComponent<BoxCollider2D>();
		Chip chip = o.GetComponent<Chip>();
		slot.SetChip(chip);
		return chip;
	}

	Chip NewSimpleChip(Slot slot, Vector3 position, int id)
	{
		Chip chip = NewPiece("SimpleChip", slot, position);
		chip.id = id;
		chip.PlayAnimation(Look(chip, 0), true);
		return chip;
	}

	/// <summary>
	/// A new random chip for a slot that refills, dropped in from one cell above.
	/// </summary>
	internal void NewChip(Slot slot)
	{
		NewSimpleChip(slot, slot.transform.position + new Vector3(0, offset, 0), Random.Range(0, field.chipCount));
	}

	Chip NewBomb(Slot slot, Powerup p, int id, Vector3 position)
	{
		Chip chip = NewPiece(p.ToString(), slot, position);
		// A book strikes a colour of its choosing and has none itself.
		chip.id = p == Powerup.BookBomb ? -3 : id;
		chip.PlayAnimation(Look(chip, 0), true);
		return chip;
	}

	/// <summary>
	/// Kind 1 spider, 2 frog, 3 penguin, with the level's age for that kind.
	/// </summary>
	void NewEnemy(Slot slot, int kind, Vector3 position)
	{
		LevelProfile profile = DataAssistant.main.levelProfile;
		string[] keys = { "Spider", "Frog", "Penguine" };
		int[] ages = { profile.spiderAge, profile.frogAge, profile.penguineAge };
		Enemy enemy = NewPiece(keys[kind - 1], slot, position).GetComponent<Enemy>();
		if (ages[kind - 1] > 0)
			enemy.age = ages[kind - 1];
		field.enemy[slot.x, slot.y] = kind;
		if (kind == 1)
		{
			field.spiderNumber++;
			SessionAssistant.main.spider++;
		}
		else if (kind == 2)
		{
			field.frogNumber++;
			SessionAssistant.main.frog++;
		}
		else
		{
			field.penguineNumber++;
			SessionAssistant.main.penguine++;
		}
	}

	void NewBat(Slot slot)
	{
		Bat bat = ContainAssistant.main.GetItem<Bat>("Bat", slot.transform.position);
		bat.slot = slot;
		bat.Initialize();
		field.bat[slot.x, slot.y] = true;
	}

	GameObject NewLayer(string prefix, Slot slot)
	{
		GameObject o = new GameObject(prefix + slot.x + "x" + slot.y);
		o.transform.SetParent(slot.transform, false);
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	void NewBlock(Slot slot, int level)
	{
		GameObject o = NewLayer("Block_", slot);
		o.AddComponent<BoxCollider2D>();
		Block block = o.AddComponent<Block>();
		block.slot = slot;
		slot.block = block;
		slot.blockLevel = level;
	}

	void NewWeb(Slot slot, int level)
	{
		slot.web = NewLayer("Web_", slot);
		slot.web.AddComponent<Web>().slot = slot;
		slot.webLevel = level;
		SessionAssistant.main.web++;
		SessionAssistant.main.web_++;
	}

	void NewIce(Slot slot, int level)
	{
		slot.ice = NewLayer("Ice_", slot);
		slot.iceLevel = level;
		SessionAssistant.main.ice++;
		SessionAssistant.main.ice_++;
	}

	/// <summary>
	/// Clip name of the chip's look: form 0 normal, 4 hint.
	/// </summary>
	static string Look(Chip chip, int form)
	{
		if (chip.chipType == "FireBomb") form += 1;
		else if (chip.chipType == "CrystalBomb") form += 2;
		else if (chip.chipType == "BookBomb") form += 3;
		return Preference.AnimationNames[Mathf.Max(chip.id, 0)][form];
	}

	/// <summary>
	/// Turns the chip at (x, y) into a bomb of the same colour and returns the bomb.
	/// </summary>
	public Chip AddPowerup(int x, int y, Powerup p)
	{
		Slot s = GetSlot(x, y);
		Chip old = s.GetChip();
		int id = old && old.id >= 0 ? old.id : Random.Range(0, field.chipCount);
		Vector3 position = old ? old.transform.position : s.transform.position;
		if (old)
		{
			old.ParentRemove();
			Destroy(old.gameObject);
		}
		return NewBomb(s, p, id, position);
	}

	public void GetNewFireBomb(int x, int y, Vector3 position, int id)
	{
		NewBomb(GetSlot(x, y), Powerup.FireBomb, id, position);
	}

	public void GetNewCrystalBomb(int x, int y, Vector3 position, int id)
	{
		NewBomb(GetSlot(x, y), Powerup.CrystalBomb, id, position);
	}

	public void GetNewBookBomb(int x, int y, Vector3 position)
	{
		NewBomb(GetSlot(x, y), Powerup.BookBomb, 0, position);
	}

	public void GetNewSpider(int x, int y, Vector3 position)
	{
		NewEnemy(GetSlot(x, y), 1, position);
	}

	public void GetNewFrog(int x, int y, Vector3 position)
	{
		NewEnemy(GetSlot(x, y), 2, position);
	}

	public void GetNewPenguine(int x, int y, Vector3 position)
	{
		NewEnemy(GetSlot(x, y), 3, position);
	}

	#endregion

	#region Slots

	/// <summary>
	/// Null off the board and where there is no slot.
	/// </summary>
	public Slot GetSlot(int x, int y)
	{
		if (x < 0 || y < 0 || x >= field.width || y >= field.height)
			return null;
		return grid[x, y];
	}

	public Slot GetSlot(string slotName)
	{
		Slot s;
		slots.TryGetValue(slotName, out s);
		return s;
	}

	public void EnableSlotCollider()
	{
		foreach (Slot s in slots.Values)
			s.GetComponent<BoxCollider2D>().enabled = true;
	}

	public void DisableSlotCollider()
	{
		foreach (Slot s in slots.Values)
			s.GetComponent<BoxCollider2D>().enabled = false;
	}

	/// <summary>
	/// True when nothing slides and no empty slot is waiting for a chip.
	/// </summary>
	internal bool IsStable()
	{
		foreach (Slot s in slots.Values)
		{
			Chip c = s.GetChip();
			if (c ? c.move : s.GetComponent<SlotGravity>().CanFill())
				return false;
		}
		return true;
	}

	/// <summary>
	/// Next cell on a shortest path over straight neighbours, cells as x * 9 + y; -1 when there is
	/// none.
	/// </summary>
	public int DijkstraNew(int fromCell, int toCell)
	{
		Slot from = GetSlot(fromCell / 9, fromCell % 9);
		Slot to = GetSlot(toCell / 9, toCell % 9);
		if (!from || !to || from == to)
			return -1;
		Dictionary<Slot, Slot> back = new Dictionary<Slot, Slot>();
		Queue<Slot> queue = new Queue<Slot>();
		back[from] = null;
		queue.Enqueue(from);
		while (queue.Count > 0 && !back.ContainsKey(to))
		{
			Slot s = queue.Dequeue();
			for (int i = 1; i <= 4; i++)
			{
				Slot n = s[(Side)i];
				if (n && !back.ContainsKey(n) && !n.block && n.gravity)
				{
					back[n] = s;
					queue.Enqueue(n);
				}
			}
		}
		if (!back.ContainsKey(to))
			return -1;
		Slot step = to;
		while (back[step] != from)
			step = back[step];
		return step.x * 9 + step.y;
	}

	#endregion

	#region Crush

	/// <summary>
	/// One hit on the block at (x, y); full breaks it at once. Cells off the board are ignored.
	/// </summary>
	public void BlockCrush(int x, int y, bool full)
	{
		Slot s = GetSlot(x, y);
		if (!s || !s.block)
			return;
		s.blockLevel = full ? 0 : s.blockLevel - 1;
		if (s.blockLevel > 0)
			return;
		Destroy(s.block.gameObject);
		s.block = null;
		s.SetScore(ScoreConstant.BlockScore, 1);
		// The slot takes chips again.
		SlotGravity.Reshading();
	}

	/// <summary>
	/// One hit on the web at (x, y).
	/// </summary>
	public void WebCrush(int x, int y)
	{
		Slot s = GetSlot(x, y);
		if (!s || !s.web)
			return;
		s.webLevel--;
		if (s.webLevel > 0)
			return;
		Destroy(s.web);
		s.web = null;
		SessionAssistant.main.web_--;
		SessionAssistant.main.destroyedWeb++;
		s.SetScore(ScoreConstant.WebScore, 1);
		FieldAchievement.main.UpdateDestroyedWeb();
	}

	/// <summary>
	/// Same single hit, for the sweeps; cells off the board are ignored.
	/// </summary>
	public void WebCrushOne(int x, int y)
	{
		WebCrush(x, y);
	}

	/// <summary>
	/// One hit on the ice at (x, y); the chip under it stays.
	/// </summary>
	public void IceCrush(int x, int y)
	{
		Slot s = GetSlot(x, y);
		if (!s || !s.ice)
			return;
		s.iceLevel--;
		if (s.iceLevel > 0)
			return;
		Destroy(s.ice);
		s.ice = null;
		SessionAssistant.main.ice_--;
		SessionAssistant.main.destroyedIce++;
		s.SetScore(ScoreConstant.IceScore, 1);
	}

	/// <summary>
	/// Hits the enemy at (x, y), and with near also the enemies in the four cells beside it.
	/// </summary>
	public void EnemyCrush(int x, int y, bool near)
	{
		HitEnemy(x, y);
		if (!near)
			return;
		HitEnemy(x + 1, y);
		HitEnemy(x - 1, y);
		HitEnemy(x, y + 1);
		HitEnemy(x, y - 1);
	}

	void HitEnemy(int x, int y)
	{
		Slot s = GetSlot(x, y);
		if (!s || !s.GetChip())
			return;
		Enemy enemy = s.GetChip().GetComponent<Enemy>();
		if (!enemy)
			return;
		int age = enemy.age;
		enemy.DestroyEnemyFunction();
		// Counted once, on the hit that ends it.
		if (age > 0 && enemy.age == 0)
		{
			field.enemy[x, y] = 0;
			if (enemy is Spider) SessionAssistant.main.spider--;
			else if (enemy is Frog) SessionAssistant.main.frog--;
			else SessionAssistant.main.penguine--;
		}
	}

	/// <summary>
	/// Flies a collected goal piece to its goal on the HUD, then removes it.
	/// </summary>
	public void PresentDetailMatch(GameObject go, FieldTarget target, float time)
	{
		StartCoroutine(Present(go, target, time));
	}

	IEnumerator Present(GameObject go, FieldTarget target, float time)
	{
		Vector3 from = go.transform.position;
		Vector3 to = from;
		foreach (GameObject goal in GamePlayUI.main.target)
			if (goal.name == target.ToString())
				to = goal.transform.position;
		for (float t = 0; t < time && go; t += Time.deltaTime)
		{
			go.transform.position = Vector3.Lerp(from, to, t / time);
			yield return 0;
		}
		if (go)
			Destroy(go);
	}

	#endregion

	#region Match

	/// <summary>
	/// Finds the lines of three or more, clears them and makes their bombs: five in a line a book,
	/// crossing lines (L or T) a crystal, four a fire bomb. True if there were any.
	/// </summary>
	internal bool DoMatch()
	{
		int w = field.width;
		int h = field.height;
		int[,] ids = Ids();
		List<List<int>> runs = new List<List<int>>();
		bool[] across = new bool[w * h];
		bool[] down = new bool[w * h];
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; )
			{
				int e = x + 1;
				while (e < w && ids[x, y] >= 0 && ids[e, y] == ids[x, y]) e++;
				if (e - x >= 3)
				{
					List<int> run = new List<int>();
					for (int i = x; i < e; i++) { run.Add(i * h + y); across[i * h + y] = true; }
					runs.Add(run);
				}
				x = e;
			}
		}
		for (int x = 0; x < w; x++)
		{
			for (int y = 0; y < h; )
			{
				int e = y + 1;
				while (e < h && ids[x, y] >= 0 && ids[x, e] == ids[x, y]) e++;
				if (e - y >= 3)
				{
					List<int> run = new List<int>();
					for (int i = y; i < e; i++) { run.Add(x * h + i); down[x * h + i] = true; }
					runs.Add(run);
				}
				y = e;
			}
		}
		if (runs.Count == 0)
			return false;
		SessionAssistant.main.NextWave();

		// Runs sharing a cell make one shape.
		int[] root = new int[runs.Count];
		int[] owner = new int[w * h];
		for (int i = 0; i < owner.Length; i++) owner[i] = -1;
		for (int r = 0; r < runs.Count; r++)
		{
			root[r] = r;
			foreach (int cell in runs[r])
			{
				if (owner[cell] < 0) owner[cell] = r;
				else root[Root(root, r)] = Root(root, owner[cell]);
			}
		}
		for (int g = 0; g < runs.Count; g++)
		{
			if (Root(root, g) != g)
				continue;
			List<int> cells = new List<int>();
			int longest = 0;
			int cross = -1;
			for (int r = 0; r < runs.Count; r++)
			{
				if (Root(root, r) != g)
					continue;
				longest = Mathf.Max(longest, runs[r].Count);
				foreach (int cell in runs[r])
				{
					if (cells.Contains(cell))
						continue;
					cells.Add(cell);
					if (across[cell] && down[cell])
						cross = cell;
				}
			}
			int kind = longest >= 5 ? 3 : cross >= 0 ? 2 : longest == 4 ? 1 : 0;
			int bombCell = kind > 0 ? BombCell(cells, cross) : -1;
			foreach (int cell in cells)
				if (cell != bombCell)
					ClearCell(cell / h, cell % h);
			if (bombCell >= 0)
			{
				int bx = bombCell / h;
				int by = bombCell % h;
				Hit(bx, by);
				Chip bomb = AddPowerup(bx, by, (Powerup)kind);
				int[] born = { 0, ScoreConstant.FireBornScore, ScoreConstant.CrystalBornScore, ScoreConstant.BookBornScore };
				bomb.parentSlot.slot.SetScore(born[kind], 1);
			}
		}
		swapA = null;
		swapB = null;
		return true;
	}

	static int Root(int[] root, int r)
	{
		while (root[r] != r) r = root[r];
		return r;
	}

	/// <summary>
	/// Where a new bomb goes: the swapped cell, else the crossing, else the middle of the line; it
	/// must hold a colour chip, not a bomb.
	/// </summary>
	int BombCell(List<int> cells, int cross)
	{
		int h = field.height;
		List<int> order = new List<int>();
		if (swapA) order.Add(swapA.x * h + swapA.y);
		if (swapB) order.Add(swapB.x * h + swapB.y);
		if (cross >= 0) order.Add(cross);
		order.Add(cells[cells.Count / 2]);
		order.AddRange(cells);
		foreach (int cell in order)
		{
			if (!cells.Contains(cell))
				continue;
			Chip c = grid[cell / h, cell % h].GetChip();
			if (c.chipType == "SimpleChip")
				return cell;
		}
		return -1;
	}

	/// <summary>
	/// A matched cell: the chip goes, or only its ice cracks.
	/// </summary>
	void ClearCell(int x, int y)
	{
		Slot s = GetSlot(x, y);
		Hit(x, y);
		if (s.GetIce())
			IceCrush(x, y);
		else
			s.GetChip().DestroyChip();
	}

	/// <summary>
	/// A match at (x, y) hits its web and the enemies and blocks beside it.
	/// </summary>
	void Hit(int x, int y)
	{
		WebCrush(x, y);
		EnemyCrush(x, y, true);
		BlockCrush(x + 1, y, false);
		BlockCrush(x - 1, y, false);
		BlockCrush(x, y + 1, false);
		BlockCrush(x, y - 1, false);
	}

	/// <summary>
	/// Colour per cell of the chips that can match now, -1 elsewhere.
	/// </summary>
	int[,] Ids()
	{
		int[,] ids = new int[field.width, field.height];
		for (int x = 0; x < field.width; x++)
		{
			for (int y = 0; y < field.height; y++)
			{
				Chip c = grid[x, y] ? grid[x, y].GetChip() : null;
				ids[x, y] = c && c.id >= 0 && !c.destroing && !c.eated && !c.move ? c.id : -1;
			}
		}
		return ids;
	}

	#endregion

	#region Hint

	/// <summary>
	/// Restarts the idle time before a hint and takes back a hint that shows.
	/// </summary>
	public void ResetHint()
	{
		hintTime = 0;
		if (hintChip)
			hintChip.PlayAnimation(Look(hintChip, 0), true);
		hintChip = null;
	}

	/// <summary>
	/// A chip whose swap with its right or upper neighbour makes a line, or null.
	/// </summary>
	Chip FindMove()
	{
		int[,] ids = Ids();
		foreach (Slot s in slots.Values)
		{
			if (!Movable(s))
				continue;
			foreach (Side side in new Side[] { Side.Right, Side.Top })
			{
				Slot n = s[side];
				if (!n || !Movable(n))
					continue;
				Swap(ids, s, n);
				bool here = Line(ids, n.x, n.y) >= 3;
				bool there = Line(ids, s.x, s.y) >= 3;
				Swap(ids, s, n);
				if (here)
					return s.GetChip();
				if (there)
					return n.GetChip();
			}
		}
		return null;
	}

	static bool Movable(Slot s)
	{
		return s.GetChip() && s.gravity && !s.GetIce() && s.GetChip().chipType != "Enemy";
	}

	static void Swap(int[,] ids, Slot a, Slot b)
	{
		int t = ids[a.x, a.y];
		ids[a.x, a.y] = ids[b.x, b.y];
		ids[b.x, b.y] = t;
	}

	/// <summary>
	/// Length of the longer line through (x, y).
	/// </summary>
	int Line(int[,] ids, int x, int y)
	{
		int id = ids[x, y];
		if (id < 0)
			return 0;
		int across = 1;
		for (int i = x - 1; i >= 0 && ids[i, y] == id; i--) across++;
		for (int i = x + 1; i < field.width && ids[i, y] == id; i++) across++;
		int down = 1;
		for (int i = y - 1; i >= 0 && ids[x, i] == id; i--) down++;
		for (int i = y + 1; i < field.height && ids[x, i] == id; i++) down++;
		return Mathf.Max(across, down);
	}

	#endregion
}

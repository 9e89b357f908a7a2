/// <summary>
/// The level's board as grids indexed [x, y], x the column and y the row with 0 at the bottom. The
/// level file counts cells as 9 * row + column with row 0 at the top, so (x, y) is its cell
/// width * (height - 1 - y) + x.
/// </summary>
public class Field
{
	public int width;
	public int height;
	// Colours are 0 to chipCount - 1.
	public int chipCount;
	// Slot code per cell: 0 normal, 1 no slot, 2 pass-through (chips fall through it).
	public int[,] slots;
	// Enemy per cell: 1 spider, 2 frog, 3 penguin, 0 none.
	public int[,] enemy;
	public bool[,] bat;
	// Enemies of each kind the level starts with.
	public int spiderNumber;
	public int frogNumber;
	public int penguineNumber;
	int missionNumber;

	public Field(LevelProfile profile)
	{
		width = profile.width;
		height = profile.height;
		chipCount = profile.chipCount;
		slots = new int[width, height];
		enemy = new int[width, height];
		bat = new bool[width, height];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				int i = Index(x, y);
				slots[x, y] = profile.slot[i];
				enemy[x, y] = profile.enemy[i];
				bat[x, y] = profile.bat[i];
				// A fixed bottle is one more bottle to collect.
				if (profile.fixedBottle[i])
					missionNumber++;
			}
		}
		// One bottle drops from the top of each column with a bottle level.
		for (int x = 0; x < profile.bottle.Length; x++)
		{
			if (profile.bottle[x] > 0)
				missionNumber++;
		}
	}

	/// <summary>
	/// Index of (x, y) in the level file's flat arrays.
	/// </summary>
	internal int Index(int x, int y)
	{
		return width * (height - 1 - y) + x;
	}

	/// <summary>
	/// Bottles the level asks for.
	/// </summary>
	public int getMissionNumber()
	{
		return missionNumber;
	}
}

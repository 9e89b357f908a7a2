/// <summary>
/// Bomb kinds, numbered as the level files store them in powerup: 1 fire, 2 crystal, 3 book.
/// </summary>
public enum Powerup
{
	FireBomb = 1,
	CrystalBomb,
	BookBomb
}

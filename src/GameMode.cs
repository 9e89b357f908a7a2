/// <summary>
/// How a level is limited. Move must stay 0: LevelInfoUI reads mode 0 as "move" and indexes
/// modeSprites by the value.
/// </summary>
public enum GameMode
{
	Move,
	Timer
}

/// <summary>
/// What a level asks for. The names equal the target objects under GamePlayUI, and the order
/// follows LevelInfoUI.targetSprites.
/// </summary>
public enum FieldTarget
{
	Score,
	Enemy,
	Web,
	Ice,
	Mission,
	IceFire
}

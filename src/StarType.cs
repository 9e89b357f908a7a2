/// <summary>
/// The three stars of a level, one per score threshold.
/// </summary>
public enum StarType
{
	FirstStar,
	SecondStar,
	ThirdStar
}

using UnityEngine;

public class ScoreConstant {

	// Chip score
	public const int ChipScore = 5;
	// Web score
	public const int WebScore = 20;
	// Block score
	public const int BlockScore = 20;
	// Ice score
	public const int IceScore = 12;


	// Enemy score
	public const int EnemyScore = 1000;
	// Mission score
	public const int MissionScore = 1000;

	//Fire born score;
	public const int FireBornScore = 20;
	public const int CrystalBornScore = 50;
	public const int BookBornScore = 50;


	//Fire dead score;
	public const int FireDeadScore = 200;
	public const int CrystalDeadScore = 200;
	public const int BookDeadScore = 500;

	//fire - fire score;
	public const int FireFireMixScore = 1400;
	/// <summary>
	/// Halfway between the two single-type mixes: (1400 + 2400) / 2 = 1900.
	/// </summary>
	public const int FireCrystalMixScore = 1900;
	public const int CrystalCrystalMixScore = 2400;
	public const int FireBookMixScore = 2700;
	public const int CrystalBookMixScore = 2700;
	/// <summary>
	/// Two books score far more than any other pair: 6000 against at most 2700.
	/// </summary>
	public const int BookBookMixScore = 6000;
}

/*
 * Holds one level's settings and turns them into a JSON object and back. The implicit operator
 * writes every field under its own name, with the two enums as their numbers. The explicit
 * operator reads the same keys and passes them to the constructor in its parameter order. A new
 * field therefore needs a parameter, an assignment, a write and a read, or it is lost on the round
 * trip.
 */
using System;
using System.Collections.Generic;

using OnePF;
using UnityEngine;

/// <summary>
/// One level as MapEditor saves it under the "Map" key of Resources/Map/<levelID>.txt. The arrays
/// are flat with index = 9 * row + column, row 0 at the top; bottle has one entry per column.
/// The JSON keys are the field names, the same both ways, so a level survives a round trip.
/// </summary>
public class LevelProfile
{
	public int levelID;
	public int level;
	public int width;
	public int height;
	public int chipCount;
	public int moveCount;
	/// <summary>
	/// SessionAssistant.Win reads the three star thresholds. With 1000, 2000 and 3000, a score of
	/// 2500 meets the second but not the third and gives 2 stars. A Score level that runs out of
	/// moves below the first threshold is not won.
	/// </summary>
	public int firstStarScore;
	public int secondStarScore;
	public int thirdStarScore;
	public FieldTarget target;
	/// <summary>
	/// Seconds of a Timer level: SessionAssistant starts both its clock and its move counter from
	/// this value, while moveCount is used only in Move mode.
	/// </summary>
	public int duraction;
	public int[] slot;
	public int[] chip;
	public int[] web;
	public int[] block;
	public int[] Ices;
	public int[] powerup;
	public bool[] bat;
	public GameMode gameMode;
	public bool addBooster;
	public int bottleCount;
	public int[] bottle;
	public int[] enemy;
	public int spiderAge;
	public int frogAge;
	public int penguineAge;
	public bool isTutorial;
	public string strTutorial;
	public bool[] fixedBottle;

	/// <summary>
	/// Arrays are kept by reference, not copied, so the caller and the profile share the same array
	/// objects.
	/// </summary>
	public LevelProfile(int _levelID, int _level, int _width, int _height, int _chipCount, int _moveCount, int _firstStarScore, int _secondStarScore, int _thirdStarScore,
		FieldTarget _target, int _duraction, int[] _slot, int[] _chip, int[] _web, int[] _block, int[] _Ices, int[] _powerup, bool[] _bat, GameMode _gameMode, bool _addBooster,
		int _bottleCount, int[] _bottle, int[] _enemy, int _spiderAge, int _frogAge, int _penguineAge, bool _isTutorial, string _strTutorial, bool[] _fixedBottle)
	{
		levelID = _levelID;
		level = _level;
		width = _width;
		height = _height;
		chipCount = _chipCount;
		moveCount = _moveCount;
		firstStarScore = _firstStarScore;
		secondStarScore = _secondStarScore;
		thirdStarScore = _thirdStarScore;
		target = _target;
		duraction = _duraction;
		slot = _slot;
		chip = _chip;
		web = _web;
		block = _block;
		Ices = _Ices;
		powerup = _powerup;
		bat = _bat;
		gameMode = _gameMode;
		addBooster = _addBooster;
		bottleCount = _bottleCount;
		bottle = _bottle;
		enemy = _enemy;
		spiderAge = _spiderAge;
		frogAge = _frogAge;
		penguineAge = _penguineAge;
		isTutorial = _isTutorial;
		strTutorial = _strTutorial;
		fixedBottle = _fixedBottle;
	}

	public static implicit operator JSON(LevelProfile value)
	{
		// The enums are stored as ints, so target Mission goes out as 4 and gameMode Timer as 1.
		return new JSON
		{
			["levelID"] = value.levelID,
			["level"] = value.level,
			["width"] = value.width,
			["height"] = value.height,
			["chipCount"] = value.chipCount,
			["moveCount"] = value.moveCount,
			["firstStarScore"] = value.firstStarScore,
			["secondStarScore"] = value.secondStarScore,
			["thirdStarScore"] = value.thirdStarScore,
			["target"] = (int)value.target,
			["duraction"] = value.duraction,
			["slot"] = value.slot,
			["chip"] = value.chip,
			["web"] = value.web,
			["block"] = value.block,
			["Ices"] = value.Ices,
			["powerup"] = value.powerup,
			["bat"] = value.bat,
			["gameMode"] = (int)value.gameMode,
			["addBooster"] = value.addBooster,
			["bottleCount"] = value.bottleCount,
			["bottle"] = value.bottle,
			["enemy"] = value.enemy,
			["spiderAge"] = value.spiderAge,
			["frogAge"] = value.frogAge,
			["penguineAge"] = value.penguineAge,
			["isTutorial"] = value.isTutorial,
			["strTutorial"] = value.strTutorial,
			["fixedBottle"] = value.fixedBottle
		};
	}

	public static explicit operator LevelProfile(JSON value)
	{
		// The ints are cast back to the enums without a range check, so the stored numbers must
		// keep the enums' declaration order.
		return new LevelProfile(value.ToInt("levelID"), value.ToInt("level"), value.ToInt("width"), value.ToInt("height"), value.ToInt("chipCount"), value.ToInt("moveCount"),
			value.ToInt("firstStarScore"), value.ToInt("secondStarScore"), value.ToInt("thirdStarScore"), (FieldTarget)value.ToInt("target"), value.ToInt("duraction"),
			value.ToArray<int>("slot"), value.ToArray<int>("chip"), value.ToArray<int>("web"), value.ToArray<int>("block"), value.ToArray<int>("Ices"), value.ToArray<int>("powerup"),
			value.ToArray<bool>("bat"), (GameMode)value.ToInt("gameMode"), value.ToBoolean("addBooster"), value.ToInt("bottleCount"), value.ToArray<int>("bottle"),
			value.ToArray<int>("enemy"), value.ToInt("spiderAge"), value.ToInt("frogAge"), value.ToInt("penguineAge"), value.ToBoolean("isTutorial"), value.ToString("strTutorial"),
			value.ToArray<bool>("fixedBottle"));
	}
}

/*
 * Holds one tutorial step and converts it to and from a OnePF JSON object whose keys match the
 * field names. Step.Array turns a JSON array into steps in the same order, which is how Tutorial
 * loads its step list from a level file.
 */
using System;
using System.Collections.Generic;

using OnePF;
using UnityEngine;

public class Step
{
	public int type;
	public Vector3 handPos;
	public string[] HighlightObjects;
	public string[] ActiveObjects;
	public string animationClip;
	public string methodStr;
	public string uiText;
	public int booster;
	
	public Step(int _type, Vector3 _handPos, string[] _highLightObjects, string[] _ActiveObjects, string _animationClip, string _methodStr, string _uiText, int _booster)
	{
		this.type = _type;
		this.handPos = _handPos;
		this.HighlightObjects = _highLightObjects;
		this.ActiveObjects = _ActiveObjects;
		this.animationClip = _animationClip;
		this.methodStr = _methodStr;
		this.uiText = _uiText;
		this.booster = _booster;
	}
	
	/// <summary>
	/// Writes each of the eight fields under a key named like the field; handPos goes through the
	/// JSON conversion for Vector3, and the string arrays are stored as they are.
	/// </summary>
	public static implicit operator JSON(Step value)
	{
		return new JSON()
		{
			["type"] = value.type,
			["handPos"] = (JSON)value.handPos,
			["HighlightObjects"] = value.HighlightObjects,
			["ActiveObjects"] = value.ActiveObjects,
			["animationClip"] = value.animationClip,
			["methodStr"] = value.methodStr,
			["uiText"] = value.uiText,
			["booster"] = value.booster
		};
	}
	
	/// <summary>
	/// Reads back the same keys the implicit operator writes and passes them to the constructor in
	/// its parameter order.
	/// </summary>
	public static explicit operator Step(JSON value)
	{
		return new Step(
			 value.ToInt("type"),
			 (Vector3)value.ToJSON("handPos"),
			 value.ToArray<string>("HighlightObjects"),
			 value.ToArray<string>("ActiveObjects"),
			 value.ToString("animationClip"),
			 value.ToString("methodStr"),
			 value.ToString("uiText"),
			 value.ToInt("booster")
			 );
	}
	
	/// <summary>
	/// Casts each element in order, so index i of the result is element i of the input; an empty
	/// input gives an empty array.
	/// </summary>
	public static Step[] Array(JSON[] array)
	{
		List<Step> list = new List<Step>();
		for (int i = 0; i < array.Length; i++)
		{
			list.Add((Step)array[i]);
		}
		return list.ToArray();
	}
}

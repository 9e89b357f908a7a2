/*
 * Holds one shop entry's id, name, number, prize, bonus and type. It converts to and from JSON
 * under the keys ID, Type, Name, Number, Prize and Bonus, and Array converts a whole JSON array.
 */
using UnityEngine;
using OnePF;
using System.Collections.Generic;

public class ShopItem
{
	public string id;
	public string name;
	public int number;
	public int prize;
	public int bonus;
	public int type;

	public ShopItem(string id, string name, int number, int prize, int bonus, int type)
	{
		this.id = id;
		this.name = name;
		this.number = number;
		this.prize = prize;
		this.bonus = bonus;
		this.type = type;
	}

	public static implicit operator JSON(ShopItem value)
	{
		return new JSON { 
			{ "ID", value.id }, 
			{ "Type", value.type }, 
			{ "Name", value.name }, 
			{ "Number", value.number },
			{ "Prize", value.prize }, 
			{ "Bonus", value.bonus }
		};
	}

	/// <summary>
	/// Reads the same keys the implicit conversion writes, so converting an item to JSON and back
	/// keeps every field.
	/// </summary>
	public static explicit operator ShopItem(JSON value)
	{
		return new ShopItem(value.ToString ("ID"), value.ToString ("Name"), value.ToInt("Number"), value.ToInt("Prize"), value.ToInt("Bonus"), value.ToInt("Type"));
	}

	/// <summary>
	/// Keeps the input order, and an empty array gives an empty result.
	/// </summary>
	public static ShopItem[] Array(JSON[] array)
	{
		List<ShopItem> ret = new List<ShopItem>();
		for (int i = 0; i < array.Length; i ++)
			ret.Add((ShopItem)array[i]);
		return ret.ToArray();
	}
}

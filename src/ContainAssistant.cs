/*
 * Builds a name-to-prefab dictionary from several inspector arrays plus one single prefab, then
 * creates copies by name. The GetItem overloads build on each other: the plain version
 * instantiates, the positioned versions call it and move the copy, and the rotated version also
 * sets the rotation and renames the copy to the key. The zObj field is only scratch storage for
 * these calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContainAssistant : MonoBehaviour
{
	public static ContainAssistant main;

	// Pool
	public GameObject bookBombPref;
	public GameObject[] items;
	public GameObject[] effects;
	public GameObject[] crystalBombPref;
	public GameObject[] fireBombPref;
	public GameObject[] chipSimplePref;
	public GameObject[] mixEffectPref;
	public GameObject[] enemyPref;
	public GameObject[] EffectPref;
	Dictionary<string, GameObject> content = new Dictionary<string, GameObject>();
	Transform front;
	Transform quarantine;
	// temp
	GameObject zObj;

	void Awake()
	{
		main = this;
		
		// Prefab names must be unique across every array and bookBombPref, because Dictionary.Add
		// throws on a repeated key. A null entry or an unset bookBombPref fails when its name is
		// read.
		content.Clear();
		
		// Push items in dict
		foreach (GameObject item in items) content.Add(item.name, item);
		foreach (GameObject effect in effects) content.Add(effect.name, effect);
		foreach (GameObject cbcPref in crystalBombPref) content.Add(cbcPref.name, cbcPref);
		foreach (GameObject fbPref in fireBombPref) content.Add(fbPref.name, fbPref);
		foreach (GameObject csPref in chipSimplePref) content.Add(csPref.name, csPref);
		foreach (GameObject mepPref in mixEffectPref) content.Add(mepPref.name, mepPref);
		foreach (GameObject epPref in enemyPref) content.Add(epPref.name, epPref);
		foreach (GameObject epPref in EffectPref) content.Add(epPref.name, epPref);
		content.Add(bookBombPref.name, bookBombPref);
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	#region get
	public T GetItem<T>(string key) where T : Component
	{
		// An unknown key throws KeyNotFoundException. If the copy lacks a T component, the method
		// returns null while the instantiated copy stays in the scene.
		return (GameObject.Instantiate(content[key]) as GameObject).GetComponent<T>();
	}

	public GameObject GetItem(string key)
	{
		return GameObject.Instantiate(content[key]) as GameObject;
	}

	public T GetItem<T>(string key, Vector3 position) where T : Component
	{
		zObj = GetItem(key);
		zObj.transform.position = position;
		return zObj.GetComponent<T> ();
	}

	public GameObject GetItem(string key, Vector3 position)
	{
		zObj = GetItem(key);
		zObj.transform.position = position;
		return zObj;
	}

	public GameObject GetItem(string key, Vector3 position, Quaternion rotation)
	{
		zObj = GetItem(key, position);
		zObj.transform.rotation = rotation;
		// Renaming to the key replaces the name Unity gives the copy, so it matches its lookup
		// key.
		zObj.name = key;
		return zObj;
	}
	#endregion
}

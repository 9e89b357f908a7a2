/*
 * Builds a name-to-prefab dictionary from a single inspector list and instantiates copies by name
 * through layered GetItem overloads. The category field is not used for the lookup, and the
 * rotated overload does not rename the copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentAssistant : MonoBehaviour
{
	[System.Serializable]
	public struct ContentAssistantItem
	{
		public GameObject item;
		public string  category;
	}

	public static ContentAssistant main;

	public List<ContentAssistantItem> cItems;

	Dictionary<string, GameObject> content = new Dictionary<string, GameObject>();

	Transform front;
	Transform quarantine;
	
	GameObject zObj;

	void Awake()
	{
		main = this;

		content.Clear();
		
		// Each item name must be unique, since Add throws on a duplicate key.
		foreach (ContentAssistantItem c in cItems)
			content.Add(c.item.name, c.item);
	}
	
	public T GetItem<T>(string key) where T : Component
	{
		// An unknown key throws KeyNotFoundException, and a missing T component yields null while
		// the copy still exists.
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
		return zObj;
	}
}

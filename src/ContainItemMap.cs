/*
 * Builds a name-keyed table of prefabs in Awake and hands out new instances of them through the
 * GetItem overloads, which can also place, rotate and rename the copy. The static main is only set
 * in Awake, so callers must not use it before this component has woken. The positioned overloads
 * build on the plain GetItem and keep each new object in zObj, one field that every call
 * overwrites.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContainItemMap : MonoBehaviour
{
    public static ContainItemMap main;
    /// <summary>
    /// Keys are the prefabs' names, and Add throws on a name already present, so two prefabs
    /// sharing a name stop Awake partway through.
    /// </summary>
    Dictionary<string, GameObject> content = new Dictionary<string, GameObject>();

    public GameObject bookBombPref;
    public GameObject[] items;
    public GameObject crystalBombPref;
    public GameObject fireBombPref;
    public GameObject chipSimplePref;
    public GameObject enemyPref;

    Transform front;
    Transform quarantine;
    GameObject zObj;

    private void Awake()
    {
        main = this;
        content.Clear();
        foreach(GameObject item in items)
        {
            content.Add(item.name, item);
        }
        content.Add(chipSimplePref.name,chipSimplePref);
        content.Add(bookBombPref.name,bookBombPref);
        content.Add(crystalBombPref.name,crystalBombPref);
        content.Add(fireBombPref.name,fireBombPref);
        content.Add(enemyPref.name,enemyPref);

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public T GetItem<T>(string key) where T : Component
    {
        // An unknown key makes the dictionary lookup throw before anything is instantiated.
        return Instantiate(content[key]).GetComponent<T>();
    }

    public GameObject GetItem(string key)
    {
        return Instantiate(content[key]);
    }

    public T GetItem<T>(string key, Vector3 position) where T : Component
    {
        zObj = GetItem(key);
        zObj.transform.position = position;
        return zObj.GetComponent<T>();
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
        // Only this overload renames the copy to its key, dropping the "(Clone)" suffix that
        // Instantiate gives it.
        zObj.name = key;
        return zObj;
    }
}

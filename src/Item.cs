using UnityEngine;

public class Item : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only fires on objects with a collider. The click goes to the editor with this object.
    /// </summary>
    private void OnMouseDown()
    {
        MapEditor.main.OnClick(gameObject);
    }
}

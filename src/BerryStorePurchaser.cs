/*
 * Gets the Button that RequireComponent guarantees on this object and, in Awake, adds a listener
 * that sends each click to OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BerryStorePurchaser : MonoBehaviour
{
    public string id;

    Button button;

    void Awake()
    {
        this.button = this.GetComponent<Button>();
        this.button.onClick.AddListener(() =>
            {
                this.OnClick();
            });
    }

    void OnClick()
    {

    }

    public static void Succeed(string sku)
    {

    }

	
}

using UnityEngine;

public class FBButton : MonoBehaviour
{

    public GameObject moneyObject;
    // Use this for initialization
    void Awake()
    {
        // flagFB of 1 marks a Facebook login; the money object is shown only while it is unset or
        // 0.
        if (PlayerPrefs.GetInt("flagFB", 0) == 1) // logged
        {
            moneyObject.SetActive(false);
        }
        else // havent logged
        {
            moneyObject.SetActive(true);
        }
    }


    public void ConnectAddMoney()
    {

    }

    public void ConnectNormal()
    {

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}

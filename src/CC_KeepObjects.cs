/*
 * Keeps the attached object alive across scene loads.
 */
using UnityEngine;
public class CC_KeepObjects : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}

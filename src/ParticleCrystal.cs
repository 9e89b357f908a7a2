/*
 * Puts the particle renderer on the configured sorting layer and order at Start. When
 * killAfterLifetime is set, it destroys the object after a fixed one second, whatever the particle
 * duration.
 */
using UnityEngine;
using System.Collections;

public class ParticleCrystal : MonoBehaviour
{
    private ParticleSystem ps;

    public string sortingLayer = "SlotFront";
    public int sortingOrder = 10;
    public bool killAfterLifetime = true;

    void Start ()
    {
        ps = GetComponent<ParticleSystem>();
        ps.GetComponent<Renderer>().sortingLayerName = sortingLayer;
        ps.GetComponent<Renderer>().sortingOrder = sortingOrder;
        if (killAfterLifetime)
        {
            StartCoroutine("Kill");
        }
    }

    private IEnumerator Kill()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}

/*
 * Applies the configured sorting layer and order in Awake. If killAfterLifetime is set, it
 * destroys the object once duration plus start lifetime has passed.
 */
using System.Collections;
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
    private ParticleSystem ps;
    public string sortingLayer = "SlotFront";
    public int sortingOrder = 10;
    public bool killAfterLifetime = true;

    void Awake()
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
        // For example, a duration of 2 and a lifetime of 1.5 give 3.5 s, which lets the last
        // emitted particle finish.
        yield return new WaitForSeconds(ps.duration + ps.startLifetime);
        Destroy(gameObject);
    }
}

using UnityEngine;

/// <summary>
/// Plays every particle system on this object and its children.
/// </summary>
public class ParticleControl : MonoBehaviour {

	public void play ()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			ps.Play();
	}
}

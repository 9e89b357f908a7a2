/*
 * Steers live particles toward a target every frame. When a particle collides, it adds a stored
 * powerup at a stored slot and stops the system. ShotObject has to supply the slot and powerup
 * first; with no slot, a collision only stops the particles.
 */
using UnityEngine;
using System.Collections;

public class ParticleSeek : MonoBehaviour
{
    public Transform target;
    public float force = 10.0f;
    Slot slot;
    Powerup p;
    ParticleSystem ps;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        var particles = new ParticleSystem.Particle[ps.particleCount];
        ps.GetParticles(particles);
        for (int i = 0; i < particles.Length; i++)
        {
            var particle = particles[i];

            Vector3 particlePosition;
            // Positions are converted to world space according to the simulation space, so they
            // can be compared with target.position.
            if (ps.main.simulationSpace == ParticleSystemSimulationSpace.Local)
            {
                particlePosition = transform.TransformPoint(particle.position);
            }
            else if (ps.main.simulationSpace == ParticleSystemSimulationSpace.Custom)
            {
                particlePosition = ps.main.customSimulationSpace.TransformPoint(particle.position);
            }
            else
            {
                particlePosition = particle.position;
            }

            Vector3 directionToTarget = (target.position - particlePosition).normalized;
            // With force 10 and a 0.02 s frame, each particle gains 0.2 units per second of
            // velocity toward the target.
            Vector3 seekForce = directionToTarget * force * Time.deltaTime;
            particle.velocity += seekForce;

            particles[i] = particle;
        }
        ps.SetParticles(particles, particles.Length);
    }

    public void ShotObject(Hashtable hash)
    {
        slot = hash["slot"] as Slot;
        p = (Powerup)hash["powerup"];
    }

    void OnParticleCollision(GameObject other)
    {
        if (slot)
        {
            FieldAssistant.main.AddPowerup(slot.x, slot.y, p);
        }
        ps.Stop();
    }
}

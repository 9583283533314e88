/*
 * Puts out fires hit by this object's particles: each collision callback is expanded into
 * per-particle events, and every hit collider carrying an ExtinguishableFire gets Extinguish
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple particle collision actions to a gameObject
/// </summary>
public class ParticleCollision : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Reused across callbacks; GetCollisionEvents refills it and returns how many entries are
    /// valid for this call.
    /// </summary>
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    private void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        for (int i = 0; i < numCollisionEvents; i++)
        {
            ExtinguishableFire fire = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();

            if (fire != null)
            {
                fire.Extinguish();
            }
        }
    }
}

/*
 * Subtracts each hit from health and forwards its full amount to the GameManager2 found in Awake.
 * At zero or below it marks dead, reports the object once, and ignores all later hits.
 */
using UnityEngine;

namespace EnemyAI
{
    /// <summary>
    /// Enemy health: every hit is reported to GameManager2 as damage, and the death once as a kill.
    /// </summary>
    public class EnemyHealth : HealthManager
    {
        public float health = 100;
        private GameManager2 manager;

        void Awake()
        {
            manager = GameObject.Find("GameManager2").GetComponent<GameManager2>();
        }

        public override void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin)
        {
            if (dead)
                return;
            // Overkill is reported whole: 4 health hit for 10 reports 10 and leaves -6.
            health -= damage;
            manager.EnemyDamage(damage);
            if (health <= 0)
            {
                dead = true;
                manager.EnemyDestroy(gameObject);
            }
        }

        public override void TakeDamage2(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin)
        {
            TakeDamage(location, direction, damage, bodyPart, origin);
        }

        public bool KillOnce()
        {
            return dead;
        }
    }
}

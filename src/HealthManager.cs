using UnityEngine;

/// <summary>
/// Base of the health scripts that receive "TakeDamage" and "TakeDamage2" hits.
/// </summary>
public abstract class HealthManager : MonoBehaviour
{
    public bool dead;

    public abstract void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin);

    public abstract void TakeDamage2(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin);
}

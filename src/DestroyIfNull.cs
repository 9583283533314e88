/*
 * Destroys this GameObject once its target Transform is unassigned or destroyed.
 */
using UnityEngine;

public class DestroyIfNull : MonoBehaviour
{

    public Transform target;

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
        }
    }
}

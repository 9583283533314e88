/*
 * Forwards player contact up the hierarchy: entering sends ToggleLevel once, and each physics step
 * inside sends CheckLevel.
 */
using UnityEngine;

public class LevelTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            gameObject.SendMessageUpwards("ToggleLevel");
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            gameObject.SendMessageUpwards("CheckLevel");
        }
    }
}

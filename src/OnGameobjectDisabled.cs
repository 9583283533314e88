/*
 * Raises an inspector-assigned UnityEvent whenever this component or its GameObject is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnGameobjectDisabled : MonoBehaviour
{
    public UnityEvent OnDisabledEvent;

    void OnDisable()
    {
        OnDisabledEvent?.Invoke();
    }
}

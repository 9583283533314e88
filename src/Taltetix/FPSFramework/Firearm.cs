/*
 * Reads the Firearm/Fire action each frame, setting isFiring while its value exceeds 0.5; Start's
 * lookup throws if the map or action is absent.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Taltetix.FPSFramework
{
    public class Firearm : MonoBehaviour
    {
        public InputActionAsset inputActions;
        public bool isFiring;
        private InputAction fireAction;

        void Start()
        {
            fireAction = inputActions.FindActionMap("Firearm", true).FindAction("Fire", true);
        }

        void Update()
        {
            isFiring = fireAction.ReadValue<float>() > 0.5f;
        }
    }
}

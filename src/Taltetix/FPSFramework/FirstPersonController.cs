using UnityEngine;

namespace Taltetix.FPSFramework
{
    /// <summary>
    /// Walks with the Horizontal and Vertical axes under gravity, and jumps on Joystick1Button0 while
    /// grounded and jumping is on.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.CharacterController))]
    public class FirstPersonController : MonoBehaviour
    {
        private float walkSpeed = 5f;
        private float jumpSpeed = 8f;
        // A jump stays in the air for 1.6 s, past PlayerControllerA's 1.5 s jump window.
        private float gravity = 10f;
        private UnityEngine.CharacterController controller;
        private float verticalSpeed;
        private bool canJump = true;

        void Start()
        {
            controller = GetComponent<UnityEngine.CharacterController>();
        }

        void Update()
        {
            Vector3 move = (transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical")) * walkSpeed;
            if (controller.isGrounded)
            {
                verticalSpeed = 0;
                if (canJump && Input.GetKeyDown(KeyCode.Joystick1Button0))
                    verticalSpeed = jumpSpeed;
            }
            verticalSpeed -= gravity * Time.deltaTime;
            move.y = verticalSpeed;
            controller.Move(move * Time.deltaTime);
        }

        public void JumpOn()
        {
            canJump = true;
        }

        public void JumpOff()
        {
            canJump = false;
        }
    }
}

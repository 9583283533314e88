using UnityEngine;

namespace Taltetix.FPSFramework.Animation
{
    /// <summary>
    /// Eases its local position and rotation toward the targets each frame.
    /// </summary>
    public class ProceduralAnimator : MonoBehaviour
    {
        public bool isActive = true;
        public Vector3 targetPosition;
        public Vector3 targetRotation;
        private float smoothness = 10f;

        void Update()
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, smoothness * Time.deltaTime);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(targetRotation), smoothness * Time.deltaTime);
        }
    }
}

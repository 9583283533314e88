using UnityEngine;

/// <summary>
/// smooth camera follow
/// </summary>
public class CameraFollow : MonoBehaviour
{        
    public float smoothing = 5f; // The speed with which the camera will be following
    public Transform target; //target to follow,generally player        
    public bool zMove; //is z position of camera can change

    private Vector3 offset; //distance from target

    private void Start()
    {
        zMove = true;
        //distance at start
        offset = transform.position - target.position;
    }

    private void FixedUpdate()
    {
        //Move to target
        Vector3 targetCamPos = target.position + offset;

        if (zMove == false)
        {
            // While locked, z stays at the camera's current z.
            targetCamPos.z = transform.position.z;
        }
        //move to target camPosition with smoothing
        transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
        transform.LookAt(target.position);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Finish"))
        {
            zMove = false;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Only the Finish collider leaving unlocks z.
        if (other.CompareTag("Finish"))
        {
            zMove = true;
        }
    }
}

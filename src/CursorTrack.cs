using UnityEngine;

/// <summary>
/// Basic script to move a empty gameObject that is used to rotate the HumanArmsCA at the demo scenes toward mouse position
/// </summary>
public class CursorTrack : MonoBehaviour
{
    float camRayLength = 100f;

    public Transform gun; //A invisible gameObject

    void Update()
    {
        //mouse at World
        Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);        
        // Placed at the ray origin so the aim direction starts at the camera.
        gun.position = camRay.origin;
        RaycastHit hit;

        // With no hit within 100 units, the rotation is left unchanged.
        if (Physics.Raycast(camRay, out hit, camRayLength))
        {
            //direction
            Vector3 direction = hit.point - camRay.origin;
            gun.rotation = Quaternion.LookRotation(direction);
        }
    }
}

using Taltetix.FPSFramework.Animation;
using Mirror;
using UnityEngine;

[RequireComponent(typeof(ProceduralAnimator))]
public class NetworkProceduralAnimator : NetworkBehaviour
{
    ProceduralAnimator targetAnimator;

    public float updateInterval = 0.1f;

    [SyncVar]
    Vector3 currentPosition;

    [SyncVar]
    Vector3 currentRotation;

    private void Start()
    {
        targetAnimator = GetComponent<ProceduralAnimator>();
        // Keeps the repeat rate at least 0.01 s, so an interval of 0 becomes 0.01.
        InvokeRepeating(nameof(UpdateValues), 0, Mathf.Max(updateInterval, 0.01f));
    }

    void UpdateValues()
    {
        // Only the owner sends its targets; other copies apply the SyncVars the server pushes out.
        if (isLocalPlayer)
            CmdUpdateOnServer(targetAnimator.targetPosition, targetAnimator.targetRotation);
        else
        {
            //Since we are applying only the recoil motion for networked objects we don't want the base animator to play.
            targetAnimator.isActive = false;

            //We are not the owner so let's use the latest synced values.
            targetAnimator.targetPosition = currentPosition;
            targetAnimator.targetRotation = currentRotation;
        }
    }

    [Command]
    void CmdUpdateOnServer(Vector3 pos,Vector3 rot)
    {
        // Runs on the server; changed SyncVars then reach every client.
        currentPosition = pos;
        currentRotation = rot;
    }
}

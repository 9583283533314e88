/*
 * Stops the Mirror host when this process is hosting, otherwise stops the client, then loads the
 * named scene through LoadingScreen.
 */
using UnityEngine;

using Mirror;
using Taltetix.FPSFramework;

namespace Taltetix.FPSFrameworkPro
{
public class AutoLeaveSession : MonoBehaviour
{
    public void LeaveSessionAndLoadMenu(string name)
    {
        if (NetworkServer.activeHost)
            NetworkManager.singleton.StopHost ();
        else 
            NetworkManager.singleton.StopClient ();

        LoadingScreen.LoadScene(name, false, null);
    }
}
}

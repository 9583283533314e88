/*
 * Kill, death and team counters marked as SyncVars for Mirror.
 */
using Mirror;

namespace Taltetix.FPSFrameworkPro
{
    public class NetworkActor : NetworkBehaviour
    {
        [SyncVar] public int kills;
        [SyncVar] public int deaths;
        [SyncVar] public int teamID;
    }
}

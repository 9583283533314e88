/*
 * Component holding a kill count, collected by GameModer.RefreshPlayers.
 */
using UnityEngine;

namespace Taltetix.FPSFramework
{
    public class Actor : MonoBehaviour
    {
        public int kills;
    }
}

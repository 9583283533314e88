// Stand-in for the Mirror networking library: the host sets isLocalPlayer, a [Command] just runs as
// on a host, and NetworkManager's StartHost/StartClient and StopHost/StopClient switch the
// server and client states that they name. No network is opened.
using System;
using UnityEngine;

namespace Mirror
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>The setter is stand-in only: the host says which copy is the owner's.</summary>
        public bool isLocalPlayer { get; set; }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        public static bool activeHost => active && NetworkClient.active;
    }

    public static class NetworkClient
    {
        public static bool active { get; internal set; }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; private set; }

        void Awake() => singleton = this;

        public void StartHost() { NetworkServer.active = true; NetworkClient.active = true; }
        public void StartClient() => NetworkClient.active = true;
        public void StopHost() { NetworkClient.active = false; NetworkServer.active = false; }
        public void StopClient() => NetworkClient.active = false;
    }
}

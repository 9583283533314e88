/*
 * Instance holds whichever GameModer woke last; RefreshPlayers returns the Actors
 * FindObjectsOfType finds.
 */
using UnityEngine;

namespace Taltetix.FPSFramework
{
    public class GameModer : MonoBehaviour
    {
        public static GameModer Instance;

        void Awake()
        {
            Instance = this;
        }

        public Actor[] RefreshPlayers()
        {
            return FindObjectsOfType<Actor>();
        }
    }
}

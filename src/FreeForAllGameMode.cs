/*
 * Picks the player with the most kills from the list GameModer refreshes. It returns null when
 * there are no players, when the first entry is not an Actor, or when every player has the same
 * kill count.
 */
using UnityEngine;
using Taltetix.FPSFramework;

[RequireComponent(typeof(GameModer))]
public class FreeForAllGameMode : MonoBehaviour
{
    // Receiving player who have most kills.
    public Actor GetTopKillsPlayer()
    {
        var players = GameModer.Instance.RefreshPlayers();

        if (players == null || players.Length == 0)
        {
            return null;
        }

        // The first entry seeds both the highest and lowest kill counts, so if it is not an Actor
        // the whole search gives up.
        Actor topPlayer = players[0] as Actor;
        if (topPlayer == null)
        {
            return null;
        }

        int topKills = topPlayer.kills;
        int lowestKills = topPlayer.kills;

        for (int i = 1; i < players.Length; i++)
        {
            Actor currentPlayer = players[i] as Actor;
            if (currentPlayer is null)
            {
                continue;
            }

            // Strict greater-than keeps the earlier player on a tie, e.g. kills 3, 5, 5 returns
            // the second player.
            if (currentPlayer.kills > topKills)
            {
                topKills = currentPlayer.kills;
                topPlayer = currentPlayer;
            }

            if (currentPlayer.kills < lowestKills)
            {
                lowestKills = currentPlayer.kills;
            }
        }

        // If everyone has equal kills, return null
        if (players.Length > 1 && topKills == lowestKills)
        {
            return null;
        }

        // A single player is returned even with zero kills, because the equal-kills check needs
        // more than one entry.
        return topPlayer;
    }
}

/*
 * Snapshots an actor's kills, deaths and team ID when Update is called; teamID reads -1 until
 * then.
 */
using UnityEngine;
using Taltetix.FPSFramework;

namespace Taltetix.FPSFrameworkPro
{
public class NetworkActorData
{
    public int kills, deaths;
    public int teamID = -1;

    public virtual void Update(NetworkActor actor)
    {
        kills = actor.kills;
        deaths = actor.deaths;
        teamID = actor.teamID;
    }
}
}

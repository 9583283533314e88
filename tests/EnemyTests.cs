/*
 * Checks enemy behaviour by stepping the host clock and reading animator states and flags,
 * positions and health. EnemyA4 runs in the mission scene the Scene base loads. Each EnemyA2 test
 * builds its own scene, with a terrain at height 0, an empty object named GameManager2, a tagged
 * player with a controller, and orcs from EnemyA2At. Play collects every state seen frame by
 * frame, so a test can ask whether a state ever appeared, not only what shows at the end.
 */
using System.Collections.Generic;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>EnemyA4 in the mission scene, and EnemyA2 in a small scene of its own.</summary>
public class EnemyTests : Scene
{
    /// <summary>Runs the loop and lists the animator states seen, and "Walk" when walking.</summary>
    static HashSet<string> Play(GameObject go, float seconds)
    {
        var anim = go.GetComponent<Animator>();
        var seen = new HashSet<string>();
        for (float t = 0; t < seconds; t += Host.FrameTime)
        {
            Host.Step(Host.FrameTime);
            seen.Add(anim.GetCurrentAnimatorClipInfo(0)[0].clip.name);
            // Walk is an animator bool rather than a clip, so it is added under its own name while
            // it is on.
            if (anim.GetBool("Walk"))
                seen.Add("Walk");
        }
        return seen;
    }

    [Fact]
    public void EnemyA4ChasesThePlayerAndAttacksInChains()
    {
        Mission("Deal");
        StartMission();
        var enemy = Enemies("BlackGod(Clone)")[0];
        var player = Find("Player").transform;
        // One second in, the enemy is still 4 to 9.5 away, so the closing in asserted after Play
        // comes from the chase.
        Host.Step(1);
        Assert.InRange(Vector3.Distance(enemy.transform.position, player.position), 4, 9.5f);
        var seen = Play(enemy.gameObject, 6);
        // Six seconds later it is within 4.1 of the player, Fire has played, and the player's
        // health is at most 90, so an attack landed.
        Assert.InRange(Vector3.Distance(enemy.transform.position, player.position), 0, 4.1f);
        Assert.Contains("Fire", seen);
        Assert.InRange(player.GetComponent<SimplePlayerHealth>().PHealth(), 0, 90);

        // Damage equal to its health kills it; the sidestep flags read one frame later must stay
        // the same for six seconds after death.
        enemy.TakeDamage(Vector3.zero, Vector3.zero, enemy.health, null, null);
        Host.Step(Host.FrameTime);
        var anim = enemy.GetComponent<Animator>();
        var sidestep = (anim.GetBool("Right"), anim.GetBool("Left"));
        Host.Step(6);
        Assert.Equal(sidestep, (anim.GetBool("Right"), anim.GetBool("Left")));
    }

    [Fact]
    public void EnemyA4FriendFollowsThePlayer()
    {
        // The Enemy5 child of creatureMaster is copied to z = -30 and tagged Friend; it walks
        // after five seconds, and by ten it has stopped 2.9 to 4.1 from the player.
        GameManager2 manager = Mission("");
        var creature = manager.creatureMaster.transform.Find("Enemy5(Clone)").gameObject;
        var friend = Object.Instantiate(creature, new Vector3(0, 0, -30), Quaternion.identity);
        friend.tag = "Friend";
        Host.Step(5);
        Assert.True(friend.GetComponent<Animator>().GetBool("Walk"));
        Host.Step(5);
        float distance = Vector3.Distance(friend.transform.position, Find("Player").transform.position);
        Assert.InRange(distance, 2.9f, 4.1f);
        Assert.False(friend.GetComponent<Animator>().GetBool("Walk"));
    }

    [Fact]
    public void EnemyA4HitsAct()
    {
        Mission("Deal");
        StartMission();
        var enemy = Enemies("Enemy5(Clone)")[0].gameObject;
        var anim = enemy.GetComponent<Animator>();
        // A Mine trigger plays Damage at once, with no step; mine == null goes through Unity's
        // object equality, so a mine destroyed within half a second reads as null.
        var mine = new GameObject("Mine") { tag = "Mine" }.AddComponent<BoxCollider>();
        enemy.SendMessage("OnTriggerEnter", mine);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Damage"));
        Host.Step(0.5f);
        Assert.True(mine == null);

        // A TSword trigger switches off the animator and agent; they are still off at 4.8 s and on
        // again by 5.1 s, so the freeze ends between those times.
        var freeze = new GameObject("TSword") { tag = "TSword" }.AddComponent<BoxCollider>();
        enemy.SendMessage("OnTriggerEnter", freeze);
        Assert.False(anim.enabled);
        Assert.False(enemy.GetComponent<NavMeshAgent>().enabled);
        Host.Step(4.8f);
        Assert.False(anim.enabled);
        Host.Step(0.3f);
        Assert.True(anim.enabled);
        Assert.True(enemy.GetComponent<NavMeshAgent>().enabled);

        var flame = new GameObject("Flame") { tag = "PFlame" }.AddComponent<ParticleSystem>();
        flame.CollideWith(enemy);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Damage"));
    }

    /// <summary>A scene with the player and an enemy EnemyA2 at the origin, facing +z.</summary>
    static EnemyA2 EnemyA2Scene(Vector3 playerAt)
    {
        new GameObject("Terrain").AddComponent<Terrain>();
        new GameObject("GameManager2");
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.transform.position = playerAt;
        return EnemyA2At(Vector3.zero, "Enemy");
    }

    static EnemyA2 EnemyA2At(Vector3 at, string tag)
    {
        var go = new GameObject("Orc") { tag = tag };
        go.transform.position = at;
        go.AddComponent<CharacterController>();
        go.AddComponent<Rigidbody>();
        var anim = go.AddComponent<Animator>();
        foreach (string state in new[] { "Fire", "Combo", "Combo2" })
            anim.AddClip(MissionScene.Clip(state, (0.9f, "AttackDelay")));
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        var enemy = go.AddComponent<EnemyA2>();
        // As a prefab asset the blade is spawned as a copy, which is why the hit test finds
        // Blade(Clone).
        enemy.bladeEffect = new GameObject("Blade") { isPrefabAsset = true };
        enemy.fireEffect = new GameObject("Fire");
        enemy.fireEffect.transform.SetParent(go.transform);
        enemy.fireEffect.SetActive(false);
        return enemy;
    }

    [Fact]
    public void EnemyA2WalksToThePlayerAndAttacks()
    {
        var enemy = EnemyA2Scene(new Vector3(0, 0, 30));
        var seen = Play(enemy.gameObject, 6);
        Assert.Contains("Walk", seen);
        Assert.Contains("Fire", seen);
        Assert.True(enemy.transform.position.z > 0);
    }

    [Fact]
    public void EnemyA2PicksANearbyFriendWhichTurnsToItAndAttacks()
    {
        var enemy = EnemyA2Scene(new Vector3(0, 0, 30));
        // The friend stands at x = 8; forward.x below -0.9 puts it within about 26 degrees of -x,
        // facing the enemy, which in turn faces +x toward it.
        var friend = EnemyA2At(new Vector3(8, 0, 0), "Friend");
        var seen = Play(friend.gameObject, 3);
        Assert.True(friend.transform.forward.x < -0.9f);
        Assert.Contains("Fire", seen);
        Assert.True(enemy.transform.forward.x > 0.9f);

        // With its target destroyed, the friend turns within three seconds to the new enemy 20
        // units along -z, again within about 26 degrees.
        Object.Destroy(enemy.gameObject);
        var next = EnemyA2At(friend.transform.position + new Vector3(0, 0, -20), "Enemy");
        Host.Step(3);
        Vector3 toNext = (next.transform.position - friend.transform.position).normalized;
        Assert.True(Vector3.Dot(friend.transform.forward, toNext) > 0.9f);
    }

    [Fact]
    public void EnemyA2WandersToNavMeshPointsWhenThePlayerIsFar()
    {
        // With the player 100 away it wanders: it is walking within a second, 0.5 to 15 from its
        // start, with z inside -15..15.
        var enemy = EnemyA2Scene(new Vector3(0, 0, 100));
        Host.Step(1);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Walk"));
        Assert.InRange(Vector3.Distance(enemy.transform.position, Vector3.zero), 0.5f, 15);
        Assert.InRange(enemy.transform.position.z, -15, 15);

        // Move lifts it to 5 above the ground at 0; one frame later y reads 4 to two decimals, so
        // it came down one unit in that frame.
        enemy.GetComponent<CharacterController>().Move(Vector3.up * 5);
        Host.Step(Host.FrameTime);
        Assert.Equal(4, enemy.transform.position.y, 2);
    }

    [Fact]
    public void EnemyA2HitsAct()
    {
        var enemy = EnemyA2Scene(new Vector3(0, 0, 100));
        Host.Step(Host.FrameTime);
        var anim = enemy.GetComponent<Animator>();
        var attacker = new GameObject("Knight");
        var sword = new GameObject("Sword");
        sword.transform.SetParent(attacker.transform);
        // With Block set, a hit by a sword parented to an attacker plays SDamage and spawns the
        // blade effect.
        anim.SetTrigger("Block");
        enemy.EnemyHit2(Vector3.zero, sword);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("SDamage"));
        Assert.NotNull(GameObject.Find("Blade(Clone)"));

        var spark = new GameObject("Spark") { tag = "SwordP" }.AddComponent<ParticleSystem>();
        enemy.DamageOff();
        spark.CollideWith(enemy.gameObject);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Damage"));

        var other = EnemyA2At(new Vector3(0, 0, 1), "Enemy");
        // flameEffect passes on by collision: the orc one unit ahead gets flameEffect and its
        // inactive fire child switched on.
        enemy.flameEffect = true;
        enemy.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other.GetComponent<CharacterController>() });
        Assert.True(other.flameEffect);
        Assert.True(other.fireEffect.activeSelf);
    }
}

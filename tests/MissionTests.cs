/*
 * Plays mission days through the Scene base: Mission loads a day for the mission its text names,
 * and StartMission begins it. Each test then kills, damages, moves or waits with Host.Step before
 * reading panels, texts, PlayerPrefs and GameManager2 values. GameManager2.dayNumber is static and
 * the ranking lives in PlayerPrefs, so both outlast a single load: a won or timed-out day advances
 * the counter, and a death or the final result after the fifth day sets it back to 0. The
 * remaining tests check, with worked numbers, what boost, shots, triggers and damage cost or deal.
 */
using System.Linq;
using EnemyAI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs of the mission scene, on the scene the example builds.</summary>
public class MissionTests : Scene
{
    /// <summary>
    /// Meets every kind of goal at once: 100 damage to each enemy, four crystals, and the point
    /// when there is one. Whichever mission the day drew, its success panel must then show.
    /// </summary>
    static void WinDay(GameManager2 manager)
    {
        StartMission();
        foreach (var enemy in Object.FindObjectsOfType<EnemyHealth>())
            enemy.TakeDamage(Vector3.zero, Vector3.zero, 100, null, null);
        for (int i = 0; i < 4; i++)
            manager.GetCrystal();
        GameObject point = GameObject.FindGameObjectWithTag("Point");
        if (point != null)
            Find("Player").transform.position = point.transform.position;
        Host.Step(0.1f);
        Assert.NotNull(Find("MissionSuccessPanel"));
    }

    [Fact]
    public void MissionDayDrawsShowsStartsAndEndsTheDay()
    {
        Mission("Colossal Enemy");
        Assert.Equal("Mission 1", Text("MissionHeadText"));
        Assert.NotNull(Find("MissionStartPanel"));
        Assert.Null(Find("EnemyMaster"));

        StartMission();
        Assert.Null(Find("MissionStartPanel"));
        Assert.NotNull(Find("Player"));
        Assert.NotNull(Find("EnemyMaster"));
        Assert.NotNull(Find("CreatureMaster"));

        Kill("BlackGod(Clone)", 2);
        Assert.NotNull(Find("MissionSuccessPanel"));
        Assert.Null(Find("Player"));

        // Next after a win returns to the title and leaves dayNumber at 1.
        PressNext();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager2.dayNumber);
    }

    [Fact]
    public void FinalResultAfterFiveWonDaysRanksSSavesTheTopTenAndGoesToTheEnding()
    {
        for (int day = 0; day < 5; day++)
        {
            GameManager2 manager = Mission("within");
            Assert.Equal("Mission " + (day + 1), Text("MissionHeadText"));
            WinDay(manager);
            PressNext();
        }
        Assert.NotNull(Find("RankPanel"));
        int total = int.Parse(Text("TotalPointText"));
        // At 250 to 350 points a day, five days give 1250 to 1750, ranked S.
        Assert.InRange(total, 5 * 250, 5 * 350);
        Assert.Equal("S", Text("RankingStatusText"));
        // The total is saved in slot 0 and shown first; the second entry reads 0, as no earlier
        // score was stored.
        Assert.Equal(total, PlayerPrefs.GetInt("PurgeEssence_0"));
        Assert.Equal(total.ToString(), Text("RankingText1"));
        Assert.Equal("0", Text("RankingText2"));
        // The final result resets dayNumber, and Next then leads to EndingA.
        Assert.Equal(0, GameManager2.dayNumber);

        PressNext();
        Assert.Equal("EndingA", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FinalResultWithNoDayWonIsRankDAndGoesToTheTitle()
    {
        // dayNumber is set between two loads, so the second load runs as the fifth day.
        Mission("");
        GameManager2.dayNumber = 4;
        GameManager2 manager = Mission("Reach the point");
        StartMission();
        // Leaving 0.1 s and stepping 0.2 s runs the timer out and fails the last day, so the final
        // result has 0 points, rank D, and Next leads to the title.
        manager.timeRemaining = 0.1f;
        Host.Step(0.2f);
        PressNext();
        Assert.Equal("0", Text("TotalPointText"));
        Assert.Equal("D", Text("RankingStatusText"));
        PressNext();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RankingKeepsTheTopTenHighestFirst()
    {
        for (int i = 0; i < 10; i++)
            PlayerPrefs.SetInt("PurgeEssence_" + i, 1000 - 100 * i);
        GameManager2 manager = Mission("");
        // The slots hold 1000 down to 100. 550 goes in after 600 at index 5, the rest shift down
        // one and 100 falls off, as no slot 10 is written.
        manager.UpdateRanking(550);
        int[] saved = Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt("PurgeEssence_" + i)).ToArray();
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 550, 500, 400, 300, 200 }, saved);
        Assert.Equal("550", manager.rankingText[5].GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(PlayerPrefs.HasKey("PurgeEssence_10"));
    }

    [Theory]
    [InlineData(@"^Defeat \d Creatures$", "BlackGod(Clone)", "Enemy5(Clone)")]
    [InlineData(@"^Defeat \d Colossal Enemy$", "Enemy5(Clone)", "BlackGod(Clone)")]
    public void KillMissionsCountOnlyTheirOwnEnemy(string mission, string other, string wanted)
    {
        Mission(mission);
        // The count is the second word of the mission text, for example 3 from Defeat 3 Creatures.
        int need = int.Parse(Text("MissionText").Split(' ')[1]);
        StartMission();
        Kill(other, 4);
        Assert.Equal("0", Text("MissionActNumberText"));
        // One kill short keeps the day open; after the next Kill call the counter reads need and
        // the day is won.
        Kill(wanted, need - 1);
        Assert.Null(Find("MissionSuccessPanel"));
        Kill(wanted, need);
        Assert.Equal(need.ToString(), Text("MissionActNumberText"));
        Assert.NotNull(Find("MissionSuccessPanel"));
    }

    [Fact]
    public void CrystalMissionNeedsBothTheCrystalsAndTheKills()
    {
        GameManager2 manager = Mission("Crystals");
        // Here the crystal count is the fourth word from the end of the mission text.
        int need = int.Parse(Text("MissionText").Split(' ')[^4]);
        StartMission();
        Assert.NotNull(Find("CrystalMaster"));
        Assert.NotNull(Find("CountdownText"));
        for (int i = 0; i < need; i++)
            manager.GetCrystal();
        Host.Step(0.1f);
        Assert.Null(Find("MissionSuccessPanel"));
        Kill("Enemy5(Clone)", 2);
        Assert.NotNull(Find("MissionSuccessPanel"));
    }

    [Fact]
    public void PointMissionNeedsTheKillsAndThePoint()
    {
        Mission("Reach the point");
        StartMission();
        GameObject point = GameObject.FindGameObjectWithTag("Point");
        // The point is placed at x = 8 or x = -8. Standing on it alone does not win; the two kills
        // finish the day and the point is removed.
        Assert.Contains(point.transform.position.x, new[] { 8f, -8f });
        GameObject player = Find("Player");
        player.transform.position = point.transform.position;
        Host.Step(0.1f);
        Assert.Null(Find("MissionSuccessPanel"));
        Kill("Enemy5(Clone)", 2);
        Assert.NotNull(Find("MissionSuccessPanel"));
        Assert.Null(GameObject.FindGameObjectWithTag("Point"));
    }

    [Fact]
    public void DamageMissionIsWonOnceTheDamageIsDealt()
    {
        Mission("Deal");
        // Damage to both BlackGods adds up: 30 plus need - 31 is need - 1, so with need 50 the
        // counter reads 49, and one more point wins.
        int need = int.Parse(Text("MissionText").Split(' ')[1]);
        StartMission();
        var enemy = Enemies("BlackGod(Clone)")[0];
        enemy.TakeDamage(Vector3.zero, Vector3.zero, 30, null, null);
        Enemies("BlackGod(Clone)")[1].TakeDamage(Vector3.zero, Vector3.zero, need - 31, null, null);
        Host.Step(Host.FrameTime);
        Assert.Equal((need - 1).ToString(), Text("MissionActNumberText"));
        Assert.Null(Find("MissionSuccessPanel"));
        // No step follows this hit, so the win is checked as the damage is taken.
        enemy.TakeDamage(Vector3.zero, Vector3.zero, 1, null, null);
        Assert.NotNull(Find("MissionSuccessPanel"));
    }

    [Fact]
    public void DamageLimitMissionFailsWhenThePlayerTakesTooMuch()
    {
        GameManager2 manager = Mission("Creatures within");
        // The limit is the second word from the end; one below it leaves the day open, and
        // reaching it fails the day at once.
        int limit = int.Parse(Text("MissionText").Split(' ')[^2]);
        StartMission();
        manager.PlayerDamage(limit - 1);
        Assert.Null(Find("MissionFailedPanel"));
        manager.PlayerDamage(1);
        Assert.NotNull(Find("MissionFailedPanel"));
    }

    [Fact]
    public void TimerRunningOutFailsTheMissionAndTheNextDayFollows()
    {
        GameManager2 manager = Mission("Reach the point");
        StartMission();
        manager.timeRemaining = 1.5f;
        Host.Step(0.5f);
        Assert.Equal("00:02", Text("CountdownText"));
        Assert.Null(Find("MissionFailedPanel"));
        // 0.5 + 1.1 = 1.6 s runs past the 1.5 s left and fails the day; the failed day still
        // advances dayNumber to 1.
        Host.Step(1.1f);
        Assert.NotNull(Find("MissionFailedPanel"));
        PressNext();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager2.dayNumber);
    }

    [Fact]
    public void ZeroHpFailsTheMissionAfterFiveSecondsAndEndsTheRun()
    {
        // A death on the third day: the failed panel waits five seconds (none at 4.9 s, there at
        // 5.1 s), and Next then sets dayNumber back to 0, ending the run.
        GameManager2.dayNumber = 2;
        Mission("Deal");
        StartMission();
        Find("Player").GetComponent<SimplePlayerHealth>().HealthZero();
        Host.Step(4.9f);
        Assert.Null(Find("MissionFailedPanel"));
        Host.Step(0.2f);
        Assert.NotNull(Find("MissionFailedPanel"));
        PressNext();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager2.dayNumber);
    }

    [Fact]
    public void MoveAndBoostJumpSpendTwentyOfTheBoost()
    {
        GameManager2 manager = Mission("");
        GameObject player = Find("Player");
        Input.HoldAxis("Vertical", 1);
        Host.Step(1);
        Input.HoldAxis("Vertical", 0);
        Assert.InRange(player.transform.position.z, 4.9f, 5.1f);

        // Joystick1Button0 jumps, spending 20 of the 100 boost, so the bar shows 0.8 and the
        // player leaves the ground.
        Press(KeyCode.Joystick1Button0);
        Host.Step(0.1f);
        Assert.Equal(80, manager.BoostNumber());
        Assert.Equal(0.8f, manager.boostBar1.frontBar.fillAmount, 3);
        Assert.True(player.transform.position.y > 0.3f);

        // Pressed a second apart, every jump made spends 20.
        int jumps = 1;
        // 0.88 s plus the 0.1 s above puts presses about a second apart; a press is counted only
        // if the player has landed by then, since the total must match the counted jumps.
        for (int i = 0; i < 3; i++)
        {
            Host.Step(0.88f);
            if (player.GetComponent<CharacterController>().isGrounded)
                jumps++;
            Press(KeyCode.Joystick1Button0);
        }
        Assert.Equal(100 - 20 * jumps, manager.BoostNumber());
    }

    [Fact]
    public void BoostStopsJumpsAtZeroAndStaysWithinHundred()
    {
        GameManager2 manager = Mission("");
        // Six uses cannot take the boost below 0, and at 0 a jump press leaves the player on the
        // ground at y = 0.
        for (int i = 0; i < 6; i++)
            manager.UseBoost();
        Assert.Equal(0, manager.BoostNumber());
        Host.Step(0.1f);
        Press(KeyCode.Joystick1Button0);
        Host.Step(0.1f);
        Assert.Equal(0, Find("Player").transform.position.y);

        for (int i = 0; i < 12; i++)
            manager.GainBoost();
        Assert.Equal(100, manager.BoostNumber());
        Assert.Equal(1, manager.boostBar1.frontBar.fillAmount);
    }

    [Fact]
    public void ShotFromTheCameraTakesDamageOffTheEnemyAndHeldFireRepeats()
    {
        Mission("Deal");
        StartMission();
        var enemy = Enemies("BlackGod(Clone)")[0];
        // One shot from the camera takes 2 health, 40 to 38, and the damage counter shows 2.
        MissionScene.Fire.Press();
        Host.Step(Host.FrameTime);
        Assert.Equal(38, enemy.health);
        Assert.Equal("2", Text("MissionActNumberText"));

        // Held fire shoots again on the next frame (36), then takes ten more health over a second,
        // five shots of 2, down to 26.
        MissionScene.Fire.Hold(true);
        Host.Step(2 * Host.FrameTime);
        Assert.Equal(36, enemy.health);
        Host.Step(1);
        MissionScene.Fire.Hold(false);
        Assert.Equal(26, enemy.health);
    }

    [Fact]
    public void ShotReachesTheGunsRangeOnItsHittableLayersOnly()
    {
        Mission("Deal");
        StartMission();
        var enemy = Enemies("BlackGod(Clone)")[0];
        // A hit at 60 takes the first 2. At 110 the same layer is out of range, and at 20 on layer
        // 0 the ray ignores it, so health stays 38.
        foreach (var (z, layer, health) in new[] { (60f, MissionScene.EnemyLayer, 38f), (110f, MissionScene.EnemyLayer, 38f), (20f, 0, 38f) })
        {
            enemy.transform.position = new Vector3(0, 0, z);
            enemy.gameObject.layer = layer;
            MissionScene.Fire.Press();
            Host.Step(Host.FrameTime);
            Assert.Equal(health, enemy.health);
        }
    }

    [Fact]
    public void EnemyHealthCountsDamageAndDiesOnceWithItsDeathAnimation()
    {
        Mission("Deal");
        Press(KeyCode.Joystick1Button2);
        // Hit on the frame the mission switches it on, before its Start.
        var enemy = Enemies("Enemy5(Clone)")[0];
        // TakeDamage2 counts too: 4 - 1 = 3 health left, and the enemy is not yet killed.
        enemy.TakeDamage2(Vector3.zero, Vector3.zero, 1, null, null);
        Assert.Equal(3, enemy.health);
        Assert.False(enemy.KillOnce());
        // The remaining 3 kills it; the Deal counter shows the total damage 1 + 3 = 4, and
        // KillOnce is true once it is dead.
        enemy.TakeDamage(Vector3.zero, Vector3.zero, 3, null, null);
        Host.Step(0.1f);
        Assert.True(enemy.KillOnce());
        Assert.Equal("4", Text("MissionActNumberText"));
        Assert.True(enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"));
    }

    [Fact]
    public void DeadEnemyTakesNoMoreDamageAndCountsOnce()
    {
        Mission(@"Creatures within");
        StartMission();
        var enemy = Enemies("Enemy5(Clone)")[0];
        // The second hit lands on a dead enemy, so health stays at 0 and the kill counts once.
        enemy.TakeDamage(Vector3.zero, Vector3.zero, 4, null, null);
        enemy.TakeDamage(Vector3.zero, Vector3.zero, 4, null, null);
        Host.Step(Host.FrameTime);
        Assert.Equal(0, enemy.health);
        Assert.Equal("1", Text("MissionActNumberText"));
    }

    [Fact]
    public void WalkingIntoACrystalPicksItUpForTheCrystalMission()
    {
        Mission("Crystals");
        StartMission();
        Input.HoldAxis("Vertical", -1);
        Host.Step(0.8f);
        Input.HoldAxis("Vertical", 0);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Crystal").Length);
        Assert.Equal("1", Text("MissionActNumberText"));
    }

    [Fact]
    public void PunchAndClawTriggersHurtThePlayerHoldItAndCountTowardTheLimit()
    {
        Mission("within");
        StartMission();
        GameObject player = Find("Player");
        var health = player.GetComponent<SimplePlayerHealth>();
        var punch = new GameObject("Fist") { tag = "Punch" };
        punch.AddComponent<BoxCollider>().isTrigger = true;
        punch.transform.position = player.transform.position + Vector3.up;
        Input.HoldAxis("Vertical", 1);
        Host.Step(0.1f);
        float held = player.transform.position.z;
        // While the fist touches, the player is down to 95 after half a second, with the bar at
        // 0.95, and is held: z does not change and its Rigidbody is kinematic.
        Host.Step(0.5f);
        Assert.Equal(95, health.PHealth());
        Assert.Equal(0.95f, health.hpBar.frontBar.fillAmount, 3);
        Assert.Equal(held, player.transform.position.z);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Object.Destroy(punch);
        Host.Step(0.5f);
        Assert.True(player.transform.position.z > held);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);

        // A claw trigger takes 2 more (93), and TakeDamage2 takes 3 (90).
        var claw = new GameObject("Claw") { tag = "EClaw" };
        claw.AddComponent<BoxCollider>().isTrigger = true;
        claw.transform.position = player.transform.position;
        Host.Step(0.1f);
        Input.HoldAxis("Vertical", 0);
        Assert.Equal(93, health.PHealth());
        health.TakeDamage2(Vector3.zero, Vector3.zero, 3, null, null);
        Assert.Equal(90, health.PHealth());
    }

    [Fact]
    public void FriendHealthShowsInItsText()
    {
        Mission("");
        GameObject player = Find("Player");
        player.tag = "Friend";
        var health = player.GetComponent<SimplePlayerHealth>();
        // A Friend-tagged player shows 100 - 42.7 = 57.3 as 57/100, while PHealth still returns
        // 100.
        health.TakeDamage(Vector3.zero, Vector3.zero, 42.7f, null, null);
        Assert.Equal("57/100", Text("HPText"));
        Assert.Equal(100, health.PHealth());
    }

    [Fact]
    public void FallingUnderTheTerrainPutsThePlayerBack()
    {
        Mission("");
        GameObject player = Find("Player");
        // Five below the terrain, the player is put back within one frame at x = 0, just under 1
        // above the ground.
        player.transform.position = new Vector3(3, -5, 0);
        Host.Step(Host.FrameTime);
        Assert.Equal(0, player.transform.position.x);
        Assert.InRange(player.transform.position.y, 0.9f, 1);
    }

    [Fact]
    public void HpCarriesToTheNextDay()
    {
        GameManager2 manager = Mission("Colossal Enemy");
        StartMission();
        // 30 damage on a won day carries over: the next day starts at 70 HP, with 70 as its
        // maximum.
        Find("Player").GetComponent<SimplePlayerHealth>().TakeDamage(Vector3.zero, Vector3.zero, 30, null, null);
        Kill("BlackGod(Clone)", 2);
        PressNext();
        Mission("");
        var health = Find("Player").GetComponent<SimplePlayerHealth>();
        Assert.Equal(70, health.PHealth());
        Assert.Equal(70, health.HPMaxTo());
    }
}

/*
 * Tests here check single game scripts one at a time. Each test builds a tiny scene from new
 * GameObjects, moves time forward with Host.Step, feeds fake input through Input, and then checks
 * transforms, fields, counters or events. Every test inherits the Scene constructor, so each one
 * starts from an empty scene, day 0 and a fixed random seed. Theory cases run one test body
 * against each listed script type, reaching its members through dynamic and reflection.
 */
using System;
using Mirror;
using Taltetix.FPSFramework;
using Taltetix.FPSFramework.Animation;
using Taltetix.FPSFrameworkPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The scripts that work on their own, each on an object of a small scene.</summary>
public class ScriptTests : Scene
{
    /// <summary>
    /// Makes a new named GameObject, attaches one component of type T and returns that component;
    /// the name is what Find and Enemies search by.
    /// </summary>
    static T Add<T>(string name = "Object") where T : Component => new GameObject(name).AddComponent<T>();

    [Fact]
    public void CameraFollowEasesAfterItsTargetAndFinishLocksZ()
    {
        var target = new GameObject("Target").transform;
        var follow = Add<CameraFollow>("Camera");
        follow.transform.position = new Vector3(0, 5, -10);
        follow.target = target;
        // One frame passes before the target moves, so the 0.1 s of easing that follows starts
        // from the camera's initial z of -10.
        Host.Step(Host.FrameTime);
        target.position = new Vector3(0, 0, 10);
        Host.Step(0.1f);
        // The range rules out both a camera that never moved from -10 and one that jumped onto the
        // target at 10; a forward.z above 0.7 shows it also turned to face the target.
        Assert.InRange(follow.transform.position.z, -9.5f, -1);
        Assert.True(follow.transform.forward.z > 0.7f);

        var finish = Add<BoxCollider>("Finish");
        finish.tag = "Finish";
        // SendMessage calls the trigger handler directly with the Finish-tagged collider, so no
        // physics overlap is needed.
        follow.gameObject.SendMessage("OnTriggerEnter", finish);
        float lockedZ = follow.transform.position.z;
        Host.Step(1);
        Assert.Equal(lockedZ, follow.transform.position.z);
        // Leaving a collider that has no Finish tag must keep z locked; only leaving the Finish
        // collider at the next exit lets the camera ease forward again.
        follow.gameObject.SendMessage("OnTriggerExit", Add<BoxCollider>("Wall"));
        Host.Step(0.1f);
        Assert.Equal(lockedZ, follow.transform.position.z);
        follow.gameObject.SendMessage("OnTriggerExit", finish);
        Host.Step(0.5f);
        Assert.True(follow.transform.position.z > lockedZ);
    }

    [Fact]
    public void CursorTrackTurnsTheGunTowardThePointUnderTheMouse()
    {
        // The MainCamera tag lets Camera.main find this camera, and the screen ray is cast from
        // it.
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        var wall = Add<BoxCollider>("Wall");
        wall.size = new Vector3(40, 40, 1);
        wall.transform.position = new Vector3(0, 0, 10);
        var track = Add<CursorTrack>("Tracker");
        track.gun = new GameObject("Gun").transform;
        // The cursor sits three quarters of the way across a 1920-wide screen and halfway up
        // (540), so the ray hits the wall at z 10 right of centre: the aim has positive x, is
        // mostly +z and has no y.
        Input.mousePosition = new Vector3(1920 * 0.75f, 540);
        Host.Step(Host.FrameTime);
        Vector3 aim = track.gun.forward;
        Assert.True(aim.x > 0.2f && aim.z > 0.8f && Math.Abs(aim.y) < 1e-3f);
        // The gun only turns; its position stays at the origin.
        Assert.Equal(Vector3.zero, track.gun.position);
    }

    [Fact]
    public void DestroyIfNullGoesOnceItsTargetIsDestroyed()
    {
        var target = new GameObject("Target");
        var watcher = Add<DestroyIfNull>("Watcher");
        watcher.target = target.transform;
        Host.Step(0.1f);
        // Unity's overloaded equality makes a destroyed component compare equal to null even
        // though the C# reference still exists.
        Assert.True(watcher != null);
        Object.Destroy(target);
        Host.Step(0.1f);
        Assert.True(watcher == null);
    }

    /// <summary>
    /// A leader of -1 expects null. The cases cover one clear winner, two actors tied for the top
    /// (the first is expected), all actors equal, a single actor and no actors.
    /// </summary>
    [Theory]
    [InlineData(new[] { 3, 7, 5 }, 1)]
    [InlineData(new[] { 5, 5, 2 }, 0)]
    [InlineData(new[] { 3, 3, 3 }, -1)]
    [InlineData(new[] { 4 }, 0)]
    [InlineData(new int[0], -1)]
    public void FreeForAllLeaderHasTheMostKillsOrNoneOnATie(int[] kills, int leader)
    {
        var mode = Add<FreeForAllGameMode>("GameMode");
        // Each actor gets its own GameObject and is never handed to the mode, so the mode has to
        // find the actors in the scene.
        var actors = Array.ConvertAll(kills, k => { var a = Add<Actor>("Actor"); a.kills = k; return a; });
        Assert.Equal(leader < 0 ? null : actors[leader], mode.GetTopKillsPlayer());
    }

    /// <summary>
    /// Counts the two messages. The methods are private, so only Unity's by-name messaging can call
    /// them.
    /// </summary>
    class LevelReceiver : MonoBehaviour
    {
        public int toggled, checkedLevel;
        void ToggleLevel() => toggled++;
        void CheckLevel() => checkedLevel++;
    }

    [Fact]
    public void LevelTriggerSendsToggleAndCheckUpTheHierarchy()
    {
        var level = Add<LevelReceiver>("Level");
        var trigger = new GameObject("Trigger");
        // The receiver is on the parent, so the trigger's messages have to travel up the hierarchy
        // to reach it.
        trigger.transform.SetParent(level.transform);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<LevelTrigger>();
        trigger.transform.position = new Vector3(0, 0, 2);
        var walker = Add<CharacterController>("Walker");
        walker.Move(Vector3.forward * 0.2f);
        walker.Move(Vector3.forward * 0.8f);
        // The walker has no Player tag yet, so these moves must send nothing.
        Assert.Equal((0, 0), (level.toggled, level.checkedLevel));
        walker.Move(-Vector3.forward);
        walker.tag = "Player";
        // Now tagged Player, the walker moves back into the trigger; one entry gives exactly one
        // toggle and one check, and the extra step inside still leaves both counts at one.
        walker.Move(Vector3.forward);
        walker.Move(Vector3.forward * 0.3f);
        Assert.Equal((1, 1), (level.toggled, level.checkedLevel));
    }

    [Fact]
    public void NetworkProceduralAnimatorSendsTheOwnersTargetsAndOtherCopiesTakeThem()
    {
        var go = new GameObject("Arms");
        var network = go.AddComponent<NetworkProceduralAnimator>();
        // The test expects a ProceduralAnimator on the same object once the network component is
        // added.
        var animator = go.GetComponent<ProceduralAnimator>();
        network.isLocalPlayer = true;
        animator.targetPosition = new Vector3(0, 0, -0.1f);
        Host.Step(0.2f);
        Assert.True(animator.isActive);
        // As the owner, the animator is active and has eased part of the way toward -0.1 within
        // 0.2 s.
        Assert.InRange(go.transform.localPosition.z, -0.1f, -0.01f);

        network.isLocalPlayer = false;
        animator.targetPosition = Vector3.zero;
        Host.Step(0.2f);
        Assert.False(animator.isActive);
        // As a non-owner, the animator goes inactive and the local target is replaced by the last
        // value the owner sent.
        Assert.Equal(new Vector3(0, 0, -0.1f), animator.targetPosition);
    }

    [Fact]
    public void OnGameobjectDisabledFiresWhenDisabledOrDestroyed()
    {
        var watcher = Add<OnGameobjectDisabled>("Panel");
        // The test supplies the UnityEvent itself before adding a listener.
        watcher.OnDisabledEvent = new UnityEngine.Events.UnityEvent();
        int fired = 0;
        watcher.OnDisabledEvent.AddListener(() => fired++);
        // Disabling fires the event at once. Reactivating does not fire it, and Destroy waits
        // until the frame ends, so the second firing shows only after a step.
        watcher.gameObject.SetActive(false);
        Assert.Equal(1, fired);
        watcher.gameObject.SetActive(true);
        Object.Destroy(watcher.gameObject);
        Host.Step(Host.FrameTime);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void ParticleCollisionPutsOutEachFireItHits()
    {
        var water = Add<ParticleSystem>("Water");
        water.gameObject.AddComponent<ParticleCollision>();
        GameObject Fire(string name)
        {
            var fire = new GameObject(name);
            fire.AddComponent<BoxCollider>();
            fire.AddComponent<ParticleSystem>();
            fire.AddComponent<ExtinguishableFire>();
            return fire;
        }
        GameObject hit = Fire("Fire"), missed = Fire("Other fire");
        // One frame lets the components start before the collision is delivered.
        Host.Step(Host.FrameTime);
        // Only the collided fire stops playing; the other fire goes on playing.
        water.CollideWith(hit);
        Assert.False(hit.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(missed.GetComponent<ParticleSystem>().isPlaying);
    }

    [Theory]
    [InlineData(typeof(SliderController), "OptionButton")]
    [InlineData(typeof(SliderController2), "OptionButton2")]
    [InlineData(typeof(SliderController3), "OptionButton3")]
    public void OptionSliderRisesWithRightInputAndAFirmLeftSetsZero(Type type, string tag)
    {
        var events = Add<EventSystem>("EventSystem");
        var button = Add<Button>("Option");
        var slider = Add<Slider>("Slider");
        dynamic controller = new GameObject("Controller").AddComponent(type);
        controller.eventSystem = events;
        controller.controllerSlider = slider;
        Input.HoldAxis("Horizontal", 1);
        Host.Step(0.1f);
        // With no selected object carrying the matching tag, right input leaves the slider at 0.
        Assert.Equal(0, slider.value);

        button.tag = tag;
        events.SetSelectedGameObject(button.gameObject);
        Host.Step(0.1f);
        // 0.05 after 0.1 s is a rate of 0.5 per second; three more seconds would reach 1.55, so
        // the value is capped at 1.
        Assert.Equal(0.05f, slider.value, 4);
        Host.Step(3);
        Assert.Equal(1, slider.value, 4);
        Input.HoldAxis("Horizontal", -0.5f);
        Host.Step(0.1f);
        // A left input of only -0.5 changes nothing; a full -1 drops the slider to 0 within one
        // frame.
        Assert.Equal(1, slider.value, 4);
        Input.HoldAxis("Horizontal", -1);
        Host.Step(Host.FrameTime);
        Assert.Equal(0, slider.value);
    }

    [Theory]
    [InlineData(typeof(SliderMover), "XSpeed")]
    [InlineData(typeof(SliderMover2), "YSpeed")]
    public void SliderHandleMovesWithTheAxisWhileSelectedAndStaysWithinOneToTen(Type type, string speed)
    {
        var events = Add<EventSystem>("EventSystem");
        var slider = Add<Slider>("Slider");
        slider.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 20);
        var button = Add<Button>("Handle");
        var handle = button.gameObject.AddComponent<RectTransform>();
        dynamic mover = new GameObject("Mover").AddComponent(type);
        mover.slider = slider;
        mover.sliderButton = button;
        // The speed member is named by the theory row and read through reflection;
        // controllerNumber is static, so it is read with a null instance.
        Func<float> value = () => (float)type.GetMethod(speed).Invoke(mover, null);
        Func<int> number = () => (int)type.GetField("controllerNumber").GetValue(null);
        Host.Step(Host.FrameTime);
        Assert.Equal(4, value());
        // The handle's x follows the value along a line of about 33.3 per unit: 4 → -50, 4.9 →
        // -20, 10 → 150, and 1 would be -150, which spans the 300-wide slider.
        Assert.Equal(-50, handle.localPosition.x, 3);

        events.SetSelectedGameObject(button.gameObject);
        Input.HoldAxis("Horizontal", 1);
        Host.Step(0.2f);
        Assert.Equal(-20, handle.localPosition.x, 3);
        // 0.9 gained in 0.2 s is 4.5 per second. controllerNumber equals the value's whole part in
        // both checks (4 here, 1 later).
        Assert.Equal(4.9f, value(), 3);
        Assert.Equal(4, number());
        Host.Step(3);
        Assert.Equal(10, value());
        Assert.Equal(150, handle.localPosition.x, 3);
        Input.HoldAxis("Horizontal", -1);
        Host.Step(5);
        // Five seconds of left input carries the value past its floor and holds it at 1.
        Assert.Equal(1, value());
        Assert.Equal(1, number());
    }

    [Fact]
    public void DamageableTakesHitsDownToDeathWithEffectAndSound()
    {
        var target = Add<Damageable>("Golem");
        target.tag = "Enemy";
        target.totalHealth = 10;
        target.damageEffect = new GameObject("Sparks") { isPrefabAsset = true };
        var anim = target.gameObject.AddComponent<Animator>();
        Host.Step(Host.FrameTime);
        // With 10 health, hits of 4 leave 6, then 2, then -2; only the third hit plays Death. Each
        // hit spawns a clone of the sparks, and the clone is gone by 0.7 s later.
        target.TakeDamage(Vector3.up, Vector3.forward, 4, null);
        target.TakeDamage(Vector3.up, Vector3.forward, 4, null);
        Assert.NotNull(GameObject.Find("Sparks(Clone)"));
        Assert.False(anim.GetCurrentAnimatorStateInfo(0).IsName("Death"));
        target.TakeDamage(Vector3.up, Vector3.forward, 4, null);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Death"));
        Host.Step(0.7f);
        Assert.Null(GameObject.Find("Sparks(Clone)"));
    }

    [Fact]
    public void DamageableOnlyHurtsEnemies()
    {
        // Without the Enemy tag, a hit of 4 on 1 health does not kill.
        var target = Add<Damageable>("Crate");
        target.totalHealth = 1;
        target.damageEffect = new GameObject("Sparks") { isPrefabAsset = true };
        var anim = target.gameObject.AddComponent<Animator>();
        Host.Step(Host.FrameTime);
        target.TakeDamage(Vector3.up, Vector3.forward, 4, null);
        Assert.False(anim.GetCurrentAnimatorStateInfo(0).IsName("Death"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LeaveSessionStopsTheHostOrClientAndLoadsTheScene(bool host)
    {
        var manager = Add<NetworkManager>("NetworkManager");
        // A host runs both a server and a client, so activeHost is true only in the host case.
        if (host) manager.StartHost(); else manager.StartClient();
        Assert.Equal(host, NetworkServer.activeHost);
        Add<AutoLeaveSession>("Leave").LeaveSessionAndLoadMenu("Menu");
        // Both sides stop as soon as the call returns, but the menu scene is active only after a
        // frame.
        Assert.False(NetworkClient.active);
        Assert.False(NetworkServer.active);
        Host.Step(Host.FrameTime);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NetworkActorDataCopiesTheActorsStats()
    {
        var actor = Add<NetworkActor>("Actor");
        actor.kills = 4; actor.deaths = 2; actor.teamID = 1;
        var data = new NetworkActorData();
        // A new NetworkActorData starts with teamID -1 until Update copies an actor's stats into
        // it.
        Assert.Equal(-1, data.teamID);
        data.Update(actor);
        Assert.Equal((4, 2, 1), (data.kills, data.deaths, data.teamID));
    }

    [Fact]
    public void TogglePanelShowsThenHidesTheDropDown()
    {
        var panel = new GameObject("DropDown");
        panel.SetActive(false);
        var menu = Add<BrivivikMenuController.GameMenuController>("Menu");
        var toggle = Add<TogglePanel>("Toggle");
        toggle.gameMenuController = menu.gameObject;
        // dropDownPanelObj is a non-public instance field, so reflection sets it. The panel starts
        // inactive, and each button call flips it.
        typeof(TogglePanel).GetField("dropDownPanelObj", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(toggle, panel);
        Host.Step(Host.FrameTime);
        toggle.Button_ToggleDropDownPanel();
        Assert.True(panel.activeSelf);
        toggle.Button_ToggleDropDownPanel();
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void CustomCursorUsesItsTextureWithTheHotspotAtTheCentre()
    {
        var game = new GameObject("Game");
        // The object is inactive, so cursorTexture is set before the component starts up on
        // activation; a 64×64 texture puts the centre hotspot at 32,32.
        game.SetActive(false);
        var cursor = new Texture2D(64, 64);
        game.AddComponent<TopDownGameManagement>().cursorTexture = cursor;
        game.SetActive(true);
        Assert.Same(cursor, Cursor.currentTexture);
        Assert.Equal(new Vector2(32, 32).x, Cursor.currentHotspot.x);
        Assert.Equal(32, Cursor.currentHotspot.y);
    }
}

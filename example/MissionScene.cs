/*
 * Assembles the mission from plain objects. Every object that Obj makes without a parent starts
 * inactive and is recorded in roots. Components and cross-references are then set on the whole
 * tree, and only at the end does Build switch the roots on, so no Awake runs before its fields are
 * filled. Helpers make the recurring pieces: texts, panels with animators, two-image bars, nested
 * bone paths, clips with events, and enemies. One static Controls asset is shared by the gun, the
 * player controller and the host's Fire shortcut.
 */
using System.Collections.Generic;
using System.Linq;
using EnemyAI;
using Taltetix.FPSFramework;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds the mission scene in code, as Unity would load it: every object that GameManager2 and the
/// other scripts look for, with the references that the scene file would set.
/// </summary>
public static class MissionScene
{
    /// <summary>
    /// Given to every enemy and turned into the player's hit mask, 1 &lt;&lt; 9 = 512, so both
    /// depend on this one value.
    /// </summary>
    public const int EnemyLayer = 9;

    /// <summary>The project's input asset, which holds the "Firearm/Fire" action.</summary>
    public static readonly InputActionAsset Controls = CreateControls();
    /// <summary>
    /// Looked up by name on each access; since Controls is the one asset handed to Firearm and
    /// PlayerControllerA, pressing this reaches the action they read.
    /// </summary>
    public static InputAction Fire => Controls.FindActionMap("Firearm").FindAction("Fire");

    /// <summary>
    /// An asset with just the Firearm map and its Fire action, which Firearm.Start finds with
    /// lookups that throw when a name is absent.
    /// </summary>
    static InputActionAsset CreateControls()
    {
        var asset = ScriptableObject.CreateInstance<InputActionAsset>();
        asset.AddActionMap("Firearm").AddAction("Fire");
        return asset;
    }

    /// <summary>
    /// Parentless objects of the current Build, kept inactive until its last step; emptied at the
    /// start of each Build.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// A parented object keeps a zero local transform (worldPositionStays false) and follows its
    /// parent's active state. A parentless one is switched off at once and recorded, so components
    /// added anywhere in its tree do not wake yet.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        else { go.SetActive(false); roots.Add(go); }
        return go;
    }

    /// <summary>
    /// Not recorded in roots, so Build neither switches it off nor on; none of the objects made
    /// this way gets a component here.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged") =>
        new GameObject(name) { tag = tag, isPrefabAsset = true };

    /// <summary>
    /// The empty default keeps the label out of Program's screen report until a script writes text
    /// into it.
    /// </summary>
    static GameObject Text(string name, GameObject parent, string text = "")
    {
        var go = Obj(name, parent);
        go.AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }

    /// <summary>
    /// The Animator gets no clips, so any state the panel enters sends no events.
    /// </summary>
    static GameObject Panel(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// Both images are children of the bar and are read every frame by DobleBar.Update, so neither
    /// may be left unset.
    /// </summary>
    static DobleBar Bar(string name, GameObject parent)
    {
        var bar = Obj(name, parent).AddComponent<DobleBar>();
        bar.frontBar = Obj("Front", bar.gameObject).AddComponent<Image>();
        bar.backBar = Obj("Back", bar.gameObject).AddComponent<Image>();
        return bar;
    }

    /// <summary>
    /// Reuses a child found by name and creates any missing level with Obj; for example, the Left
    /// hand creates all eight levels down to Cube, then the Right hand reuses SKM_Robots through
    /// Bone_Chest and adds only its own four.
    /// </summary>
    static GameObject Path(GameObject root, string path)
    {
        GameObject at = root;
        foreach (string part in path.Split('/'))
            at = at.transform.Find(part)?.gameObject ?? Obj(part, at);
        return at;
    }

    /// <summary>One of the game's one-second animation clips, with its events (time, method).</summary>
    public static AnimationClip Clip(string state, params (float time, string function)[] events)
    {
        // The clip bears the state's name because the Animator plays the clip filed under the
        // current state's name; event times are seconds into that state.
        var clip = new AnimationClip { name = state };
        foreach (var (time, function) in events)
            clip.AddEvent(new AnimationEvent { time = time, functionName = function });
        return clip;
    }

    /// <summary>
    /// Places an enemy under its group with the given health, three attack clips and a guard clip,
    /// plus trigger hands tagged Punch for the BlackGod name.
    /// </summary>
    static GameObject Enemy(string name, GameObject master, Vector3 position, float health)
    {
        var enemy = Obj(name, master, "Enemy");
        enemy.layer = EnemyLayer;
        enemy.transform.position = position;
        // -position points from the enemy to the origin, where the player starts; an enemy at
        // (8,0,6) looks along (-8,0,-6).
        enemy.transform.rotation = Quaternion.LookRotation(-position);
        enemy.AddComponent<CharacterController>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<AudioSource>();
        var anim = enemy.AddComponent<Animator>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<EnemyHealth>().health = health;
        // Only the BlackGod(Clone) name gets hand colliders and the LBoxOn and RBoxOn events;
        // Enemy5 creatures get just AttackDelay.
        bool hands = name == "BlackGod(Clone)";
        // The attack clips swing the hands partway and end with AttackDelay; the guard ends with SBoxOff.
        foreach (string attack in new[] { "Fire", "Combo", "Combo2" })
            anim.AddClip(hands ? Clip(attack, (0.3f, "LBoxOn"), (0.4f, "RBoxOn"), (0.9f, "AttackDelay")) : Clip(attack, (0.9f, "AttackDelay")));
        anim.AddClip(Clip("Shield", (0.9f, "SBoxOff")));
        if (hands)
            foreach (string side in new[] { "Left", "Right" })
            {
                var hand = Path(enemy, $"SKM_Robots/Bone_Hips/Bone_Spine_01/Bone_Chest/Bone_UpperArm_{side}/Bone_LowerArm_{side}/Bone_Hand_{side}/Cube");
                hand.tag = "Punch";
                // At the end of the swing, where a player 3 to 4 units ahead stands.
                hand.transform.localPosition = new Vector3(side == "Left" ? -0.4f : 0.4f, 1.2f, 3.2f);
                // Trigger colliders report overlaps without pushing the player.
                hand.AddComponent<BoxCollider>().isTrigger = true;
            }
        // The two effect points are children that move with the enemy, while the blade and crack
        // effects are unparented prefab objects.
        var ai = enemy.AddComponent<EnemyA4>();
        ai.stopEffect = Obj("StopEffect", enemy);
        ai.effectPoint = Obj("EffectPoint", enemy);
        ai.bladeEffect = Prefab("BladeEffect");
        ai.crackEffect = Prefab("CrackEffect");
        return enemy;
    }

    /// <summary>Builds the scene and returns its GameManager2; the loop starts it on the next frame.</summary>
    public static GameManager2 Build()
    {
        // Program calls Build again after a scene load has torn the old objects down; clearing
        // here keeps the final loop from touching that earlier build's roots.
        roots.Clear();
        // NavMesh.SamplePosition reads Terrain.activeTerrain for ground height.
        Obj("Terrain").AddComponent<Terrain>();

        var canvas = Obj("Canvas");
        var managerObject = Obj("GameManager2");
        managerObject.AddComponent<AudioSource>();
        var manager = managerObject.AddComponent<GameManager2>();

        // The player, its camera and gun.
        var player = Obj("Player", null, "Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        var camera = Obj("Main Camera", player, "MainCamera");
        // Eye height, 1.6 units above the player's origin.
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFilterPack_AAA_Blood_Hit>();
        var gun = Obj("Firearm", camera);
        gun.AddComponent<Firearm>().inputActions = Controls;
        var controller = player.AddComponent<PlayerControllerA>();
        controller.inputActions = Controls;
        // Only layer 9 is hittable: 1 << 9 = 512.
        controller.hittableLayers = 1 << EnemyLayer;
        controller.mainCamera = camera;
        controller.fireArmA = gun;
        controller.pickUpText = Text("PickUpText", canvas).GetComponent<TextMeshProUGUI>();
        var health = player.AddComponent<SimplePlayerHealth>();
        health.canvas = canvas.transform;
        health.hurtPrefab = Prefab("Hurt");
        health.hpBar = Bar("HPBar", canvas);
        health.hpText = Text("HPText", canvas);
        health.damageEffect = Prefab("Blood");
        health.damageEffect2 = Prefab("Blood2");
        health.fpsCamera = camera;
        player.AddComponent<FirstPersonController>();

        // Two colossal enemies, one straight ahead, and four creatures around the player.
        var enemyMaster = Obj("EnemyMaster");
        // Colossi get 40 health; the one ahead stands 10 units away, the other about 17 (√(12² +
        // 12²)).
        Enemy("BlackGod(Clone)", enemyMaster, new Vector3(0, 0, 10), 40);
        Enemy("BlackGod(Clone)", enemyMaster, new Vector3(-12, 0, 12), 40);
        var creatureMaster = Obj("CreatureMaster");
        // Each creature is 10 units from the player (8² + 6² = 100) and has 4 health.
        foreach (var at in new[] { new Vector3(8, 0, 6), new Vector3(-8, 0, 6), new Vector3(8, 0, -6), new Vector3(-8, 0, -6) })
            Enemy("Enemy5(Clone)", creatureMaster, at, 4);

        // Crystals behind the player, and the marks where a point can be placed.
        var crystalMaster = Obj("CrystalMaster");
        for (int i = 1; i <= 4; i++)
        {
            var crystal = Obj("Crystal", crystalMaster, "Crystal");
            // z = -4·i puts the crystals at z -4, -8, -12 and -16, half a unit up.
            crystal.transform.position = new Vector3(0, 0.5f, -4 * i);
            crystal.AddComponent<BoxCollider>().isTrigger = true;
        }
        // Two marks with the same name and tag, 8 units to each side of the origin.
        Obj("Dummy1", null, "Dummy1").transform.position = new Vector3(8, 0, 0);
        Obj("Dummy1", null, "Dummy1").transform.position = new Vector3(-8, 0, 0);

        // GameManager2's references.
        manager.player = player;
        manager.enemyMaster = enemyMaster;
        manager.creatureMaster = creatureMaster;
        manager.crystalMaster = crystalMaster;
        manager.pointObject = Prefab("Point", "Point");
        manager.boostBar1 = Bar("BoostBar", canvas);
        // Four root objects BGM0 to BGM3, each with its own AudioSource; they wake with the other
        // roots at the end.
        manager.bgm = Enumerable.Range(0, 4).Select(i => { var b = Obj("BGM" + i); b.AddComponent<AudioSource>(); return b; }).ToArray();
        manager.missionStartPanel = Panel("MissionStartPanel", canvas);
        manager.missionHeadText = Text("MissionHeadText", manager.missionStartPanel);
        manager.missionText = Text("MissionText", manager.missionStartPanel);
        manager.missionFailedPanel = Panel("MissionFailedPanel", canvas);
        Text("FailedText", manager.missionFailedPanel, "Mission Failed");
        manager.missionSuccessPanel = Panel("MissionSuccessPanel", canvas);
        Text("SuccessText", manager.missionSuccessPanel, "Mission Complete");
        manager.missionActNumberText = Text("MissionActNumberText", canvas);
        manager.missionNeedNumberText = Text("MissionNeedNumberText", canvas);
        manager.missionActNumberText2 = Text("MissionActNumberText2", canvas);
        manager.missionNeedNumberText2 = Text("MissionNeedNumberText2", canvas);
        manager.countdownText = Text("CountdownText", canvas).GetComponent<TextMeshProUGUI>();
        // Reuses the AudioSource added to the manager's object rather than making another.
        manager.beepSound = managerObject.GetComponent<AudioSource>();
        // Not tagged MainCamera, so Camera.main still resolves to the player's camera.
        manager.subcamera = Obj("SubCamera");
        manager.subcamera.AddComponent<Camera>();
        manager.subcamera.AddComponent<AudioListener>();
        manager.controller1 = Obj("Controller1");
        manager.controller2 = Obj("Controller2");
        manager.rankPanel = Panel("RankPanel", canvas);
        manager.totalPointText = Text("TotalPointText", manager.rankPanel);
        manager.rankingStatusText = Text("RankingStatusText", manager.rankPanel);
        // Ten labels, RankingText1 to RankingText10, kept in rank order in the array.
        manager.rankingText = Enumerable.Range(1, 10).Select(i => Text("RankingText" + i, manager.rankPanel)).ToArray();

        // Every component's Awake runs now, with all references above already set.
        foreach (var root in roots) root.SetActive(true);
        return manager;
    }
}

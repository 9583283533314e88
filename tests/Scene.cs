using System.Linq;
using System.Text.RegularExpressions;
using EnemyAI;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in's scene and the game's statics are shared: each test starts from an empty scene,
/// day 0, empty PlayerPrefs and a seeded Random.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        Host.ClearScene();
        PlayerPrefs.DeleteAll();
        GameManager2.dayNumber = 0;
        SimplePlayerHealth.healthFMax = 100;
        Random.InitState(1);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string Text(string name) => Find(name)?.GetComponent<TextMeshProUGUI>().text;

    protected static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Host.Step(Host.FrameTime);
    }

    protected static EnemyHealth[] Enemies(string name) =>
        Object.FindObjectsOfType<EnemyHealth>().Where(e => e.name == name).ToArray();

    /// <summary>Builds the example's mission scene, trying seeds until the day's mission text matches the pattern.</summary>
    protected static GameManager2 Mission(string missionText)
    {
        for (int seed = 0; seed < 200; seed++)
        {
            int day = GameManager2.dayNumber;
            Host.ClearScene();
            GameManager2.dayNumber = day;
            Random.InitState(seed);
            GameManager2 manager = MissionScene.Build();
            Host.Step(3.02f);
            if (Regex.IsMatch(Text("MissionText"), missionText))
                return manager;
        }
        throw new System.InvalidOperationException("No seed draws " + missionText);
    }

    /// <summary>Presses the button on a result panel and waits for the next scene.</summary>
    protected static void PressNext()
    {
        Press(KeyCode.Joystick1Button2);
        Host.Step(2.1f);
    }

    /// <summary>Presses the start button and lets the mission begin.</summary>
    protected static void StartMission()
    {
        Press(KeyCode.Joystick1Button2);
        Host.Step(0.7f);
    }

    protected static void Kill(string name, int count)
    {
        foreach (var enemy in Enemies(name).Take(count))
            enemy.TakeDamage(Vector3.zero, Vector3.zero, enemy.health, null, null);
        Host.Step(Host.FrameTime);
    }
}

/*
 * Wires a scene-load handler, builds the first mission, then reads commands until input ends or a
 * scene other than Title loads. Each accepted command runs zero, one or several 0.02 s frames,
 * then prints the non-empty texts, the open panels, the HP bar and each enemy's health.
 */
using System;
using System.Globalization;
using System.Linq;
using EnemyAI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does Unity's part for the mission scene: builds it, runs the frame loop and feeds the player's
// input, one line of standard input at a time. An optional argument seeds Random.
if (args.Length > 0)
    UnityEngine.Random.InitState(int.Parse(args[0]));
bool ended = false;
// Raised at the end of the frame that loaded a scene. Title is answered with a fresh mission; any
// other name sets ended, so reading stops after this command.
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine($"[scene \"{scene.name}\" loaded]");
    if (scene.name == "Title")
    {
        Console.WriteLine($"[the title starts day {GameManager2.dayNumber + 1}]");
        MissionScene.Build();
    }
    else
        ended = true;
};
MissionScene.Build();

string line;
while (!ended && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    Console.WriteLine("> " + line);
    // Runs seconds / 0.02 frames, rounded: wait 1 is 50 frames.
    if (words[0] == "wait" && words.Length == 2)
        Host.Step(float.Parse(words[1], CultureInfo.InvariantCulture));
    else if (words[0] == "fire")
    {
        MissionScene.Fire.Press();
        Host.Step(Host.FrameTime);
    }
    else if (words[0] == "axis" && words.Length == 3)
        Input.HoldAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
    else if (Enum.TryParse(words[0], out KeyCode key))
    {
        // The key counts as down only in the single frame run next.
        Input.PressKey(key);
        Host.Step(Host.FrameTime);
    }
    else
    {
        // Runs no frame and prints no report.
        Console.WriteLine("  type a KeyCode name, fire, axis NAME VALUE or wait SECONDS");
        continue;
    }

    var texts = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != "");
    Console.WriteLine("  screen: " + string.Join(" | ", texts.Select(t => $"{t.name}: {t.text}")));
    // A panel counts as open when GameObject.Find returns it, which in Unity means it is active.
    var panels = new[] { "MissionStartPanel", "MissionSuccessPanel", "MissionFailedPanel", "RankPanel" }.Where(p => GameObject.Find(p) != null);
    Console.WriteLine("  panels open: " + string.Join(", ", panels.DefaultIfEmpty("none")));
    var hpBar = GameObject.Find("HPBar");
    if (hpBar != null)
        Console.WriteLine($"  HP bar: {hpBar.GetComponent<DobleBar>().frontBar.fillAmount * 100:0}%");
    var enemies = UnityEngine.Object.FindObjectsOfType<EnemyHealth>();
    if (enemies.Length > 0)
        Console.WriteLine("  enemies: " + string.Join(", ", enemies.Select(e => $"{e.name} {e.health}")));
}

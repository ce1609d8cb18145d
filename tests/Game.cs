using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes with its typed commands, each test from a fresh launch (the engine
/// stand-in keeps static state).
/// </summary>
static class Game
{
    public static void Launch() => Scenes.Launch();

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Commands.Run(command);
    }

    public static GameObject Obj(string name) => Commands.Find(name);

    public static T Get<T>(string name) => Commands.Find(name).GetComponent<T>();

    public static bool Active(string name) => Commands.Find(name).activeInHierarchy;

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public static int Pref(string key) => PlayerPrefs.GetInt(key);

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>From the launch: the level typed into the menu (which also sets 400 coins), played from the map's pop-up.</summary>
    public static void PlayLevel(int level)
    {
        Launch();
        Run("set LevelInput InputField.text " + level, "call UIMainMenu SetLevels", "call UIMainMenu Play", "frames 2",
            "call LevelPlayer OnClicked_PopUpPlayBtn", "frames 2");
    }

    /// <summary>The play buttons: camera, touch button, tap to start and the fever meter.</summary>
    public static void Start() => Run("call UIManager Play", "call Ball EnableTaptoStart", "call Ball EnableFeverMeter");

    /// <summary>A tap, the jump on the next physics step, and the landing on the object.</summary>
    public static void Hop(string ground) => Run("touch Began 1 1", "frames 2", "call Ball OnCollisionEnter " + ground);

    /// <summary>The level's tiles in order along the track.</summary>
    public static GameObject[] Tiles() => Engine.Objects
        .Where(o => o.activeInHierarchy && o.GetComponent<Tile>() != null && o.name != "StartTile")
        .OrderBy(o => o.transform.position.z).ToArray();

    /// <summary>A pickup or coin of that tag, made from PowerUpManager's prefab, touched by the ball.</summary>
    public static void Collect(string tag)
    {
        var manager = Get<PowerUpManager>("PowerUpManager");
        var prefab = manager.PowerUps.Append(manager.Coins).First(p => p.tag == tag);
        var pickup = Object.Instantiate(prefab);
        pickup.name = "Pickup";
        Run("call Ball OnTriggerEnter Pickup");
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is one for the process, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, with its own save folder, and runs its frames.</summary>
static class Game
{
    const float Step = 0.05f;

    public static string Start(string folder = null)
    {
        folder ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Reset(folder);
        Host.BuildScene = Scenes.Build;
        SceneManager.LoadScene(0);
        Host.Frame(Step);
        return folder;
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Step)
            Host.Frame(Step);
    }

    /// <summary>Loads a scene and runs its first frame.</summary>
    public static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Run(2 * Step);
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

    public static GameObject Object(string name) => GameObject.Find(name);

    public static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    public static Text Typed(string text)
    {
        var typed = new GameObject("Typed").AddComponent<Text>();
        typed.text = text;
        return typed;
    }

    public static Main_Menu Menu_With_Profile(string name)
    {
        Load(1);
        var menu = Find<Main_Menu>();
        menu.Button_Create_Profile(Typed(name));
        Run(0.5f);
        return menu;
    }
}

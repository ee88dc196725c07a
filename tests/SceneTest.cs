using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads a scene as the example builds it and steps the player loop at 60 frames a second without
/// sleeping. PlayerPrefs start empty in the test folder, with the game's address on this machine.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("IRS_ip", "127.0.0.1");
        Input.acceleration = new Vector3(0, -1, 0);
        Scenes.Register();
    }

    protected static void Load(string scene) => Engine.Start(scene);

    protected static void Step(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step(1 / 60f);
    }

    /// <summary>Typed commands as the example takes them, each followed by one frame.</summary>
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Step(Program.Apply(command) + 1 / 60f);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static string TextOf(string name) => Engine.Find(name).GetComponent<Text>().text;
}

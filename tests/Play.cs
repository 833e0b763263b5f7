/*
 * Runs a test's game from a clean start and feeds it typed commands. Open destroys every object,
 * resets the game's static fields, replaces the prefs with the given saves, seeds the random
 * generator and loads a scene. After that, Run, Until and the lookups read and drive that one
 * shared game. Test parallelization is off because all tests share these globals.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a new run of the program would, and types commands into it.</summary>
static class Play
{
    /// <summary>
    /// Makes Scenes.Register run only on the first Open.
    /// </summary>
    static bool registered;

    /// <summary>Saves as given (int or float values), then the scene.</summary>
    public static void Open(int scene, params object[] saves)
    {
        if (!registered) Scenes.Register();
        registered = true;
        foreach (GameObject g in Resources.FindObjectsOfTypeAll<GameObject>()) UnityEngine.Object.Destroy(g);
        // Unity's Destroy takes effect at the end of a frame, so one frame runs before the statics
        // are reset.
        Engine.Frame();
        // Every writable, non-generic static in the game's assembly goes back to its default, for
        // example 0, false or null, as in a fresh process.
        foreach (FieldInfo f in typeof(PlayerState).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsGenericType) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Time.timeScale = 1;
        Application.targetFrameRate = -1;
        Engine.QuitRequested = false;
        PlayerPrefs.DeleteAll();
        // Saves alternate key and value: an int goes to SetInt, and any other value must be a
        // float.
        for (int i = 0; i < saves.Length; i += 2)
        {
            if (saves[i + 1] is int n) PlayerPrefs.SetInt((string)saves[i], n);
            else PlayerPrefs.SetFloat((string)saves[i], (float)saves[i + 1]);
        }
        // A fixed seed makes random behaviour repeat from test to test.
        UnityEngine.Random.InitState(7);
        Engine.Load(scene);
        Run("aim 0 0", "wait 0.1");
        // Clearing the log drops the output of the load and of the settling commands.
        Engine.Log.Clear();
    }

    /// <summary>
    /// Each line goes through Program.Run in order, and their outputs are joined so Contains
    /// searches all of them.
    /// </summary>
    public static string Run(params string[] lines) => string.Join("\n", lines.Select(Program.Run));
    public static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>Hidden labels too.</summary>
    public static string Text(string name) => Resources.FindObjectsOfTypeAll<TMP_Text>().First(t => t.name == name).text;
    /// <summary>
    /// GameObject.Find returns only active objects, so this is false for hidden or missing ones.
    /// </summary>
    public static bool Active(string name) => Find(name) != null;
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static Vector3 Player => Find("Player").transform.position;
    public static GameObject[] Enemies => Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.activeInHierarchy && g.CompareTag("Enemy")).ToArray();

    /// <summary>Lets the game run until the condition holds, for at most the given seconds.</summary>
    public static bool Until(Func<bool> condition, float seconds = 10)
    {
        // The game advances in 0.05 s steps, so the default 10 seconds allows about 200 waits. The
        // condition is checked once more for the result.
        for (float t = 0; t < seconds && !condition(); t += 0.05f) Run("wait 0.05");
        return condition();
    }
}

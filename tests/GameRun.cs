// Test helper: starts the game as the host does, on a fresh save folder and a temp copy of the
// game's Resources, with the game's statics cleared as a new process would have them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public string Data => Path.Combine(Root, "data");

    public GameRun()
    {
        Directory.CreateDirectory(Path.Combine(Root, "save"));
        Copy(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine(Data, "Resources"));
    }

    /// <summary>Starts (or starts again) the program on this run's folders and plays its frames until the scene is up.</summary>
    public GameRun Start(string first = "LoadingScene")
    {
        Engine.Reset();
        ResetStatics();
        Engine.EchoLog = false;
        Application.dataPath = Data;
        Application.persistentDataPath = Path.Combine(Root, "save");
        Host.Program.Start(first);
        return this;
    }

    /// <summary>Runs frames until the condition holds, at most the given game seconds.</summary>
    public bool Until(Func<bool> condition, float seconds = 10)
    {
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    public bool Scene(string name, float seconds = 10) => Until(() => SceneManager.GetActiveScene().name == name, seconds);

    public string Do(string command) => Host.Commands.Run(command);

    public static OnePF.JSON Pref(string key)
    {
        var json = new OnePF.JSON();
        json.serialized = PlayerPrefs.GetString(key);
        return json;
    }

    /// <summary>Statics of the game's scripts back to what a new process has: their first values, taken once.</summary>
    static Dictionary<FieldInfo, object> initial;

    static void ResetStatics()
    {
        UnbiasedTime.Offset = TimeSpan.Zero;
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (var type in typeof(DataAssistant).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Fresh(f.GetValue(null));
        }
        foreach (var kv in initial) kv.Key.SetValue(null, Fresh(kv.Value));
    }

    static object Fresh(object value) => value is Array a ? a.Clone()
        : value is System.Collections.ICollection && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), value) : value;

    static void Copy(string from, string to)
    {
        foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        Directory.CreateDirectory(to);
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(from, to));
    }

    public void Dispose()
    {
        Engine.Reset();
        // the outside services' stand-ins forget this run
        Facebook.Unity.FB.Reset();
        Facebook.Unity.FB.LoginAnswer = "success";
        Facebook.Unity.FB.LoginUserId = Facebook.Unity.FB.LoginUserName = Facebook.Unity.FB.FriendsFile = null;
        Host.Scenes.Feed = "";
        GameSparks.Api.GameSparksServer.Reset();
        Billing.ApprovedByTest = false;
        VideoAds.Result = "finished";
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}

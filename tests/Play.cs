using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh engine with the scene as the start builds it, its persistent data in a temporary folder.
public sealed class Play : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    public readonly GameScene Scene;

    public Play(int profileLevel = 0, bool sfx = true)
    {
        Directory.CreateDirectory(Folder);
        Application.persistentDataPath = Folder;
        if (profileLevel > 0) new DataManager.Profile(profileLevel, sfx) { Tutor = false }.Save(ProfilePath);
        foreach (Type t in new[] { typeof(GameManager), typeof(DataManager), typeof(GUIManager), typeof(SfxManager), typeof(LogManager) })
        {
            Type singleton = typeof(Singleton<>).MakeGenericType(t);
            singleton.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            singleton.GetField("applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }
        Scene = new GameScene();
    }

    public string ProfilePath { get { return Path.Combine(Folder, "Profile.xml"); } }
    public GameManager Game { get { return Scene.Game; } }
    public GUIManager Gui { get { return Scene.Gui; } }
    public DataManager.Profile Profile { get { return DataManager.Profile.Load(ProfilePath); } }

    public Play Run(params string[] commands)
    {
        foreach (string c in commands) Scene.Run(c);
        return this;
    }

    // Runs the commands and returns the sounds played meanwhile.
    public string Sounds(params string[] commands)
    {
        Scene.Audio.Played.Clear();
        Run(commands);
        return string.Join(" ", Scene.Audio.Played.ConvertAll(p => p.Key));
    }

    public bool Shown(GUIPanel panel) { return Gui.GetPanel(panel).activeSelf; }

    public string Log()
    {
        using (var s = new FileStream(Path.Combine(Folder, "GlassSmash.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            return new StreamReader(s).ReadToEnd();
    }

    public void Dispose()
    {
        Engine.Shutdown();
        Directory.Delete(Folder, true);
    }
}

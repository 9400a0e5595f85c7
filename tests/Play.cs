using System;
using System.Globalization;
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
        Directory.CreateDirectory(Path.Combine(Folder, "Resources"));
        foreach (string level in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources")))
            File.Copy(level, Path.Combine(Folder, "Resources", Path.GetFileName(level)));
        Application.persistentDataPath = Application.dataPath = Folder;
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

    // Starts the profile's level from the map.
    public Play Start() { return Run("Return", "Return"); }

    // A shot released just after the hammer starts to swing, then the time it takes to fly off.
    public string Shoot(float seconds = 20f) { return Sounds("hold RightArrow 0.1", "UpArrow", "wait " + seconds); }

    public bool Shown(GUIPanel panel) { return Gui.GetPanel(panel).activeSelf; }

    public string Log()
    {
        using (var s = new FileStream(Path.Combine(Folder, "GlassSmash.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            return new StreamReader(s).ReadToEnd();
    }

    // The screen point over a world point, as the start's `x,y`.
    public static string Pixel(float x, float y)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0},{1}", (x / (7f * 1280f / 720f) + 1f) * 640f, (y / 7f + 1f) * 360f);
    }

    public void Dispose()
    {
        Engine.Shutdown();
        Directory.Delete(Folder, true);
    }
}

/*
 * Builds in code the scene the game's managers read: a camera, a background, templates under an
 * inactive Prefabs holder, a GameManager wired to them, data and sound managers, and a canvas of
 * panels wired into GUIManager. Everything is made under an inactive root, so the managers get
 * Awake only at the end, after their fields are filled, and one frame then runs their Start. Run
 * turns one text command into key input, frames, a GUI value or a method call found by reflection.
 * Status then reads the game and GUI, and it empties the record of played sounds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// What the engine would load from the game's scene and prefabs, built in code in its plainest
// working form, and the typed commands of the start that drive it.
public class GameScene
{
    public readonly GameManager Game;
    public readonly GUIManager Gui;
    public readonly AudioSource Audio;
    public readonly Text FpsText;

    public GameScene()
    {
        // While the root is inactive, AddComponent calls no Awake, so no manager wakes before its
        // fields below are set; activating the root at the end wakes them all together.
        var root = new GameObject("Scene");
        root.SetActive(false);

        var cam = Make("Main Camera", root);
        cam.transform.position = new Vector3(0f, 0f, -5f);
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographicSize = 7f;

        GameObject bkg = Make("BKG", root, "Untagged", 11, new Vector3(30f, 20f, 0.1f));
        bkg.transform.position = new Vector3(0f, 0f, 1f);
        bkg.AddComponent<SpriteRenderer>();
        bkg.AddComponent<Collider>();

        // Kept inactive, so the templates never get Awake, Start or Update themselves; Instantiate
        // makes parentless copies, which are active and wake at once.
        var prefabs = Make("Prefabs", root);
        prefabs.SetActive(false);
        GameObject hammer = Body(Make("Hammer", prefabs, "ham", 13, new Vector3(0.5f, 0.5f, 0.5f)));
        hammer.AddComponent<HammerCollChecker>();
        GameObject brick = Make("Brick", prefabs, "brk", 8, Vector3.one);
        brick.AddComponent<Collider>();
        brick.AddComponent<Renderer>();
        GameObject ball = Body(Make("Ball", prefabs, "bll", 9, new Vector3(0.5f, 0.5f, 0.5f)));
        ball.AddComponent<BallCollChecker>();
        var targets = new List<GameObject>();
        var debris = new List<GameObject>();
        foreach (string kind in Enum.GetNames(typeof(TargetKind)))
        {
            GameObject target = Body(Make(kind, prefabs, "trg", 9, new Vector3(0.4f, 0.6f, 0.4f)));
            target.GetComponent<Renderer>().materials = new[] { new Material(), new Material() };
            target.AddComponent<TargetCollChecker>();
            targets.Add(target);
            GameObject pieces = Make(kind + "Debris", prefabs);
            pieces.AddComponent<Rigidbody>();
            for (int i = 0; i < 3; i++)
            {
                GameObject piece = Make("Piece" + i, pieces);
                // Spreads three pieces around the debris root at the origin: Piece0 at (-0.15, 0,
                // 0), Piece1 at (0, 0.2, 0) and Piece2 at (0.15, 0, 0), offsets that Instantiate
                // keeps around the spawn point.
                piece.transform.position = new Vector3(0.15f * (i - 1), 0.2f * (i % 2), 0f);
                piece.AddComponent<Rigidbody>();
                piece.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
            }
            debris.Add(pieces);
        }

        var managers = Make("GameManager", root);
        Game = managers.AddComponent<GameManager>();
        Game.LEVEL_PARENT = Make("LEVEL_PARENT", root);
        Game.TARGET_PARENT = Make("TARGET_PARENT", root);
        Game.BKG = bkg;
        Game.RotatorPrefab = Make("Rotator", prefabs);
        Game.RotatorPrefab.AddComponent<Renderer>();
        Game.HammerPrefab = hammer;
        Game.BrickPrefab = brick;
        Game.BallPrefab = ball;
        Game.TargetPrefabList = targets;
        Game.DebrisPrefabList = debris;
        Game.BrickTextureList = new[] { "Stone", "Wood1", "Wood2", "Metal" }.Select(n => new Texture { name = n }).ToList();
        Game.BkgSpriteList = new[] { "Bkg0", "Bkg1", "Bkg2", "Bkg3" }.Select(n => new Sprite { name = n }).ToList();
        Make("DataManager", root).AddComponent<DataManager>();

        var sfx = Make("SfxManager", root);
        Audio = sfx.AddComponent<AudioSource>();
        // Takes as many leading Sfx names as the value of Sfx.Glass1, then Glass1 up to GlassN,
        // with N the number of TargetKind names times MAIN.SFX_PER_TARGET; three kinds at two
        // sounds each would give Glass1 to Glass6.
        var clips = Enum.GetNames(typeof(Sfx)).Take((int)Sfx.Glass1).Concat(Enumerable.Range(1, Enum.GetNames(typeof(TargetKind)).Length * MAIN.SFX_PER_TARGET).Select(i => "Glass" + i));
        Serialize(sfx.AddComponent<SfxManager>(), "GameSfx", clips.Select(n => new AudioClip { name = n }).ToList());

        var canvas = Make("Canvas", root);
        Gui = canvas.AddComponent<GUIManager>();
        Gui.MainCam = camera;
        // Makes one panel per GUIPanel name in enum order, so indexing by the enum value below
        // finds each panel while the values run 0, 1, 2 in order; all panels but the first start
        // hidden.
        var panels = Enum.GetNames(typeof(GUIPanel)).Select(n => Make(n, canvas)).ToList();
        panels.Skip(1).ToList().ForEach(p => p.SetActive(false));
        Serialize(Gui, "GamePanels", panels);
        GameObject menu = panels[(int)GUIPanel.MenuPanel], play = panels[(int)GUIPanel.PlayPanel], editor = panels[(int)GUIPanel.EditorPanel];
        Gui.AppVersionText = Label("AppVersion", menu);
        Gui.SfxOffSprite1 = Make("SfxOff1", menu);
        Gui.Map = Make("Map", panels[(int)GUIPanel.MapPanel]);
        // Names the buttons Level1 to LevelN under Map; Click finds them by that name and reads
        // the number after the five letters of Level.
        for (int n = 1; n <= GAME.LEVELS_COUNT; n++)
        {
            var button = Make("Level" + n, Gui.Map);
            button.AddComponent<Button>();
            Label("Number", button).text = n.ToString();
            Label("Play", button).text = "Play";
        }
        Gui.SHOOTBAR = Make("Shootbar", play).AddComponent<Scrollbar>();
        Gui.SHOOTBAR.value = 0.5f;
        Gui.ShootersText = Label("Shooters", play);
        Gui.SfxOffSprite2 = Make("SfxOff2", play);
        Gui.DBGText = Label("DBG", play);
        Gui.LevelText = Label("Level", panels[(int)GUIPanel.PausePanel]);
        Gui.BrickValText = Label("BrickVal", editor);
        Gui.BkgValText = Label("BkgVal", editor);
        Gui.TrgKnd = Make("TrgKnd", editor).AddComponent<Dropdown>();
        Gui.TrgFl = Make("TrgFl", editor).AddComponent<Toggle>();
        FpsText = Label("FPS", canvas);
        canvas.AddComponent<ShowFps>().FPSText = FpsText;

        root.SetActive(true);
        Engine.Frame();
    }

    static GameObject Make(string name, GameObject parent, string tag = "Untagged", int layer = 0, Vector3? scale = null)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.parent = parent.transform;
        go.transform.localScale = scale ?? Vector3.one;
        return go;
    }

    static GameObject Body(GameObject go)
    {
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        go.AddComponent<Renderer>();
        return go;
    }

    static Text Label(string name, GameObject parent) { return Make(name, parent).AddComponent<Text>(); }

    // Sets a protected serialized field, as the engine's loader does.
    static void Serialize(object target, string field, object value)
    {
        // With these flags GetField finds non-public instance fields declared on the target's
        // type, plus protected ones it inherits, but not a base class's private ones; a name it
        // cannot find gives null, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Converts seconds to frames at 60 a second, rounded: "0.5" gives 30, "1.25" gives 75 and
    /// "0.01" gives 1.
    /// </summary>
    static int Frames(string seconds) { return (int)Math.Round(Number(seconds) * 60f); }

    static void RunFrames(int frames)
    {
        for (int i = frames; i > 0; i--) Engine.Frame();
    }

    // Runs one command of the start: a key name, hold KEY SECONDS, click METHOD [ARG...],
    // click LevelN, set FIELD VALUE or wait SECONDS.
    public void Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "hold":
                // The key counts as pressed on the first of these frames and as held for all of
                // them, because Input drops one frame of hold at the end of each frame; this case
                // returns, so no extra frame follows.
                int frames = Frames(words[2]);
                Input.Hold(Key(words[1]), frames);
                RunFrames(frames);
                return;
            case "wait":
                RunFrames(Frames(words[1]));
                return;
            case "set":
                // SHOOTBAR changes only while the bar is interactable; otherwise nothing changes,
                // as for an unknown field, but the frame below still runs.
                if (words[1] == "SHOOTBAR" && Gui.SHOOTBAR.interactable) Gui.SHOOTBAR.value = Number(words[2]);
                else if (words[1] == "TrgKnd") Gui.TrgKnd.value = int.Parse(words[2]);
                else if (words[1] == "TrgFl") Gui.TrgFl.isOn = bool.Parse(words[2]);
                break;
            case "click":
                Click(words[1], words.Skip(2).ToArray());
                break;
            default:
                Input.Press(Key(words[0]));
                break;
        }
        // Set, click and key commands each advance one frame, so the game reacts before the next
        // Status.
        Engine.Frame();
    }

    void Click(string name, string[] args)
    {
        Button button = Gui.Map.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == name);
        if (button != null)
        {
            // A button that is not interactable does nothing; an interactable one passes its
            // number, such as 12 from Level12, to the map click handler.
            if (button.interactable) Gui.MMenuMapLevelButtonClick(int.Parse(name.Substring(5)));
            return;
        }
        object target = Gui;
        // A name of the form Type.Method calls the method on the first live behaviour whose class
        // has that simple name, in place of GUIManager; First throws if no such behaviour is
        // active.
        if (name.Contains("."))
        {
            string type = name.Split('.')[0];
            name = name.Split('.')[1];
            target = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).First(b => b.GetType().Name == type);
        }
        // Uses the first public method of that name with at least as many parameters as there are
        // arguments; parameters past the given ones take their declared defaults.
        MethodInfo method = target.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length >= args.Length);
        object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue : Parse(args[i], p.ParameterType)).ToArray();
        try
        {
            // Exceptions thrown by the called method are printed and the command goes on; errors
            // in finding the method or parsing arguments are not caught here.
            method.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException);
        }
    }

    static object Parse(string arg, Type type)
    {
        if (type == typeof(Vector3))
        {
            string[] xy = arg.Split(',');
            return new Vector3(Number(xy[0]), Number(xy[1]), 0f);
        }
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name); }

    // Game state, open panels, hammer counter, TARGETS/GOAL/FOULS, debug text, FPS text and the
    // sounds played since the last status.
    public string Status()
    {
        var panels = Enum.GetValues(typeof(GUIPanel)).Cast<GUIPanel>().Where(p => Gui.GetPanel(p).activeSelf);
        // Shows each sound as name:volume with at most two decimals, so 0.333 appears as 0.33;
        // clearing the list afterwards makes each Status report only the sounds since the previous
        // one.
        string sounds = string.Join(" ", Audio.Played.Select(s => s.Key + ":" + s.Value.ToString("0.##", CultureInfo.InvariantCulture)));
        Audio.Played.Clear();
        return string.Format("{0} [{1}] hammers={2} targets={3}/{4} fouls={5} dbg=\"{6}\" {7} sounds=[{8}]",
            Game.GetState(), string.Join(",", panels), Gui.ShootersText.text, Game.TARGETS, Game.GOAL, Game.FOULS,
            Gui.DBGText.text.Replace("\n", " | "), FpsText.text, sounds);
    }
}

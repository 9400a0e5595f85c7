/*
 * Checks the start menu on fresh and saved profiles: the new profile's defaults, the map's
 * unlocked buttons, the saved sound switch, quitting and the debug keys. The quit test runs
 * Engine.Shutdown itself to check what is left afterwards: the registry subkey gone and the log
 * file no longer held open.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Without a saved profile the first start writes one at level 1 with sound and tutorial on,
    /// and the menu waits with time stopped.
    /// </summary>
    [Fact]
    public void FirstStartCreatesTheProfileAndShowsTheMenu()
    {
        using (var play = new Play())
        {
            DataManager.Profile profile = play.Profile;
            Assert.Equal(1, profile.Level);
            Assert.True(profile.Sfx && profile.Tutor && !profile.Done);
            Assert.Contains("GLASSSMASH v1.2.193", play.Log());
            Assert.Equal("v1.2.193", play.Gui.AppVersionText.text);
            Assert.False(play.Gui.SfxOffSprite1.activeSelf || play.Gui.SfxOffSprite2.activeSelf || play.Scene.Audio.mute);
            Assert.True(play.Shown(GUIPanel.MenuPanel));
            Assert.Equal(GameState.MenuState, play.Game.GetState());
            Assert.Equal(0f, Time.timeScale);
        }
    }

    [Fact]
    public void MapShowsTheUnlockedLevelsAndCloses()
    {
        using (var play = new Play(3))
        {
            play.Run("Return");
            Assert.True(play.Shown(GUIPanel.MapPanel));
            Button[] buttons = play.Gui.Map.GetComponentsInChildren<Button>();
            // With profile level 3 only the first three map buttons can be pressed. The current
            // level's button gets the larger font and shows its second text.
            Assert.Equal(new[] { true, true, true, false }, buttons.Take(4).Select(b => b.interactable));
            Text[] current = buttons[2].GetComponentsInChildren<Text>(), other = buttons[1].GetComponentsInChildren<Text>();
            Assert.Equal(52, current[0].fontSize);
            Assert.True(current[1].enabled);
            Assert.Equal(42, other[0].fontSize);
            Assert.False(other[1].enabled);

            play.Run("Escape");
            Assert.False(play.Shown(GUIPanel.MapPanel));
            Assert.False(Engine.QuitRequested);
            play.Run("click ShowMap", "click CloseMap");
            Assert.False(play.Shown(GUIPanel.MapPanel));
            play.Run("click ShowMap", "click MMenuMapCloseButtonClick");
            Assert.False(play.Shown(GUIPanel.MapPanel));
        }
    }

    [Fact]
    public void SoundSwitchIsSavedAndMutesTheNextStart()
    {
        using (var play = new Play())
        {
            play.Run("click SwitchSfxButtonClick");
            Assert.True(play.Scene.Audio.mute);
            Assert.False(play.Profile.Sfx);
            Assert.True(play.Gui.SfxOffSprite1.activeSelf && play.Gui.SfxOffSprite2.activeSelf);
        }
        // This Play saves a profile with sound off, so it starts muted and plays nothing.
        using (var play = new Play(1, false))
        {
            Assert.True(play.Scene.Audio.mute);
            Assert.True(play.Gui.SfxOffSprite1.activeSelf && play.Gui.SfxOffSprite2.activeSelf);
            Assert.Equal("", play.Sounds("click ShowMap"));
        }
    }

    [Fact]
    public void EscapeOnTheMenuQuitsAndTheWayOutClosesTheLogAndClearsTheKey()
    {
        string key = @"Software\" + Application.companyName;
        // The product subkey is created first so the test can see the shutdown delete it.
        Registry.CurrentUser.CreateSubKey(key + @"\" + Application.productName).Dispose();
        using (var play = new Play())
        {
            play.Run("Escape");
            Assert.True(Engine.QuitRequested);
            Engine.Shutdown();
            using (RegistryKey company = Registry.CurrentUser.OpenSubKey(key))
                Assert.Null(company.OpenSubKey(Application.productName));
            Registry.CurrentUser.DeleteSubKeyTree(key);
            // Opening the log with FileShare.None throws if anything still holds it open, so this
            // checks that shutdown closed the log.
            using (new FileStream(Path.Combine(play.Folder, "GlassSmash.log"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
    }

    [Fact]
    public void DebugKeysLogTheGameDataAndSaveAScreenshot()
    {
        using (var play = new Play(2))
        {
            play.Start().Run("F1", "F12", "wait 2");
            Assert.Equal("Game data logged", play.Gui.DBGText.text);
            Assert.Contains("GOAL: " + play.Game.GOAL, play.Log());
            // The screenshot is written as Screenshot1.png in the working directory, not in the
            // temporary folder.
            Assert.True(File.Exists("Screenshot1.png"));
            File.Delete("Screenshot1.png");
            Assert.Equal("FPS: 60", play.Scene.FpsText.text);
        }
    }
}

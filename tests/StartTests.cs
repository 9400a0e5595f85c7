using UnityEngine;
using Xunit;

public class StartTests
{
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
}

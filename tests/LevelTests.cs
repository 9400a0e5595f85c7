/*
 * Covers the way from the map into a level and the panels around play: the first level built
 * against its level file, campaign versus replay from the map, the pause buttons and the lose
 * panel. A number given to Play is the saved profile level, with the tutorial already seen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// With no saved profile the game makes one with the tutorial on, so starting level 1 shows the
    /// tutorial once and the saved profile then turns it off.
    /// </summary>
    [Fact]
    public void StartingLevelOneBuildsTheBoardAndShowsTheTutorialOnce()
    {
        using (var play = new Play())
        {
            play.Start();
            DataManager.LevelData level = DataManager.LevelData.Load(1);
            GameManager game = play.Game;
            Assert.True(play.Shown(GUIPanel.TutorPanel));
            Assert.False(play.Profile.Tutor);
            Assert.Equal(level.Hammers.ToString(), play.Gui.ShootersText.text);
            Assert.Equal(level.TargetList.Count(t => !t.Foul), game.GOAL);
            Assert.Equal(level.BrickList.Count, game.BRICK_LIST.Count);
            // The brick texture and the background sprite are taken from their lists at the
            // level's BrickVal and BkgVal indices.
            Assert.Equal(game.BrickTextureList[level.BrickVal], game.BRICK_LIST[0].GetComponent<Renderer>().material.GetTexture("_MainTex"));
            Assert.Equal(level.BrickList[0].Pos, game.BRICK_LIST[0].transform.position);
            Assert.Equal(level.TargetList.Count, game.TARGET_LIST.Count);
            Assert.Equal(game.BkgSpriteList[level.BkgVal], game.BKG.GetComponent<SpriteRenderer>().sprite);
            // The hammer hangs Anchor away from the shooting position, so adding Anchor back gives
            // ShootPos.
            Assert.Equal(level.ShootPos, game.HAMMER.GetPosition() + game.HAMMER.Anchor);

            play.Run("Return");
            Assert.False(play.Shown(GUIPanel.TutorPanel));
            Assert.Equal(GameState.PlayState, game.GetState());
            Assert.Equal(1f, Time.timeScale);
        }
    }

    /// <summary>
    /// With profile level 4, Level5 is locked and loads nothing. Level2 is a replay and puts the
    /// game in single mode, while Level4, the profile's own level, does not.
    /// </summary>
    [Fact]
    public void MapButtonsStartTheCampaignLevelOrReplayAnEarlierOne()
    {
        using (var play = new Play(4))
        {
            play.Run("click ShowMap", "click Level5");
            Assert.False(play.Game.LevelLoaded);
            play.Run("click Level2");
            Assert.Equal(2, play.Game.GetLevel());
            Assert.True(play.Game.IsSingleMode());
            play.Run("Escape", "click Pause_ShowMap", "click Level4");
            Assert.False(play.Game.IsSingleMode());
            Assert.Equal(GameState.PlayState, play.Game.GetState());
            Target foul = play.Game.TARGET_LIST.Single(t => t.Foul);
            Assert.Equal(new Color(1f, 0f, 0f, 0.75f), foul.GO.GetComponent<Renderer>().materials[0].color);
            Assert.Equal(Color.white, play.Game.TARGET_LIST.First(t => !t.Foul).GO.GetComponent<Renderer>().materials[0].color);
        }
    }

    [Fact]
    public void PauseResumesRestartsShowsMapAndTutorialAndExits()
    {
        using (var play = new Play(2))
        {
            play.Start().Run("Escape");
            Assert.True(play.Shown(GUIPanel.PausePanel));
            Assert.Equal("2", play.Gui.LevelText.text);
            Assert.Equal(0f, Time.timeScale);
            play.Run("click MenuButtonClick");
            Assert.Equal(GameState.PlayState, play.Game.GetState());

            GameObject hammer = play.Game.HAMMER.GO;
            play.Run("Return");
            // Return during play rebuilds the level: the old hammer object is destroyed, so it
            // tests false, and a new one takes its place.
            Assert.False(hammer);
            Assert.True(play.Game.HAMMER.GO);

            play.Run("Escape", "click Pause_ShowMap");
            Assert.True(play.Shown(GUIPanel.MapPanel) && !play.Shown(GUIPanel.PausePanel));
            play.Run("Escape");
            Assert.Equal(GameState.PlayState, play.Game.GetState());
            play.Run("Escape", "click ShowTutor true");
            Assert.True(play.Shown(GUIPanel.TutorPanel) && !play.Shown(GUIPanel.PausePanel));
            play.Run("Escape", "Escape", "click Pause_ExitButtonClick");
            Assert.True(play.Shown(GUIPanel.MenuPanel) && !play.Shown(GUIPanel.PlayPanel));
            Assert.Equal(GameState.MenuState, play.Game.GetState());
            Assert.Equal(0, play.Game.LEVEL_PARENT.transform.childCount + play.Game.TARGET_PARENT.transform.childCount);
        }
    }

    [Fact]
    public void LosePanelRestartsTheLevelOrExits()
    {
        using (var play = new Play(3))
        {
            // Each bare UpArrow releases the hammer without a swing, so it stops, and within the 3
            // second wait it fades and costs a hammer. Two such shots use up level 3's hammers and
            // bring up the lose panel.
            play.Start().Run("UpArrow", "wait 3", "UpArrow", "wait 3");
            Assert.True(play.Shown(GUIPanel.LosePanel));
            Assert.Equal(GameState.PauseState, play.Game.GetState());
            play.Run("Return");
            Assert.False(play.Shown(GUIPanel.LosePanel));
            Assert.Equal(GameState.PlayState, play.Game.GetState());
            Assert.Equal(2, play.Game.HAMMERS);
            play.Run("UpArrow", "wait 3", "UpArrow", "wait 3", "Escape");
            Assert.True(play.Shown(GUIPanel.MenuPanel) && !play.Shown(GUIPanel.LosePanel));
            // Losing and leaving does not advance the saved level.
            Assert.Equal(3, play.Profile.Level);
        }
    }
}

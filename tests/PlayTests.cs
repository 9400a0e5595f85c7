/*
 * Plays levels through keys, the shoot bar and waits, and checks the hammer, rotator, targets,
 * counters, sounds and saved profile. Aiming moves the bar, and the bar's value sets the hinge
 * motor's speed. A shot removes the hinge. What the hammer then breaks decides the win, the lose
 * panel or the loss of a hammer. Play.Shoot and Play.Sounds return the sounds played meanwhile.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void ArrowKeysAndShootbarAimTheHammerAndTheRotatorFollows()
    {
        using (var play = new Play(2))
        {
            play.Start();
            // Holding RightArrow for 0.5 s raises the bar from 0.5 to 0.625. Both expected motor
            // speeds fit (value − 0.5) × 2400: 0.125 gives 300, and later 0.3 gives −480 degrees a
            // second.
            Assert.Contains("Rotator", play.Sounds("hold RightArrow 0.5", "wait 0.5"));
            Hammer hammer = play.Game.HAMMER;
            Assert.Equal(0.625f, play.Gui.SHOOTBAR.value, 3);
            Assert.Equal(300f, hammer.GO.GetComponent<HingeJoint>().motor.targetVelocity, 1);
            Assert.NotEqual(Quaternion.identity, hammer.GetRotation());
            Assert.Equal(hammer.GetRotation(), play.Game.ROTATOR.GetRotation());
            // However far it has swung, the hammer stays 0.66 from the shooting position.
            Assert.Equal(0.66f, (hammer.GetPosition() - DataManager.LevelData.Load(2).ShootPos).magnitude, 3);

            play.Run("set SHOOTBAR 0.3", "wait 0.1");
            Assert.Equal(-480f, hammer.GO.GetComponent<HingeJoint>().motor.targetVelocity, 1);
        }
    }

    [Theory]
    [InlineData("UpArrow")]
    [InlineData("Space")]
    [InlineData("click EndOfDragShootbar")]
    public void ShotReleasesTheHammerAndTheRotatorAndBarReturn(string shoot)
    {
        using (var play = new Play(2))
        {
            play.Start().Run("set SHOOTBAR 0.6", "wait 0.2", shoot);
            Assert.Equal(HammerState.Shooting, play.Game.HAMMER.State);
            Assert.Null(play.Game.HAMMER.GO.GetComponent<HingeJoint>());
            Assert.False(play.Gui.SHOOTBAR.interactable);
            play.Run("wait 0.5");
            // Half a second after the shot the rotator is level again and the bar is back at its
            // middle, 0.5.
            Assert.Equal(Quaternion.identity, play.Game.ROTATOR.GetRotation());
            Assert.Equal(0.5f, play.Gui.SHOOTBAR.value);
        }
    }

    [Fact]
    public void HammerSmashesTheTargetWithSoundsAndTheDebrisFades()
    {
        using (var play = new Play(3))
        {
            play.Start();
            Target goal = play.Game.TARGET_LIST.Single(t => !t.Foul);
            // Level 3 has a single goal target. Its breaking sound is Glass followed by twice its
            // kind plus one, so kind 0 plays Glass1 and kind 2 plays Glass5.
            Assert.Contains("Glass" + ((int)goal.Kind * 2 + 1), play.Shoot(4));
            Assert.True(goal.IsBroken());
            Assert.Equal(1, play.Game.TARGETS);
            Assert.EndsWith("_Broken", goal.GO.name);
            play.Run("wait 1");
            float alpha = goal.GO.transform.GetChild(0).GetComponent<Renderer>().materials[0].color.a;
            Assert.InRange(alpha, 0.1f, 0.9f);
            Assert.Contains("BrickMetal", play.Sounds("wait 8"));
            Assert.DoesNotContain(goal, play.Game.TARGET_LIST);
            Assert.False(goal.GO);
        }
    }

    /// <summary>
    /// Each row puts the mover 1 unit left of a still object scaled to 0.5 and moves it right at
    /// the given speed for 2 s. The pairs bracket the break speeds: about 0.5 against a brick, 1.1
    /// against another target and 0.9 for a ball. Below a break speed a Contact sound plays, and
    /// above it Glass plays.
    /// </summary>
    [Theory]
    [InlineData("brk", 0.49f, false)]
    [InlineData("brk", 0.51f, true)]
    [InlineData("trg", 1.08f, false)]
    [InlineData("trg", 1.12f, true)]
    [InlineData("bll", 0.88f, false)]
    [InlineData("bll", 0.92f, true)]
    public void ContactsBreakTargetsOnlyPastTheirThreshold(string other, float speed, bool breaks)
    {
        using (var play = new Play(5))
        {
            play.Start();
            GameManager game = play.Game;
            GameObject target = game.TARGET_LIST[0].GO;
            GameObject mover = other == "bll" ? game.BALL_LIST[0] : target;
            GameObject still = other == "brk" ? game.BRICK_LIST[0] : other == "trg" ? game.TARGET_LIST[1].GO : target;
            still.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            still.transform.position = new Vector3(1f, 5f, 0f);
            mover.transform.position = new Vector3(0f, 5f, 0f);
            mover.GetComponent<Rigidbody>().velocity = new Vector3(speed, 0f, 0f);
            string sounds = play.Sounds("wait 2");
            Assert.Equal(breaks, game.TARGETS > 0);
            Assert.Equal(breaks, sounds.Contains("Glass"));
            Assert.Equal(!breaks, sounds.Contains("Contact"));
        }
    }

    [Fact]
    public void TargetThatLeavesTheBoardCountsAsBroken()
    {
        using (var play = new Play(2))
        {
            play.Start();
            Target target = play.Game.TARGET_LIST[0];
            // A target moving right from x = 12.5 leaves the board within half a second and counts
            // as broken.
            target.SetPosition(new Vector3(12.5f, 0f, 0f));
            target.GO.GetComponent<Rigidbody>().velocity = new Vector3(1f, 0f, 0f);
            play.Run("wait 0.5");
            Assert.True(target.IsBroken());
            Assert.Equal(1, play.Game.TARGETS);
        }
    }

    [Fact]
    public void WinningAdvancesTheSavedProfileAndShowsTheMap()
    {
        using (var play = new Play(2))
        {
            play.Start();
            Assert.Contains("Win", play.Shoot());
            Assert.Equal(3, play.Profile.Level);
            Assert.True(play.Shown(GUIPanel.MapPanel));
            Assert.Equal(GameState.PauseState, play.Game.GetState());
            Assert.Equal(DataManager.LevelData.Load(2).Hammers - 1, play.Game.HAMMERS);
        }
    }

    [Fact]
    public void StoppedHammerFadesOutCostsAHammerAndComesBack()
    {
        using (var play = new Play(2))
        {
            // A bare UpArrow releases the hammer at rest, so it stops. While it fades the count is
            // still 4, and it drops to 3 only once the hammer is back in place.
            play.Start().Run("UpArrow", "wait 1.5");
            Hammer hammer = play.Game.HAMMER;
            Assert.Equal(HammerState.Stopped, hammer.State);
            Assert.InRange(hammer.GO.GetComponent<Renderer>().material.color.a, 0f, 0.99f);
            Assert.Equal(4, play.Game.HAMMERS);
            play.Run("wait 1.5");
            Assert.Equal(3, play.Game.HAMMERS);
            Assert.Equal("3", play.Gui.ShootersText.text);
            Assert.Equal(HammerState.Ready, hammer.State);
            Assert.Equal(DataManager.LevelData.Load(2).ShootPos, hammer.GetPosition() + hammer.Anchor);
            hammer.Reset();
            Assert.All(hammer.GO.GetComponents<HingeJoint>(), j => Assert.Equal(hammer.Anchor, j.anchor));
        }
    }

    [Fact]
    public void WinningTheLastLevelMarksTheGameDoneAndReturnsToTheMenu()
    {
        // Level 48 is the last: winning it marks the profile done and keeps the level at 48.
        using (var play = new Play(48))
        {
            play.Start();
            Assert.Contains("Win", play.Shoot());
            Assert.True(play.Profile.Done);
            Assert.Equal(48, play.Profile.Level);
            Assert.True(play.Shown(GUIPanel.MenuPanel) && !play.Shown(GUIPanel.MapPanel));
            Assert.Equal(GameState.MenuState, play.Game.GetState());
        }
    }

    [Fact]
    public void BreakingAFoulTargetLosesEvenWithHammersLeft()
    {
        using (var play = new Play(4))
        {
            play.Start();
            Target foul = play.Game.TARGET_LIST.Single(t => t.Foul);
            // The foul target is placed 1.5 to the right of the last goal target, in the shot's
            // path, as the FOULS count then shows.
            foul.SetPosition(play.Game.TARGET_LIST.Last(t => !t.Foul).GetPosition() + new Vector3(1.5f, 0f, 0f));
            play.Shoot();
            Assert.Equal(1, play.Game.FOULS);
            Assert.True(play.Game.HAMMERS > 0);
            Assert.True(play.Shown(GUIPanel.LosePanel));
            Assert.Equal(4, play.Profile.Level);
        }
    }

    [Fact]
    public void ReplayingAnEarlierLevelLeavesTheProfileAlone()
    {
        using (var play = new Play(3))
        {
            // Level 2 chosen from the map with profile level 3 is a replay, so winning it leaves
            // the saved level alone.
            play.Run("click ShowMap", "click Level2");
            Assert.Contains("Win", play.Shoot());
            Assert.Equal(3, play.Profile.Level);
        }
    }
}

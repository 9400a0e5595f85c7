/*
 * Drives the level editor on a level-5 profile by clicks and sets, and checks the live scene and
 * then the level reloaded after saving. Entering editor mode stops time and takes the hinge off
 * the hammer, and leaving it puts both back. Objects are picked and dropped by screen pixels from
 * Play.Pixel. The second test runs the counters past both ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    [Fact]
    public void EditorEditsTheLevelAndTheSavedFileLoadsBack()
    {
        using (var play = new Play(5))
        {
            GameManager game = play.Start().Game;
            GUIManager gui = play.Gui;
            play.Run("click Editor_SwitchEditorMode");
            Assert.Equal(0f, Time.timeScale);
            Assert.Null(game.HAMMER.GO.GetComponent<HingeJoint>());
            Assert.Equal(7, gui.TrgKnd.options.Count);
            Assert.Equal("EDITOR MODE is ON", gui.DBGText.text);
            Assert.Equal("1", gui.BrickValText.text);

            GameObject brick = game.BRICK_LIST[0];
            Vector3 at = brick.transform.position;
            // Play.Pixel gives the pixel whose camera ray passes through a world point, for a 1280
            // by 720 screen, orthographic size 7 and a camera on the origin: world (0, 0) is pixel
            // 640,360.
            play.Run("click Editor_GetObjectAt " + Play.Pixel(at.x, at.y), "click Editor_DragObjectTo " + Play.Pixel(at.x + 1.234f, at.y - 2f));
            // A drop 1.234 to the right comes back as 1.23, so dragged positions are kept to two
            // decimals.
            Assert.Equal(new Vector3(at.x + 1.23f, at.y - 2f, 0f), brick.transform.position);
            play.Run("click Editor_MoveObjectTo 1 -3", "click Editor_SetGOScale 2 0.5 1", "click Editor_RotateGO 30");
            // A 30 degree turn about z is the quaternion (0, 0, sin 15°, cos 15°), which prints as
            // 0.26 and 0.97.
            Assert.Equal("Pos=(1.00, -3.00, 0.00) | Rot=(0.00, 0.00, 0.26, 0.97) | Scl=(2.00, 0.50, 1.00)", play.Scene.Status().Split('"')[1]);
            play.Run("click Editor_DuplicateBrick", "click Editor_AddBrick", "click Editor_AddBall");

            Vector3 ball = game.BALL_LIST[0].transform.position, target = game.TARGET_LIST[2].GetPosition();
            play.Run("click Editor_GetObjectAt " + Play.Pixel(ball.x, ball.y), "click Editor_RemoveBall");
            play.Run("click Editor_GetObjectAt " + Play.Pixel(target.x, target.y), "click Editor_RemoveTarget");
            play.Run("set TrgKnd 2", "set TrgFl true", "click Editor_AddTarget", "click Editor_ShooterPlus", "click Editor_NextBrick", "click Editor_NextBkg");
            Target added = game.TARGET_LIST.Last();
            Assert.True(added.Kind == TargetKind.Bottle && added.Foul);

            Vector3 hammer = game.HAMMER.GetPosition();
            play.Run("click Editor_GetObjectAt " + Play.Pixel(hammer.x, hammer.y), "click Editor_DragObjectTo " + Play.Pixel(-5f, 3f));
            // The rotator follows the dragged hammer and stays 0.66 above it.
            Assert.Equal(new Vector3(-5f, 3.66f, 0f), game.ROTATOR.GetPosition());
            play.Run("click Editor_SwitchEditorMode", "click DataManager.SaveLevelData 5");
            Assert.Equal("EDITOR MODE is OFF", gui.DBGText.text);
            Assert.NotNull(game.HAMMER.GO.GetComponent<HingeJoint>());
            Assert.Equal(1f, Time.timeScale);

            play.Run("Return");
            // The reload shows each saved edit: three bricks, counting the duplicate and the added
            // one, texture index 2, and one ball after one was added and one removed.
            Assert.Equal(new[] { "5", "3", "2" }, new[] { gui.ShootersText.text, game.BRICK_LIST.Count.ToString(), game.BrickVal.ToString() });
            Assert.Equal(new Vector3(2f, 0.5f, 1f), game.BRICK_LIST[0].transform.localScale);
            Assert.Equal(new Vector3(-5f, 3f, 0f), game.HAMMER.GetPosition());
            Assert.Equal(1, game.BALL_LIST.Count);
            Assert.Equal(new[] { false, false, true }, game.TARGET_LIST.Select(t => t.Foul));
            Assert.Equal(2, game.BkgVal);
        }
    }

    [Fact]
    public void EditorKeepsOneHammerAndTheTextureBoundsAndRecountsTheGoal()
    {
        using (var play = new Play(5))
        {
            GameManager game = play.Start().Game;
            play.Run("click Editor_SwitchEditorMode");
            for (int i = 0; i < 5; i++) play.Run("click Editor_ShooterMinus", "click Editor_PrevBrick", "click Editor_PrevBkg");
            Assert.Equal(new[] { "1", "0", "0" }, new[] { play.Gui.ShootersText.text, play.Gui.BrickValText.text, play.Gui.BkgValText.text });
            for (int i = 0; i < 5; i++) play.Run("click Editor_NextBrick", "click Editor_NextBkg");
            Assert.Equal(new[] { "3", "3" }, new[] { play.Gui.BrickValText.text, play.Gui.BkgValText.text });
            // TrgFl is off for the first added target and on for the second. GOAL counts only
            // targets that are not foul, so only the first one raises it.
            play.Run("click Editor_AddTarget", "set TrgFl true", "click Editor_AddTarget", "click Editor_SwitchEditorMode");
            Assert.Equal(4, game.GOAL);
        }
    }
}

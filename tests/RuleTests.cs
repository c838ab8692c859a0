/*
 * Checks game rules by setting values directly and reading the results: the board size and module
 * count that Progress picks for a distance, when spare blocks are laid, how talkCube stacks the
 * spares, and which way a move goes for each camera yaw. Each test starts a new game through
 * Play.Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ProgressSizesTheBoardByDistance()
    {
        Play.Start();
        GameControl control = GameControl.controlRef;
        // At distance 0 the board is 1 by 2 by 1 with no modules.
        Assert.Equal(new[] { 1, 2, 1, 0 }, new[] { control.boardX, control.boardY, control.boardZ, Play.Game.modules });

        // Each row gives a distance and the largest board x, board y and module count allowed
        // there. Progress runs five times per distance to try several picks, and each time z must
        // equal x and y must stay at least 2.
        foreach ((int distance, int maxX, int maxY, int maxModules) in new[] { (40, 2, 2, 0), (150, 4, 2, 1), (450, 8, 3, 4), (700, 10, 4, 8) })
        {
            for (int i = 0; i < 5; i++)
            {
                control.distance = distance;
                Play.Game.Progress();
                Assert.InRange(control.boardX, 1, maxX);
                Assert.InRange(control.boardY, 2, maxY);
                Assert.Equal(control.boardX, control.boardZ);
                Assert.InRange(Play.Game.modules, 0, maxModules);
            }
        }
    }

    [Fact]
    public void SpareBlocksFillOnlyWhatTheHeldBlocksCannot()
    {
        // With 12 held blocks, no spare blocks are laid.
        Play.Start(true, 12, 0);
        Assert.Empty(Play.Tagged("delete"));
    }

    [Fact]
    public void TalkCubeEdgeIsTheCubeRootRaisedToThree()
    {
        Play.Start();
        InGame game = Play.Game;
        Host.Do("wait 2.5");
        Assert.Equal(27, Play.Tagged("delete").Length);

        // Adding 37 cubes to the 27 spares makes 64, and talkCube stacks them as a cube four
        // blocks wide, so there are four distinct x values.
        for (int i = 0; i < 37; i++)
        {
            Object.Instantiate(game.cube, new Vector3(-5, i, -5), Quaternion.identity);
        }
        game.talkCube();
        Host.Do("wait 0.1");
        GameObject[] cube = Play.Tagged("delete");
        Assert.Equal(64, cube.Length);
        Assert.Equal(4, cube.Select(o => o.transform.position.x).Distinct().Count());
    }

    [Fact]
    public void MovesFollowTheCameraYawBands()
    {
        Play.Start();
        InGame game = Play.Game;
        // Each yaw turns a right move into a step in the world: +x near 0 or 360, -z at 90, -x at
        // 180 and +z at 270. The wait lets the player settle before the next move.
        foreach ((float yaw, float dx, float dz) in new[] { (10f, 1f, 0f), (90f, 0f, -1f), (180f, -1f, 0f), (270f, 0f, 1f), (350f, 1f, 0f) })
        {
            GameControl.controlRef.camera.rotation = Quaternion.Euler(30, yaw, 0);
            Vector3 before = game.Player.position;
            Host.Do("right");
            Assert.Equal(before.x + dx, game.Player.position.x);
            Assert.Equal(before.z + dz, game.Player.position.z);
            Host.Do("wait 3");
        }
    }
}

/*
 * Drives whole play sessions through the console host's text commands and checks the scene the
 * game builds: the start-up scene, moving and falling, tapping blocks, dropping added blocks,
 * reaching the goal, turning the camera, music fading, and saving on exit. Each test calls
 * Play.Start first, which points the save folder at a new temporary folder and boots the host, so
 * no test sees another's save file. Game time moves forward only through wait commands, so every
 * asserted position depends on the seconds those waits add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsScAfterTheLoadingTurnAndBuildsTheFirstLevel()
    {
        // Time.time is read before booting so the engine time the boot uses up can be checked
        // against the 2.9 to 3.2 second window.
        float before = Time.time;
        Play.Start();
        InGame game = Play.Game;

        Assert.Equal("Sc", Engine.scene);
        Assert.InRange(Time.time - before, 2.9f, 3.2f);
        Assert.Equal("Blocks: 4", game.blockCount.text);
        Assert.Equal("Distance: 0", game.distance.text);
        Assert.Equal(game.home, game.Player.position);
        // The block under home is tagged tmp and marked start; the one under the goal, which sits
        // at x 10, is marked end.
        Assert.True(Play.At("tmp", game.home - Vector3.up).GetComponent<CubeDamage>().start);
        Assert.Equal(10, game.goal.x);
        Assert.True(Play.At("tmp", game.goal - Vector3.up).GetComponent<CubeDamage>().end);
        Assert.Equal(6, Play.Tagged("delete").Length);

        // The dialogue shows once 2.5 seconds have passed, and the swipe hint replaces it 11
        // seconds later.
        Host.Do("wait 2.5");
        Assert.Equal(game.dialogue, game.talk.text);
        Host.Do("wait 11");
        Assert.Equal("Swipe in direction you want to move.", game.talk.text);
    }
}

public class PlayTests
{
    /// <summary>
    /// One cell toward negative x, used to name the cells beside home.
    /// </summary>
    static readonly Vector3 Left = new Vector3(-1, 0, 0);

    [Fact]
    public void MoveFallsHomeOffTheBoardStaysOnABlockAndClimbsIntoOne()
    {
        Play.Start();
        InGame game = Play.Game;
        Host.Do("wait 2.5");
        Vector3 home = game.home;

        // A swipe of -200 pixels on x with a small y counts as a left move, and the distance label
        // follows the new x; with home at x 0 it would read Distance: -1.
        Host.Do("swipe -200 10");
        Assert.Equal(home + Left, game.Player.position);
        Assert.Equal("Distance: " + (home.x - 1), game.distance.text);
        // With nothing under the new cell, the player has dropped one cell within 0.3 seconds and
        // is back at home 3 seconds later.
        Host.Do("wait 0.3");
        Assert.Equal(home + Left - Vector3.up, game.Player.position);
        Host.Do("wait 3");
        Assert.Equal(home, game.Player.position);

        // A spare block under the left cell gives footing, so the same move ends level with home.
        Play.Put(home + Left - Vector3.up);
        Host.Do("left");
        Host.Do("wait 1");
        Assert.Equal(home + Left, game.Player.position);

        // A block standing in the path is climbed, and the player ends on top of it, one cell up.
        Play.Put(home + Left + Left);
        Host.Do("left");
        Host.Do("wait 1");
        Assert.Equal(home + Left + Left + Vector3.up, game.Player.position);
    }

    [Fact]
    public void TappingTakesHealthAndTheFourthTapReclaimsTheBlock()
    {
        Play.Start();
        InGame game = Play.Game;
        Host.Do("wait 2.5");
        // The cell (5, 0, 5) is set apart from the level, so each tap reaches only this block.
        Transform block = Play.Put(new Vector3(5, 0, 5));

        // Three taps leave health 1, so each tap takes one from a start of 4; at that health the
        // block's red channel reads 0.15.
        Play.Tap(block.position);
        Play.Tap(block.position);
        Play.Tap(block.position);
        Assert.Equal(1, block.GetComponent<CubeDamage>().cubeHealth);
        Assert.Equal(0.15f, block.GetComponent<Renderer>().material.color.r, 5);
        // The fourth tap removes the block and adds it back to the held count, raising it from 4
        // to 5.
        Play.Tap(block.position);
        Assert.Null(Play.At("delete", block.position));
        Assert.Equal("Blocks: 5", game.blockCount.text);

        // Taps leave the start block under home at its full health of 4.
        Play.Tap(game.home - Vector3.up);
        Assert.Equal(4, Play.At("tmp", game.home - Vector3.up).GetComponent<CubeDamage>().cubeHealth);
    }

    [Fact]
    public void StandingOnABlockDamagesItAndItsRemovalDropsThePlayer()
    {
        Play.Start();
        InGame game = Play.Game;
        Host.Do("wait 2.5");
        Transform block = Play.Put(game.home + Left - Vector3.up);

        Host.Do("left");
        // About three seconds of standing on the block takes its health from 4 to 3. Three more
        // taps then remove it, so the player drops into its cell and is later returned to home.
        Host.Do("wait 3.1");
        Assert.Equal(3, block.GetComponent<CubeDamage>().cubeHealth);
        Play.Tap(block.position);
        Play.Tap(block.position);
        Play.Tap(block.position);
        Host.Do("wait 0.3");
        Assert.Equal(game.home + Left - Vector3.up, game.Player.position);
        Host.Do("wait 2.5");
        Assert.Equal(game.home, game.Player.position);
    }

    [Fact]
    public void AddedBlockFallsBesideThePlayerSteersAndLands()
    {
        Play.Start();
        InGame game = Play.Game;
        CubeLoader loader = GameControl.controlRef.controlRefLoader;
        Host.Do("wait 2.5");
        Vector3 player = game.Player.position;

        // Add puts a block one cell along x from the player at height 10, turns the button into
        // Drop and takes one held block, so the count goes from 4 to 3.
        Host.Do("add");
        Transform block = loader.addedBlock;
        Assert.Equal(new Vector3(player.x + 1, 10, player.z), block.position);
        Assert.Equal("Drop", loader.Add.text);
        Assert.Equal("Blocks: 3", game.blockCount.text);
        Host.Do("wait 1");
        // After one second the block has fallen two cells, from 10 to 8.
        Assert.Equal(8, block.position.y);
        // Each steer moves the block one cell on x, so right, left, left leaves it in the player's
        // column.
        Host.Do("block-right");
        Host.Do("block-left");
        Host.Do("block-left");
        Assert.Equal(player.x, block.position.x);
        Host.Do("block-right");
        // Pressing add a second time drops the block: within a second it lands at y 0, the button
        // reads Add Block again and steering is switched off.
        Host.Do("add");
        Host.Do("wait 1");
        Assert.Equal(new Vector3(player.x + 1, 0, player.z), block.position);
        Assert.Equal("Add Block", loader.Add.text);
        Assert.False(loader.leftB.interactable);

        // A second block dropped in the same column lands on top of the first, at y 1.
        Host.Do("add");
        Host.Do("add");
        Host.Do("wait 1");
        Assert.Equal(new Vector3(player.x + 1, 1, player.z), loader.addedBlock.position);

        // Falling home mid-drop leaves the drop running, so add speeds it up.
        Host.Do("add");
        // The block is kept so the test can check that the later add speeds up this same drop and
        // does not start a new one.
        block = loader.addedBlock;
        Host.Do("left");
        Host.Do("wait 3");
        Host.Do("add");
        Assert.Same(block, loader.addedBlock);
        Host.Do("wait 1");
        // A landed block becomes a spare tagged delete.
        Assert.Equal("delete", block.tag);

        // A falling block tapped away ends its drop.
        Host.Do("add");
        for (int tap = 0; tap < 4; tap++)
        {
            Play.Tap(loader.addedBlock.position);
        }
        Host.Do("wait 1");
        Assert.Equal("Add Block", loader.Add.text);
        Assert.False(loader.leftB.interactable);

        // With no held blocks, add starts no drop.
        GameControl.controlRef.blockCount = 0;
        Host.Do("add");
        Assert.False(loader.dropping);
    }

    [Fact]
    public void ReachingTheGoalBuildsTheNextLevelFromIt()
    {
        Play.Start();
        InGame game = Play.Game;
        Vector3 start = game.home - Vector3.up;
        // The player is put one cell short of the goal so that a single right move reaches it.
        game.Player.position = game.goal + Left;

        Host.Do("right");
        Host.Do("wait 1.1");
        // The next level starts at the old goal, x 10, and its goal is ten cells further on, at
        // 20.
        Assert.Equal(10, game.home.x);
        Assert.Equal(20, game.goal.x);
        Assert.Equal(game.home, game.Player.position);
        // The old start block is gone and six spares are laid again.
        Assert.Null(Play.At("tmp", start));
        Assert.Equal(6, Play.Tagged("delete").Length);
    }

    [Fact]
    public void AHundredStartsWithItsStoryLineAndTheSpareBlocksAsOneCube()
    {
        // A saved distance of 100 opens with a different line and gathers the spares into 27
        // blocks lying two to four cells past home on x.
        Play.Start(true, 4, 100);
        InGame game = Play.Game;

        Host.Do("wait 2.5");
        Assert.StartsWith("Glad you could make it", game.talk.text);
        GameObject[] spares = Play.Tagged("delete");
        Assert.Equal(27, spares.Length);
        Assert.All(spares, o => Assert.InRange(o.transform.position.x, game.home.x + 2, game.home.x + 4));
        // At this distance the talk line is cleared after 11 seconds instead of showing the swipe
        // hint.
        Host.Do("wait 11");
        Assert.Equal("", game.talk.text);
    }

    [Fact]
    public void RotatingTurnsByThePointersSideAndMovesFollowTheYaw()
    {
        Play.Start();
        InGame game = Play.Game;
        Transform camera = GameControl.controlRef.camera;

        Host.Do("mouse 1200 360");
        Host.Do("rotate");
        Host.Do("wait 0.35");
        Host.Do("rotate");
        Assert.Equal(272, camera.rotation.eulerAngles.y, 3);
        Host.Do("mouse 500 360");
        Host.Do("rotate");
        Host.Do("rotate");
        Assert.Equal(274, camera.rotation.eulerAngles.y, 3);

        // With the camera yaw near 270, right moves the player one cell along +z, and add puts the
        // block one cell past the player's new cell in that same direction.
        Vector3 before = game.Player.position;
        Host.Do("right");
        Assert.Equal(before + new Vector3(0, 0, 1), game.Player.position);
        Host.Do("add");
        Assert.Equal(new Vector3(before.x, 10, before.z + 2), GameControl.controlRef.controlRefLoader.addedBlock.position);
    }

    [Fact]
    public void MusicTogglesFadeTheMusicAndTheSavedSettingApplies()
    {
        Play.Start();
        AudioSource music = GameControl.controlRef.controlRefSound.sourceMusic;

        // The toggle fades the music source to 0 within 0.6 seconds, and a second toggle brings it
        // back to 1; setting the music flag and calling SetMusic gives the same fade.
        Host.Do("music");
        Host.Do("wait 0.6");
        Assert.False(Play.Game.Music.isOn);
        Assert.Equal(0, music.volume);
        Host.Do("music");
        Host.Do("wait 0.6");
        Assert.Equal(1, music.volume);
        GameControl.controlRef.music = false;
        GameControl.controlRef.SetMusic();
        Host.Do("wait 0.6");
        Assert.Equal(0, music.volume);

        // When the saved setting is music off, the toggle starts off and the source stays silent.
        Play.Start(false, 4, 0);
        Host.Do("wait 0.6");
        Assert.False(Play.Game.Music.isOn);
        Assert.Equal(0, GameControl.controlRef.controlRefSound.sourceMusic.volume);
    }

    [Fact]
    public void ExitSavesMusicBlocksAndHomeAndTheNextStartResumes()
    {
        Play.Start();
        Host.Do("right");
        Host.Do("exit");
        Assert.True(Engine.ended);
        // Info.txt holds a bool and two Int32 values, 1 + 4 + 4 = 9 bytes: music on, 4 held blocks
        // and distance 0.
        using (BinaryReader reader = new BinaryReader(File.OpenRead(Application.persistentDataPath + "/Info.txt")))
        {
            Assert.True(reader.ReadBoolean());
            Assert.Equal(4, reader.ReadInt32());
            Assert.Equal(0, reader.ReadInt32());
            Assert.Equal(9, reader.BaseStream.Length);
        }

        // A save of 7 blocks at distance 30 puts home at x 30 and the goal at 40.
        Play.Start(true, 7, 30);
        Assert.Equal("Blocks: 7", Play.Game.blockCount.text);
        Assert.Equal(30, Play.Game.home.x);
        Assert.Equal(40, Play.Game.goal.x);
    }

    [Fact]
    public void TallWaterRisesAndFallsAndTheEnvironmentDrifts()
    {
        InGame game = null;
        // The game is started again, up to 30 times at distance 100, until some water tile is
        // taller than one unit.
        for (int i = 0; i < 30 && (game == null || !game.waterGroup.Any(t => t.localScale.y > 1)); i++)
        {
            Play.Start(true, 4, 100);
            game = Play.Game;
        }
        Transform tile = game.waterGroup.First(t => t.localScale.y > 1);
        float high = tile.position.y;
        float x = game.Env.position.x;

        List<float> heights = new List<float>();
        // Each second the tile's drop below its first height is recorded. The drop is one unit
        // after the first second, always a whole number of units, and back to zero at least once,
        // while Env drifts one unit along x.
        for (int second = 0; second < 6; second++)
        {
            Host.Do("wait 1");
            heights.Add(high - tile.position.y);
        }
        Assert.Equal(1, heights[0], 3);
        Assert.All(heights, d => Assert.Equal(Math.Round(d), d, 3));
        Assert.Contains(heights, d => Math.Abs(d) < 0.001);
        Assert.Equal(1, Math.Abs(game.Env.position.x - x), 3);
    }
}

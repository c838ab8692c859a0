using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void StartLoadsScAfterTheLoadingTurnAndBuildsTheFirstLevel()
    {
        float before = Time.time;
        Play.Start();
        InGame game = Play.Game;

        Assert.Equal("Sc", Engine.scene);
        Assert.InRange(Time.time - before, 2.9f, 3.2f);
        Assert.Equal("Blocks: 4", game.blockCount.text);
        Assert.Equal("Distance: 0", game.distance.text);
        Assert.Equal(game.home, game.Player.position);
        Assert.True(Play.At("tmp", game.home - Vector3.up).GetComponent<CubeDamage>().start);
        Assert.Equal(10, game.goal.x);
        Assert.True(Play.At("tmp", game.goal - Vector3.up).GetComponent<CubeDamage>().end);
        Assert.Equal(6, Play.Tagged("delete").Length);
    }
}

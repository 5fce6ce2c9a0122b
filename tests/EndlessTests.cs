using UnityEngine;
using Xunit;

public class EndlessTests : GameTest
{
    [Fact]
    public void LandingUprightOnTheRightPlaneScoresAndScrolls()
    {
        Play(GameController.GameMode.ENDLESS);
        Vector3 right = Find("plane_right").transform.position;
        Land();
        Assert.Equal("1", TextOf("score"));
        Assert.Equal("1", TextOf("record"));
        Assert.Equal("101", TextOf("diamond"));
        Assert.Equal(101, Data.getDiamond());
        Assert.Equal(1, Count("[sound] success"));
        Assert.True(Shown("good"));
        Player.Run(2);
        Assert.False(Shown("good"));
        Assert.Equal(right.y, Find("plane_left").transform.position.y, 3);
        Assert.True(Find("plane_right").transform.localScale.x < 1);
    }
}

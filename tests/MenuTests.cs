using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheMainMenuWithItsMusic()
    {
        Play.Launch();
        Assert.True(Play.Active("MainMenu"));
        Assert.False(Play.Active("LevelSelection"));
        Assert.True(Play.Get<AudioSource>("Audio.mm").isPlaying);
    }
}

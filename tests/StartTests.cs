/*
 * Checks that a fresh player run opens on the title scene.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleLoads()
    {
        string output = new PlayerRun().run("wait 1", "screen", "quit");
        Assert.Contains("[scene] Scene_title", output);
    }
}

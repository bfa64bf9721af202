/*
 * Boots the game through one host twice, feeding each run a command script, and checks the scene
 * sequence and title texts in the first run's dump output.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void BootRunsThroughTheSplashToTheTitle()
    {
        using var host = new Host();
        // The wait covers the splash and the RootManagerEnd scene before the title appears; dump
        // then prints each scene and "path: text" line that the asserts below match.
        string output = host.Run("wait 6", "dump", "quit");
        Assert.Contains("scene: splash", output);
        Assert.Contains("scene: RootManagerEnd", output);
        Assert.Contains("scene: title2scene", output);
        Assert.Contains("TitleCanvas/Title_Panel/UiPanel/GameText: Game Version 1.0.0", output);
        Assert.Contains("TitleCanvas/Title_Panel/UiPanel/NewGame/Text: New Game", output);
        // The second start reads the systemdata.dat the first one wrote.
        Assert.Contains("SystemText: System Version 1.0.0", host.Run("wait 6", "dump", "quit"));
    }
}

/*
 * Runs the harness command reader through stage 1's first steps, checking the show output (stage,
 * upcoming codes with their keys, player height, sound). Unknown objects or commands are reported
 * with a question mark, and play goes on.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void CommandReaderPlaysTheFirstStepsOfStageOneAndShowsThem()
    {
        Play.Launch();
        var shown = Play.Run("click UIManager ButtonManager StartGame; show; right; right; right; right; left; show; click Nowhere X Y; jump");
        Assert.Contains("world 1 stage 1", shown);
        Assert.Contains("next 0:right 0:right 0:right 0:right 101:left", shown);
        Assert.Contains("player y 0.75", shown);
        Assert.Contains("sound: clip5 at 1", shown);
        Assert.Contains("? no active object Nowhere", shown);
        Assert.Contains("? unknown command jump", shown);
        Assert.Equal("play", MainMenuVariables.MenuState);
    }
}

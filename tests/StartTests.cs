using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsToTheMainMenuWithItsButtonsWired()
        {
            PlayerSession game = new PlayerSession().Run("wait 2", "show", "click Exit", "show");

            string[] screens = game.output.Split("\n\n");
            foreach (string button in new[] { "New Game", "Setting", "Mod", "Exit" })
            {
                Assert.Contains("LauncherPanel/ButtonLayOut/" + button + " | Button", screens[0]);
            }
            // With no save yet there is nothing to continue.
            Assert.DoesNotContain("/Continue | Button", screens[0]);
            // Exit quits: the player ends before the last command.
            Assert.Equal(0, game.exitCode);
            Assert.Single(game.output.Split("LauncherPanel/ButtonLayOut/Exit")[1..]);
        }
    }
}

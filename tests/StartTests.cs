using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsToTheMainMenuWithItsButtonsWired()
        {
            string data = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            Assert.NotNull(Player.Program.OpenScene0(data));
            EngineLoop.RunSeconds(3);

            Assert.True(UIManager.Instance().GetPanelActiveStatus<LauncherPanel>(FilePath.launcherPanel));
            string menu = HostInput.Show();
            foreach (string button in new[] { "New Game", "Setting", "Mod", "Exit" })
            {
                Assert.Contains("/" + button + " | Button", menu);
            }
            // With no save yet there is nothing to continue.
            Assert.DoesNotContain("/Continue | Button", menu);

            Assert.True(HostInput.Click("Exit"));
            EngineLoop.RunFrames(5);
            Assert.True(Application.quitRequested);
        }
    }
}

using System.IO;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreSavedAndAppliedAgainAtTheNextStart()
        {
            PlayerSession game = new PlayerSession().Run("wait 2", "click Setting",
                "click TextDropdown", "click Item 3: Japanese",
                "click MainAudioSlider", "key right", "key right",
                "click GameButton", "click ShowKeyWordToggle",
                "click KeyRebindButton", "click RemoveUnit", "key x",
                "click Continue", "show");

            Assert.DoesNotContain("ESCPanel", game.output.Split("\n\n")[0]);
            string system = File.ReadAllText(Path.Combine(game.dataPath, "Save", "Data", "system.json"));
            Assert.Contains("\"languageIndex\":3", system);
            Assert.Contains("\"mainAudioNum\":52", system);
            Assert.Contains("\"showKeyWord\":false", system);

            game.Run("wait 2", "click Setting", "show", "click GameButton", "show", "click KeyRebindButton", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("TextDropdown | Dropdown | Japanese", screens[0]);
            Assert.Contains("MainAudioSlider | Slider | value 52 of 0..100", screens[0]);
            Assert.Contains("ShowKeyWordToggle | Toggle | Show Keywords [off]", screens[1]);
            Assert.Contains("keyrebindObj/RemoveUnit | Button | X", screens[2]);
        }
    }
}

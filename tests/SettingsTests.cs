/*
 * Tests that settings persist across player processes. The first session changes the language,
 * volume, resolution, window mode, keyword toggle and a key binding, and system.json is checked on
 * disk. A second session on the same data folder then reads each setting back from the settings
 * screens. The last test calls ScreenManager directly in this process, with a faked display
 * resolution that is always restored afterwards.
 */
using System.IO;
using UnityEngine;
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
                "click AspectDropdown", "click Item 14: 1280x720", "click WindowToggle", "show",
                "click GameButton", "click ShowKeyWordToggle",
                "click KeyRebindButton", "click RemoveUnit", "key x",
                "click Continue", "show");

            string[] shown = game.output.Split("\n\n");
            // This screen is printed right after WindowToggle is clicked, before the Game tab is
            // opened.
            Assert.Matches(@"/FullScreenWindowToggle \| Toggle \| .*\[off\]", shown[0]);
            // Continue closes the settings, so the ESC panel is gone from the last screen.
            Assert.DoesNotContain("ESCPanel", shown[1]);
            string system = File.ReadAllText(Path.Combine(game.dataPath, "Save", "Data", "system.json"));
            Assert.Contains("\"languageIndex\":3", system);
            Assert.Contains("\"mainAudioNum\":52", system);
            Assert.Contains("\"showKeyWord\":false", system);

            // Run overwrites output, so the screens below come only from this second process.
            game.Run("wait 2", "click Setting", "show", "click GameButton", "show", "click KeyRebindButton", "show");

            string[] screens = game.output.Split("\n\n");
            // The dropdown shows the language's own name, which proves language index 3 was
            // reloaded from system.json.
            Assert.Contains("TextDropdown | Dropdown | 日本語", screens[0]);
            Assert.Contains("MainAudioSlider | Slider | value 52 of 0..100", screens[0]);
            Assert.Contains("AspectDropdown | Dropdown | 1280x720", screens[0]);
            Assert.Matches(@"/WindowToggle \| Toggle \| .*\[on\]", screens[0]);
            Assert.Contains("ShowKeyWordToggle | Toggle | キーワードを表示 [off]", screens[1]);
            Assert.Contains("keyrebindObj/RemoveUnit | Button | X", screens[2]);
        }

        [Fact]
        public void ChoosingALanguageTranslatesTheMainMenuAndEnglishTurnsItBack()
        {
            // The second dropdown item is labelled in Japanese because the menu is translated at
            // that point.
            PlayerSession game = new PlayerSession().Run("wait 2",
                "click Setting", "click TextDropdown", "click Item 3: Japanese", "click Continue", "show",
                "click Setting", "click TextDropdown", "click Item 1: 英語", "click Continue", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("LauncherPanel/ButtonLayOut/New Game | Button | ニューゲーム", screens[0]);
            Assert.Contains("LauncherPanel/ButtonLayOut/Setting | Button | 設定", screens[0]);
            Assert.Contains("LauncherPanel/ButtonLayOut/New Game | Button | New Game", screens[1]);
            Assert.Contains("LauncherPanel/ButtonLayOut/Setting | Button | Settings", screens[1]);
        }

        [Fact]
        public void AListedFullScreenSizeIsKeptWhenTheDisplaysModeIsNotListed()
        {
            // In full screen, a display mode the list lacks (2560x1664) is the size at the start
            // only: a listed size chosen afterwards (index 14, 1280x720) stays chosen.
            Fixtures.FreshEngine();
            Resolution display = Screen.currentResolution;
            // The display resolution is replaced before Init so that Init reads an unlisted mode.
            // The finally block restores it for other tests.
            Screen.currentResolution = new Resolution { width = 2560, height = 1664, refreshRate = 60 };
            try
            {
                // Full-screen-window mode has to be set before Init, because this case depends on
                // it.
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                ScreenManager screens = new ScreenManager();
                screens.Init();
                screens.SetResolution(14);
                Assert.Equal((1280, 720), (Screen.width, Screen.height));
            }
            finally
            {
                Screen.currentResolution = display;
            }
        }
    }
}

/*
 * Drives custom mode end to end through the running game. A fresh save clicking the mode only gets
 * a tip naming the unlock level. Once the save's totalLV is raised to 30, a new session opens the
 * panel, changes a toggle, the starting coins and the enemy order, and saves them. It then starts
 * a run. Results are checked on the printed screens, split on blank lines, and in the save file
 * and the run's wantedProcess.json, with whitespace stripped before the JSON is matched.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class CustomModeTests
    {
        [Fact]
        public void CustomModeOpensAtItsLevelEditsAndSavesItsRulesAndStartsARun()
        {
            PlayerSession game = PlayerSession.WithNewSave();
            // Path of the save data file, kept so the saved rules can be read after the later
            // sessions.
            string datas = game.saveFile;

            // Below the unlock level the button only tells the level it needs.
            game = new PlayerSession(game.dataPath).Run("wait 2", "click CusMod", "show", "quit");
            Assert.Contains("TipsPanelNoTitle/Des | Text | Custom mode unlocks at LV 30", game.output);

            // A player who has levelled up to 30 opens it.
            game.ChangeSave(save => save["totalLV"] = 30);
            // Two right-arrow presses on the coin slider take the starting coins from 12 to 14.
            // The fourth enemy phase is moved one place left before Save Rules.
            game = new PlayerSession(game.dataPath).Run("wait 2", "click CusMod", "wait 1", "show",
                "click No battle events", "click InitCoinSlider", "key right", "key right",
                "click EnemyPhaseForCusMod(Clone)/buttonExtension#4", "click Move left", "click Save Rules", "show",
                "click Start", "wait 2", "click Close", "click Vanguard", "click PilotPanel_0/SelectButton", "show",
                "click ShipSelectPanel/rightContent/Start", "wait 8", "click Got it", "wait 3", "show", "quit");

            // Screens 0 and 1 are the panel before and after the edits, 2 is the ship selection,
            // and 3 is the first bounty of the custom run.
            string[] screens = game.output.Split("\n\n");
            Assert.Contains("CusModPanel/Title | Text | Custom Mode", screens[0]);
            Assert.Contains("CusModPanel/Rules/NoBEToggle | Toggle | No battle events [off]", screens[0]);
            Assert.Contains("CusModPanel/Values/InitCoinRow/InitCoinText | Text | Starting coins 12", screens[0]);
            Assert.Contains("CusModPanel/Values/EnemyHPRow/EnemyHPSlider | Slider | value 100 of 75..200", screens[0]);
            Assert.Contains("CusModPanel/Rules/NoBEToggle | Toggle | No battle events [on]", screens[1]);
            Assert.Contains("CusModPanel/Values/InitCoinRow/InitCoinText | Text | Starting coins 14", screens[1]);
            Assert.Contains("TipsPanelNoTitle/Des | Text | Custom rules saved", screens[1]);
            // The saved rules: the boss moved before the elite.
            string saved = Regex.Replace(File.ReadAllText(datas), "\\s", "");
            Assert.Contains("\"noBE\":true", saved);
            Assert.Contains("\"initCoin\":14", saved);
            Assert.Contains("\"enemyOrder\":[0,0,2,1]", saved);
            // Start goes on to the ship selection, and its start to a custom run under these rules.
            Assert.Contains("ShipSelectPanel/rightContent/Start | Button | Start", screens[2]);
            Assert.Contains("WantedPanel/EnterBattle | Button | Enter Battle", screens[3]);
            Assert.Contains("BannerPanel/center/CusMod/Label | Text | Custom Mode", screens[3]);
            // The run's own file repeats the rules, so they reach the run and not only the panel.
            string run = Regex.Replace(File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json")), "\\s", "");
            Assert.Contains("\"isCusMod\":true", run);
            Assert.Contains("\"noBE\":true", run);
            Assert.Contains("\"initCoin\":14", run);
        }
    }
}

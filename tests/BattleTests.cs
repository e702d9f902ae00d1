using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        private const string cannon = "Ship/7/Name/Body/ShipUnit/11001/Name/Button";
        private const string cannon2 = cannon + "#2";
        private const string support = "Ship/7/Name/Body/ShipUnit/12001/Name/Button";

        private static string Drag(string core, string unit)
        {
            return "drag \"" + core + "\" \"" + unit + "\"";
        }

        [Fact]
        public void TheFirstBattleIsPlayedToAWin()
        {
            PlayerSession game = new PlayerSession().Run(
                "wait 2", "click New Game", "click Slot_0", "click Confirm", "wait 2", "click Close",
                "click Vanguard", "click Start", "wait 8", "click Got it", "wait 2", "click Got it", "click Got it",
                "click Enter Battle", "wait 3", "show",
                Drag("2White", cannon), Drag("2White", cannon2), Drag("3White", cannon), Drag("4White", cannon2), "show",
                "click Next", "show",
                "key space", "wait 10", "show",
                "click Next", "click Part3",
                Drag("3White", cannon), Drag("3White", cannon2), Drag("2Purple", support), "key space", "wait 10",
                Drag("3White", cannon), Drag("2Blue", cannon2), Drag("2Blue", cannon2), "key space", "wait 10",
                Drag("5White", cannon), Drag("4White", cannon2), Drag("3Purple", support), "key space", "wait 10", "show");

            string[] screens = game.output.Split("\n\n");
            // The tutorial battle deals four White cores and hides End Turn until all are loaded.
            Assert.Contains("PowerRoot/2White | Button | 2", screens[0]);
            Assert.Contains("PowerRoot/4White | Button | 4", screens[0]);
            Assert.Contains("BattlePanel/Round | Text | Turn 1", screens[0]);
            Assert.Matches(@"EnemyShip/\d+/Name/ShipCanvas/HPBarPanel\(Clone\)/HPText \| Text \| 20/20", screens[0]);
            Assert.DoesNotContain("EndTurnButton", screens[0]);
            // Loaded, the cores sit in the cannons' slots and the tutorial explains firing.
            Assert.DoesNotContain("PowerRoot/", screens[1]);
            Assert.Contains("Ship/7/Name/Body/ShipUnit/11001/Name/slotBase/UnitSlot(Clone)/textMesh#4 | Text | 4", screens[1]);
            Assert.Contains("Tutorial_Battle_01/content/Page0/Panel/Next | Button | Next", screens[1]);
            Assert.Contains("BattlePanel/EndTurnButton | Button | End Turn", screens[2]);
            // Space ends the turn: the rows fire, the enemy acts and the next turn begins.
            Assert.Contains("BattlePanel/Round | Text | Turn 2", screens[3]);
            int hp = int.Parse(Regex.Match(screens[3], @"EnemyShip/\d+/Name/ShipCanvas/HPBarPanel\(Clone\)/HPText \| Text \| (\d+)/20").Groups[1].Value);
            Assert.InRange(hp, 1, 19);
            Assert.Contains("Tutorial_Battle_01/content/Page1/Panel/Next | Button | Next", screens[3]);
            // Three more turns of the tutorial's hands win the battle; the rewards follow.
            Assert.DoesNotContain("BattlePanel", screens[4]);
            Assert.DoesNotContain("EnemyShip/", screens[4]);
            Assert.Contains("Canvas/Middle/BountyPanel/", screens[4]);
        }

        /// <summary>A player at LV 4 takes the Shifter: hovering its charge pips beside the hull bar tells the charges left.</summary>
        [Fact]
        public void TheShiftersExchangeCellTellsItsCharges()
        {
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(save =>
            {
                save["totalLV"] = 4;
                PlayerSession.FinishTutorials(save);
            });

            game = new PlayerSession(game.dataPath).Run("wait 2", "click Continue", "wait 2", "click Close",
                "click Shifter", "click PilotPanel_0/SelectButton", "click Start", "wait 5", "click Enter Battle", "wait 3",
                "show", "hover Ship/77/Name/ShipCanvas/HPBarPanel(Clone)/ExchangeCellBase(Clone)", "show");

            string[] screens = game.output.Split("\n\n");
            // One cell, the one the ship's skill made, and no other one left unset beside it.
            Assert.Single(Regex.Matches(screens[0], @"Ship/77/Name/ShipCanvas/HPBarPanel\(Clone\)/exchangeCell", RegexOptions.IgnoreCase));
            Assert.Contains("ItemTipsCommon(Clone)/nameText | Text | Exchange", screens[1]);
            Assert.Contains("| Text | Swap two units' places. Exchanges left: 1/1", screens[1]);
            Assert.DoesNotContain("Exception", game.errors + game.output);
        }
    }
}

/*
 * Opens the bounty shop in a run started past the tutorials, clicks all four unit cells and closes
 * the shop. It then checks the three shown screens against a replay of the purchases from the
 * listed prices, and checks that the saved item file holds one unit per purchase.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void BuyingUnitsSpendsTheirPricesAndPutsThemInTheInventory()
        {
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials(
                "click Bounty Shop", "click Browse the goods.", "show",
                "click UnitCell_0/Image", "click UnitCell_1/Image", "click UnitCell_2/Image", "click UnitCell_3/Image",
                "wait 2", "show", "click ShopPanel/Close", "show");

            // Each "show" prints one screen and screens are split on blank lines, so the three
            // parts are before buying, after the four clicks, and after closing.
            string[] screens = game.output.Split("\n\n");
            Assert.Contains("/coinText | Text | 12\n", screens[0]);
            Assert.DoesNotContain("ItemCell(Clone)", screens[0]);
            // The shelves are drawn from the run's seed; each unit is bought while the coins last.
            int coins = 12;
            int bought = 0;
            for (int i = 0; i < 4; i++)
            {
                // The price is read from the cell's "N coins" label before any purchase; with
                // prices 5, 8, 4, 3 the loop buys 5 (7 left), skips 8, buys 4 (3 left) and buys 3
                // (0 left), so three are bought.
                int price = int.Parse(Regex.Match(screens[0], "ShopPanel/UnitCell_" + i + @"/Image \| Button \| (\d+) coins").Groups[1].Value);
                if (price <= coins)
                {
                    coins -= price;
                    bought++;
                    Assert.Contains("ShopPanel/UnitCell_" + i + "/Image/Price | Text | Sold", screens[1]);
                }
                else
                {
                    Assert.Contains("ShopPanel/UnitCell_" + i + "/Image | Button | " + price + " coins", screens[1]);
                }
            }
            Assert.Contains("/coinText | Text | " + coins + "\n", screens[1]);
            // The pattern allows an optional "#n" suffix, so every bought unit's cell is counted.
            Assert.Equal(bought, Regex.Matches(screens[1], @"InventoryPanel/(Cannon|Support)Content/ItemCell\(Clone\)/ImageButton(#\d+)? \| Button").Count);

            // Leaving the shop ends the bounty event and saves the run with the units in the bag.
            Assert.DoesNotContain("ShopPanel", screens[2]);
            Assert.DoesNotContain("| Button | Bounty Shop", screens[2]);
            // Each bought unit is one "unitData" entry in the saved item file.
            string items = File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "item.json"));
            Assert.Equal(bought, Regex.Matches(items, "\"unitData\"").Count);
        }
    }
}

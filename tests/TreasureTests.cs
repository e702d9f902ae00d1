using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class TreasureTests
    {
        [Fact]
        public void ATreasureBoughtJoinsTheBannerAndTheSavedTreasures()
        {
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials(
                "click Bounty Shop", "click Browse the goods.", "show",
                "click TreasureCell_0/Image", "click TreasureCell_1/Image", "click TreasureCell_2/Image",
                "wait 2", "show", "click ShopPanel/Close", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Matches(@"ShopPanel/TreasureCell_0/Image \| Button \| \d+ coins", screens[0]);
            Assert.DoesNotMatch(@"BannerPanel/.*TreasureCell\(Clone\)", screens[0]);
            // What the coins (and the coins a treasure may give on pickup) paid for is sold, held on
            // the banner, and saved with the run when the shop is left.
            int sold = Regex.Matches(screens[1], @"ShopPanel/TreasureCell_\d/Image/Price \| Text \| Sold").Count;
            Assert.Equal(sold, Regex.Matches(screens[1], @"BannerPanel/.*TreasureCell\(Clone\)/Image(#\d+)? \| Selectable").Count);
            string treasures = File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "treasure.json"));
            Assert.Equal(sold, Regex.Matches(treasures, "\"treasureID\"").Count);
            Assert.Equal(sold, Regex.Matches(screens[2], @"BannerPanel/.*TreasureCell\(Clone\)/Image(#\d+)? \| Selectable").Count);
        }
    }
}

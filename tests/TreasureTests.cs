using System.IO;
using Tool.Database;
using Xunit;

namespace Tests
{
    public class TreasureTests
    {
        [Fact]
        public void ATreasureBoughtJoinsTheBannerAndTheSavedTreasures()
        {
            // The seeded run's shop holds Spare Plating (1003) for 10 of the 12 starting coins.
            PlayerSession game = BountyLoopTests.StartSeededRun();
            game.Run("wait 2", "click Continue", "wait 3", "click Bounty Shop", "click Browse the goods.",
                "hover TreasureCell_1/Image", "show", "click TreasureCell_1/Image", "wait 2",
                "hover BannerPanel/TreasureCell(Clone)/Image", "show", "click ShopPanel/Close", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("ShopPanel/TreasureCell_1/Image | Button | 10 coins", screens[0]);
            Assert.Contains("ItemTips(Clone)/nameTextLean | Text | Spare Plating", screens[0]);
            Assert.Contains("/coinText | Text | 12\n", screens[0]);
            Assert.DoesNotContain("BannerPanel/TreasureCell(Clone)", screens[0]);
            // The coins pay for it, it is sold and held on the banner, and saved when the shop is left.
            Assert.Contains("ShopPanel/TreasureCell_1/Image/Price | Text | Sold", screens[1]);
            Assert.Contains("/coinText | Text | 2\n", screens[1]);
            Assert.Contains("ItemTips(Clone)/nameTextLean | Text | Spare Plating", screens[1]);
            Assert.Contains("BannerPanel/TreasureCell(Clone)/Image | Selectable", screens[2]);
            string treasures = File.ReadAllText(Path.Combine(game.dataPath, "Save", "0", "Save", "treasure.json"));
            Assert.Contains("\"treasureID\":1003", treasures);
        }

        [Fact]
        public void TwoDoubleStartsGainedAndRemovedLeaveNoDoubleStart()
        {
            // Double start is on while any copy is held: two copies give it once, and removing
            // both takes it away again.
            Fixtures.FreshEngine();
            ItemManager items = Singleton<ItemManager>.Instance();
            DefineValue before = Define.defineValue;
            Define.defineValue = new DefineValue();
            DataTreasure doubleStart = new DataTreasure { ID = 999002, Args = new int[0], SkillPath = "Skills/Treasures/" + nameof(TS_DoubleStart) };
            try
            {
                items.AddTreasure(doubleStart);
                items.AddTreasure(doubleStart);
                Assert.Equal(1, Define.defineValue.doubleStartTimes);
                items.RemoveTreasure(items.treasures[^1]);
                items.RemoveTreasure(items.treasures[^1]);
                Assert.Equal(0, Define.defineValue.doubleStartTimes);
            }
            finally
            {
                items.ClearTreasure();
                Define.defineValue = before;
            }
        }
    }
}

/*
 * Tests four pieces of the game's rules on their own: a generic grid that maps world points to
 * cells and tells listeners of writes, ship 7's cell states and load limit as built from its
 * asset, the stepping and merging of core colours, and the markup that colours keywords.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The ship grid (GridMap, ShipCell and the load limit), core colours (PowerColors) and keyword
    /// markup (KeyWord).
    /// </summary>
    public class GridAndColourTests
    {
        [Fact]
        public void AGridMapsWorldPointsToCellsAndIgnoresWritesOutside()
        {
            // A 4 by 3 grid of 2-unit cells with its corner at (-1,-1); each cell starts holding
            // its own "x,y", so a read shows which cell a point hits.
            GridMap<string> grid = new GridMap<string>(4, 3, 2f, new Vector3(-1, -1, 0), (g, c) => c.x + "," + c.y);
            List<string> changed = new List<string>();
            grid.AddListener(e => changed.Add(e.x + "," + e.y));

            // (2.9, 3.5) is (3.9, 4.5) from the origin, (1.95, 2.25) in cells, so cell 1,2.
            Assert.Equal("1,2", grid.GetContent(new Vector3(2.9f, 3.5f, 0)));
            // Left of the origin is outside, not the first column.
            grid.GetXY(new Vector3(-1.5f, 0, 0), out int x, out int y);
            // -1.5 is 0.5 left of the origin, -0.25 cells, which floors to -1 instead of
            // truncating to 0.
            Assert.Equal(-1, x);
            Assert.Null(grid.GetContent(new Vector3(-1.5f, 0, 0)));
            // A cell's world position is its corner nearest the origin, not its centre: (3*2-1,
            // 1*2-1) = (5, 1).
            Assert.Equal(new Vector3(5, 1, 0), grid.GetWorldPosition(3, 1));

            // x 4 is one past the last column, so this write is dropped and raises no event; the
            // listener list ends up holding only the in-range write.
            grid.SetContent(4, 0, "outside");
            grid.SetContent(3, 2, "corner");
            Assert.Equal("corner", grid.GetContent(3, 2));
            Assert.Equal(new[] { "3,2" }, changed.ToArray());
        }

        [Fact]
        public void AShipsCellsFollowItsLayoutAndItsLoadLimit()
        {
            PlayerShipAsset asset = Singleton<ResourcesManager>.Instance().Load<PlayerShipAsset>("ScriptableAssets/ShipAssets/Ship_7");
            PlayerShipData ship = new PlayerShipData(7);
            List<ShipCell> equipped = ship.GetEquipedShipCells();
            int load = 0;
            // coors and shipCellAssets are parallel lists, so index i pairs a cell's coordinates
            // with its unit ID.
            for (int i = 0; i < asset.coors.Count; i++)
            {
                ShipCell cell = ship.FindShipCellByCoor(asset.coors[i].x, asset.coors[i].y);
                int unitID = asset.shipCellAssets[i].unitID;
                // unitID -1 marks no cell, 0 an empty cell and anything above 0 the unit fitted at
                // start.
                Assert.Equal(unitID == -1 ? ShipCellStatus.None : unitID == 0 ? ShipCellStatus.Empty : ShipCellStatus.Equipped, cell.shipCellStatus);
                Assert.Equal(unitID > 0 ? unitID : 0, cell.unitData == null ? 0 : cell.unitData.id);
                if (unitID > 0)
                {
                    load += cell.unitData.GetEquiptLimit();
                }
            }
            Assert.Equal(load, ship.GetShipUnitsEquiptLimits());
            // Out of battle no cell holds a controller: every usable cell can take a unit.
            Assert.Equal(asset.shipCellAssets.FindAll(c => c.unitID != -1).Count, ship.GetEmptyShipCells().Count);

            ShipCell empty = ship.GetEmptyShipCells().Find(c => c.shipCellStatus == ShipCellStatus.Empty);
            UnitData unit = new UnitData(11001, 1);
            // One below what the new unit needs, so the check fails and EquipShipUnit leaves the
            // cell empty.
            ship.shipLoadLimit = load + unit.GetEquiptLimit() - 1;
            Assert.False(empty.CheckEquipable(unit));
            empty.EquipShipUnit(unit);
            Assert.Equal(ShipCellStatus.Empty, empty.shipCellStatus);
            // Swapping counts only the difference, so a same-load swap fits in a full ship.
            Assert.True(equipped[0].CheckEquipable(unit));

            // Raised by one, the limit is met exactly and the same call now fits the unit.
            ship.shipLoadLimit = load + unit.GetEquiptLimit();
            empty.EquipShipUnit(unit);
            Assert.Equal(ShipCellStatus.Equipped, empty.shipCellStatus);
            Assert.True(ship.CheckUnitIsEquipted(unit));
        }

        [Fact]
        public void CoreColoursHoldEachColourOnceAndStepWithinWhiteToPurple()
        {
            PowerColors colors = new PowerColors(PowerColor.White, PowerColor.None, PowerColor.White);
            Assert.Equal(new[] { PowerColor.White }, colors.colorList.ToArray());
            Assert.True(colors.AddColor(new PowerColors(PowerColor.Purple)));
            Assert.False(colors.AddColor(PowerColor.Purple));
            Assert.Equal(PowerColorsFlag.PurpleWhite, colors.GetPowerColorsFlag());
            Assert.Equal(PowerColor.Purple, colors.GetHighestColor());

            // Up: White to Blue, Purple stays. Down: Purple to Blue, White stays.
            Assert.True(colors.GetNewColorUp().EqualColors(new PowerColors(PowerColor.Blue, PowerColor.Purple, PowerColor.None)));
            Assert.True(colors.GetNewColorDown().EqualColors(new PowerColors(PowerColor.Blue, PowerColor.White, PowerColor.None)));
            // Blue steps up to Purple, which is already held, so the two merge into a single
            // Purple.
            Assert.True(new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.None).GetNewColorUp().EqualColor(PowerColor.Purple));

            Assert.True(colors.SetColorTo(PowerColor.Purple, PowerColor.Blue));
            Assert.Equal(PowerColorsFlag.BlueWhite, colors.GetPowerColorsFlag());
            // After the swap the colours are Blue and White, so there is no Purple left to change.
            Assert.False(colors.SetColorTo(PowerColor.Purple, PowerColor.White));
            // Single colours sort before mixes.
            Assert.True(new PowerColors(PowerColor.Purple).CompareTo(colors) < 0);
        }

        [Fact]
        public void KeywordMarkupTurnsIntoTheKeywordsColour()
        {
            Fixtures.FreshEngine();
            // English is loaded and made current before any keyword call, since the names asserted
            // below are its texts.
            LeanLocalization localization = new GameObject("LeanLocalization").AddComponent<LeanLocalization>();
            localization.AddLanguage("English");
            localization.AddSource("English", Resources.Load<TextAsset>("Localization/English"));
            localization.DefaultLanguage = "English";
            LeanLocalization.SetCurrentLanguageAll("English");

            Assert.Equal("Power", KeyWord.GetName("KeyWord/1"));
            // Each *word* pair becomes the keyword's name inside the colour tag, and a repeated
            // keyword is replaced every time.
            Assert.Equal("Gain <color=#FFD34D>Power</color>, then <color=#FFD34D>Shield</color> and <color=#FFD34D>Power</color>.",
                KeyWord.ReplaceKeyWord("Gain *Power*, then *Shield* and *Power*."));
            Assert.Equal("Power without marks", KeyWord.ReplaceKeyWord("Power without marks"));
        }
    }
}

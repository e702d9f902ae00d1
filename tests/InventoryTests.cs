using Xunit;

namespace Tests
{
    public class InventoryTests
    {
        [Fact]
        public void AUnitTakenOffTheShipGoesToTheBagAndDraggingItOntoAShipCellEquipsIt()
        {
            PlayerSession game = EncounterEventTests.StartRunPastTheTutorials(
                "show", "click 12001/Name/Button", "key delete", "show",
                "drag ItemCell(Clone)/ImageButton Cell(Clone)", "show");

            string[] screens = game.output.Split("\n\n");
            const string refitUnit = "Ship(Clone)/Body/ShipUnit/12001/Name/Button | Button";
            Assert.Contains(refitUnit, screens[0]);
            Assert.DoesNotContain("ItemCell(Clone)", screens[0]);
            // Picked up and removed, the support unit leaves the ship for the bag.
            Assert.DoesNotContain(refitUnit, screens[1]);
            Assert.Contains("InventoryPanel/SupportContent/ItemCell(Clone)/ImageButton | Button", screens[1]);
            // Dropped on an empty ship cell, it is equipped again and the bag is empty.
            Assert.Contains(refitUnit, screens[2]);
            Assert.DoesNotContain("ItemCell(Clone)", screens[2]);
        }
    }
}

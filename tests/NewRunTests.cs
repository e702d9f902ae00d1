using System.IO;
using Xunit;

namespace Tests
{
    public class NewRunTests
    {
        [Fact]
        public void ASaveSlotOpensTheShipSelectWithItsPilotOffer()
        {
            PlayerSession game = new PlayerSession().Run("wait 2", "click New Game", "show", "click Slot_0", "show",
                "click Confirm", "wait 2", "show", "click Vanguard", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("SaveDataPanel/SaveData_0/Slot_0 | Button | Empty Slot", screens[0]);
            Assert.Contains("SaveDataRenamePanel/Input | InputField | \"SaveData_0\"", screens[1]);
            Assert.Contains("SaveDataRenamePanel/Confirm | Button | Confirm", screens[1]);
            // The save is made and the ship selection opens: the first ship is free, the others locked.
            Assert.Contains("ShipSelectPanel/selectGroup/ShipSelectButton(Clone) | Button | Vanguard", screens[2]);
            Assert.Contains("| Text | Unlocks at LV 2", screens[2]);
            Assert.Contains("ShipSelectPanel/Start | Button | Start", screens[2]);
            Assert.Contains("\"playerName\":\"SaveData_0\"", File.ReadAllText(Path.Combine(game.dataPath, "Save", "Data", "datas.json")).Replace(" ", ""));
            // Picking the ship offers its pilot with the pilot's talent.
            Assert.Contains("ShipSelectPanel/TalentPanel/PilotPanel_0/Name | Text | Ada", screens[3]);
            Assert.Contains("| Text | Steady Hand", screens[3]);
            Assert.Contains("ShipSelectPanel/RollButton | Button | Roll 5", screens[3]);
        }
    }
}

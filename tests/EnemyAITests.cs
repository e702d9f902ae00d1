using System.IO;
using Xunit;

namespace Tests
{
    public class EnemyAITests
    {
        private const string enemy = "EnemyShip/112/Name/";
        private const string moveUp = "Ship/7/Name/ShipCanvas/HPBarPanel(Clone)/BarRightContent/ShipBaseMoveCell(Clone)/Content/MoveUp";

        [Fact]
        public void TheEliteYellsAtAMoveAndFiresItsCannonsInTurn()
        {
            // A seeded run of Vanguard whose second bounty is won: the next target is the elite 112,
            // whose layout names AIC_BanMove.
            PlayerSession game = PlayerSession.WithNewSave().ChangeSave(save =>
            {
                PlayerSession.FinishTutorials(save);
                save["totalLV"] = 1;
            });
            game.Run("wait 2", "click Continue", "wait 2", "click Vanguard", "click SeedButton", "click SetSeedPanel/Input",
                "key LOOPTEST00C00000", "click SetSeedPanel/Confirm", "click Start", "wait 5", "quit");
            string process = Path.Combine(game.dataPath, "Save", "0", "Save", "wantedProcess.json");
            File.WriteAllText(process, File.ReadAllText(process).Replace("\"battleOver\":0", "\"battleOver\":1")
                .Replace("\"currentSmallPhase\":0", "\"currentSmallPhase\":1"));

            game.Run("wait 2", "click Continue", "wait 3", "click BountyCell(Clone)#1", "click BountyCell(Clone)#1",
                "click BountyCell(Clone)#1", "wait 2", "click ChoicePanel/Skip", "wait 3", "click Continue", "click Confirm", "wait 5",
                "show", "click Enter Battle", "wait 6", "click " + moveUp, "show", "key space", "wait 10", "show");

            string[] screens = game.output.Split("\n\n");
            Assert.Contains("WantedPanel/CrimeName | Text | Captain 112", screens[0]);
            // The player's move draws the elite's yell; its cannons hold the cores of its first turn.
            Assert.Contains("Canvas/Top/BannerPanel/left/Move/moveText | Text | 2/3", screens[1]);
            Assert.Matches("MonsterYell\\(Clone\\)/Yell \\| Text \\| (Stay where you are\\.|Moving won't save you\\.)", screens[1]);
            Assert.Contains(enemy + "Body/ShipUnit/91001/Name/slotBase/UnitSlot(Clone)/textMesh | Text | 2", screens[1]);
            Assert.Contains(enemy + "Body/ShipUnit/91001/Name/slotBase/UnitSlot(Clone)/textMesh#3 | Text | 4", screens[1]);
            // Its turn fires them at the ship, signals its next move and loads the next cores.
            Assert.Contains("BattlePanel/Round | Text | Turn 2", screens[2]);
            Assert.Contains("Ship/7/Name/ShipCanvas/HPBarPanel(Clone)/HPText | Text | 25/30", screens[2]);
            Assert.Contains(enemy + "ShipCanvas/HPBarPanel(Clone)/noticeCell/Image/selectable | Selectable", screens[2]);
            Assert.Contains(enemy + "Body/ShipUnit/91001/Name/slotBase/UnitSlot(Clone)/textMesh | Text | 3", screens[2]);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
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
            PlayerSession game = BountyLoopTests.StartSeededRun();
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

        private static AIPower Power(int power)
        {
            return new AIPower(new List<AIPowerData> { new AIPowerData(power, PowerColor.White) });
        }

        [Fact]
        public void AnInsertedOrReplacingPowerIsLoadedNextAndUndoneOnceLoaded()
        {
            AISequence sequence = new AISequence();
            AIController ai = new AIController();
            ai.Init(null, null, sequence);
            EnemyShipUnitController cannon = new GameObject("Cannon").AddComponent<EnemyShipUnitController>();
            EnemyShipUnitController armour = new GameObject("Armour").AddComponent<EnemyShipUnitController>();
            AIPower first = Power(1), second = Power(2), extra = Power(5);
            sequence.AddAISequence(cannon, new AIProcess(new List<AIPower> { first, second }, 0, false));
            sequence.AddAISequence(armour, new AIProcess(null, 1, false));
            AIProcess process = ai.GetAIProcess(cannon);

            // Inserted: loaded this turn, then taken out so the cannon's own powers keep their turns.
            ai.InsertNextAIPowers(cannon, extra);
            Assert.Same(extra, process.AIPowers[process.process % process.AIPowers.Count]);
            process.process++;
            extra.loadCallback();
            Assert.Equal(new[] { first, second }, process.AIPowers);
            Assert.Same(first, process.AIPowers[process.process % process.AIPowers.Count]);

            // Replacing: the next power is swapped for this turn only.
            ai.ReplaceNextAIPowers(cannon, extra);
            Assert.Equal(new[] { extra, second }, process.AIPowers);
            process.process++;
            extra.loadCallback();
            Assert.Equal(new[] { first, second }, process.AIPowers);

            // Reordered, the armour acts before the cannon.
            ai.ReOrderAIProcess(cannon, 2);
            Assert.Equal(new[] { armour, cannon }, sequence.sequnce.Keys.ToArray());
            ai.RemoveListener();
        }
    }
}

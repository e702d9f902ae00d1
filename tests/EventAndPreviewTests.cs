/*
 * Exercises, in process, the shared EventCenter singleton, DynamicValue listeners that change a
 * value before it is applied, and PreviewManager's start and end of previews over the live and
 * preview state of ships, slots, power containers and treasures. Each test registers its own
 * listeners on the singletons and removes them afterwards, mostly in finally blocks, because the
 * singletons outlive a test and a leftover listener would run during later ones. Tests that build
 * a ship go through Fixtures, which resets the engine first, and they reset it again at the end.
 * The preview tests also end any open preview in finally, so the next test does not start inside
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The event bus (EventCenter), values that listeners may change in place (DynamicValue), and
    /// "preview before commit" (PreviewManager over the live and preview state).
    /// </summary>
    public class EventAndPreviewTests
    {
        [Fact]
        public void ListenersRunInOrderUntilRemovedAndEachArityIsItsOwnEvent()
        {
            // Listeners are stored by event name and by arity, so the one-int and two-int
            // listeners below can share the name "RuleTest" without ever meeting.
            EventCenter events = Singleton<EventCenter>.Instance();
            List<string> calls = new List<string>();
            UnityAction<int> first = n => calls.Add("first " + n);
            UnityAction<int> second = n => calls.Add("second " + n);
            UnityAction<int, int> pair = (a, b) => calls.Add("pair " + a + b);
            events.AddEventListener("RuleTest", first);
            events.AddEventListener("RuleTest", second);
            events.AddEventListener("RuleTest", pair);

            // Trace: trigger 1 calls first, then second, in the order they were added. After first
            // is removed, trigger 2 calls only second. The two-argument trigger calls only pair,
            // which gives "pair 34" by string concatenation. Once both are removed, triggers 5 and
            // 6,7 add nothing.
            events.EventTrigger("RuleTest", 1);
            events.RemoveEventListener("RuleTest", first);
            events.EventTrigger("RuleTest", 2);
            events.EventTrigger("RuleTest", 3, 4);
            events.RemoveEventListener("RuleTest", second);
            events.RemoveEventListener("RuleTest", pair);
            events.EventTrigger("RuleTest", 5);
            events.EventTrigger("RuleTest", 6, 7);
            // Nobody listens: nothing happens.
            events.EventTrigger("RuleTestNobody", 8);

            Assert.Equal(new[] { "first 1", "second 1", "second 2", "pair 34" }, calls.ToArray());
        }

        [Fact]
        public void CoroutineListenersRunOneAfterAnother()
        {
            EventCenter events = Singleton<EventCenter>.Instance();
            List<string> calls = new List<string>();
            // Slow yields once between its two entries. If EventTriggerCo started quick without
            // waiting for slow, "quick 9" would land between "slow starts 9" and "slow ends 9".
            IEnumerator Slow(int n)
            {
                calls.Add("slow starts " + n);
                yield return null;
                calls.Add("slow ends " + n);
            }
            IEnumerator Quick(int n)
            {
                calls.Add("quick " + n);
                yield break;
            }
            CoroutineDelegate<int> slow = Slow;
            CoroutineDelegate<int> quick = Quick;
            events.AddEventListener("RuleTestCo", slow);
            events.AddEventListener("RuleTestCo", quick);

            // Run as Unity runs nested coroutines: depth first.
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            // The loop steps the top enumerator. A nested IEnumerator it yields is pushed and run
            // to its end before the outer one moves on. Any other yielded value, such as Slow's
            // null, just lets the loop step again. This is how the expected order checks that each
            // listener's coroutine finishes before the next one starts.
            stack.Push(events.EventTriggerCo("RuleTestCo", 9));
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                }
            }
            events.RemoveEventListener("RuleTestCo", slow);
            events.RemoveEventListener("RuleTestCo", quick);

            Assert.Equal(new[] { "slow starts 9", "slow ends 9", "quick 9" }, calls.ToArray());
        }

        [Fact]
        public void BattleDamagePassesThroughItsListenersAndAPreviewOnlyTouchesItsCopy()
        {
            EventCenter events = Singleton<EventCenter>.Instance();
            ShipData ship = new ShipData();
            ship.maxHP = 20;
            ship.currentHP = 20;
            // A shield-like listener takes 2 off every hit before it lands.
            UnityAction<ShipData, DynamicValue<int>> armour = (s, damage) => damage.Value -= 2;
            int reported = 0;
            UnityAction<ShipData, DynamicValue<int>> damaged = (s, damage) => reported = damage.Value;
            // hpDamagePre hands listeners the damage as a DynamicValue before it lands; hpDamaged
            // reports the amount after those listeners have changed it.
            events.AddEventListener(EventName.hpDamagePre, armour);
            events.AddEventListener(EventName.hpDamaged, damaged);
            try
            {
                // Worked numbers: a hit of 7 passes through armour, which lowers it to 5. HP goes
                // from 20 to 15, hpDamaged sees 5, and the call returns the 5 actually dealt.
                Assert.Equal(5, ship.SetHP_Battle(-7));
                Assert.Equal(15, ship.currentHP);
                Assert.Equal(5, reported);
                // Healing stops at the maximum and reports what it healed.
                Assert.Equal(5, ship.SetHP_Battle(9));
                // 15 + 9 would be 24; the cap leaves 20, which is why the heal returned 5.
                Assert.Equal(20, ship.currentHP);

                int previewHP = ship.currentHP;
                // Only the ref copy changes: 20 minus 30 clamps at 0 in previewHP, while the
                // ship's own currentHP stays at 20.
                ship.SetHP_BattlePreview(ref previewHP, -30);
                Assert.Equal(0, previewHP);
                Assert.Equal(20, ship.currentHP);

                // Max HP never falls below 1, and current HP follows it down.
                ship.SetMaxHP_Normal(-50);
                // From maxHP 20, a change of -50 would give -30; it is clamped to 1, and currentHP
                // 20 is pulled down to that 1.
                Assert.Equal(1, ship.maxHP);
                Assert.Equal(1, ship.currentHP);
            }
            finally
            {
                // The listeners are removed even when an assert fails; a leftover armour would
                // take 2 off damage in later tests on the shared EventCenter.
                events.RemoveEventListener(EventName.hpDamagePre, armour);
                events.RemoveEventListener(EventName.hpDamaged, damaged);
            }
        }

        [Fact]
        public void APreviewSeesItsOwnPowerAndEndingItLeavesTheCommittedPower()
        {
            PreviewManager preview = Singleton<PreviewManager>.Instance();
            // Loaded power 3 is a plain PowerData. Only the PowerAdded entry counts toward
            // GetUnitPowerAddedTotal, so the total is 2, not 5.
            PowerDataContainer container = new PowerDataContainer(null);
            PowerData loaded = new PowerData(3);
            PowerData added = new PowerData(PowerDataType.PowerAdded, 2);
            container.AddPowerData(loaded);
            container.AddPowerData(added);
            Assert.Equal(2, container.GetUnitPowerAddedTotal());

            List<string> order = new List<string>();
            UnityAction<ShipUnitController> onStart = u => order.Add("start");
            UnityAction onEnd = () => order.Add("end");
            Singleton<EventCenter>.Instance().AddEventListener(EventName.previewStart, onStart);
            Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, onEnd);
            try
            {
                // The action swaps the added 2 for an added 5 in the preview state only. The total
                // then reads 5, and GetPowerDatas lists the loaded 3 and the new 5, while
                // powerDatas still holds loaded and added.
                preview.StartPreview(() =>
                {
                    order.Add("action");
                    container.RemovePowerDataPreview(added);
                    container.AddPowerDataPreview(new PowerData(PowerDataType.PowerAdded, 5));
                });
                Assert.Equal(5, container.GetUnitPowerAddedTotal());
                Assert.Equal(2, container.GetPowerDatas().Count);
                Assert.Equal(new[] { loaded, added }, container.powerDatas.ToArray());

                // A new preview ends the running one first.
                preview.StartPreview(null, null, () => order.Add("end action"));
                preview.EndPreview();
                // ClearPreview drops the container's preview state. After it, GetPowerDatas hands
                // back the live list itself and the total is the committed 2 again.
                container.ClearPreview();
                Assert.False(preview.isPreviewing);
                Assert.Equal(2, container.GetUnitPowerAddedTotal());
                Assert.Same(container.powerDatas, container.GetPowerDatas());
                // Order trace: the first StartPreview gives "start" and then runs its action. The
                // second StartPreview first ends that preview ("end") and then gives its own
                // "start". EndPreview runs the end action before the previewEnd event fires.
                Assert.Equal(new[] { "start", "action", "end", "start", "end action", "end" }, order.ToArray());
            }
            finally
            {
                // Ends any preview still open after a failed assert, so the singleton
                // PreviewManager is not left previewing for later tests.
                preview.EndPreview();
                Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewStart, onStart);
                Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, onEnd);
            }
        }

        [Fact]
        public void ASlotTakenOffItsUnitInBattleNoLongerFollowsPreviews()
        {
            // A slot copies its live state into its preview state at each preview start while its
            // unit holds it; once RemoveSlotInBattle has taken it off, it listens no more.
            ShipShowController ship = Fixtures.ShowShip(new UnitData(11001, 1));
            PreviewManager preview = Singleton<PreviewManager>.Instance();
            try
            {
                // Per Fixtures.ShowShip, (2,1) is one of Vanguard's cannons; its first slot gets
                // the live disturbed flag.
                ShipUnitController cannon = ship.shipData.FindShipUnitByCoor(2, 1);
                ShipUnitSlot slot = cannon.unitSlots[0];
                slot.SetDisturb(true);
                cannon.RemoveSlotInBattle();

                // Had the slot still been listening, this preview start would copy the live flag
                // into isDisturbedPreview and the assert would fail.
                preview.StartPreview(null);
                Assert.False(slot.isDisturbedPreview, "the removed slot still follows previews");
            }
            finally
            {
                preview.EndPreview();
                // Resets the engine so the next test does not start with this ship built.
                UnityEngine.EngineLoop.Reset();
            }
        }

        [Fact]
        public void AfterAnExchangeSlotPreviewEachSlotBelongsToItsOwnUnitAgain()
        {
            // Power previewed on a unit with Skill_ExchangeSlot swaps the slots of its left and
            // right neighbours, owners included; the preview's end gives each slot back to its unit.
            ShipShowController ship = Fixtures.ShowShip(new UnitData(11003, 1));
            PreviewManager preview = Singleton<PreviewManager>.Instance();
            try
            {
                // Per Fixtures.ShowShip, (0,1) holds the 11003 given here, (1,1) holds the shield
                // unit and (2,1) holds a cannon, so left and right are middle's neighbours.
                ShipUnitController left = ship.shipData.FindShipUnitByCoor(0, 1);
                ShipUnitController middle = ship.shipData.FindShipUnitByCoor(1, 1);
                ShipUnitController right = ship.shipData.FindShipUnitByCoor(2, 1);
                // The shield unit between them gets the skill in place of its own, hooked as in battle.
                middle.skill.RemoveListener();
                middle.AddSkill(new DataShipUnit { SkillPath = "Skills/Units/" + nameof(Skill_ExchangeSlot), Args = new int[0], Propertys = new Dictionary<string, int>() });
                middle.skill.OnInitController(middle);
                ShipUnitSlot leftSlot = left.unitSlots[0];
                ShipUnitSlot rightSlot = right.unitSlots[0];

                // Previewing 3 White energy into middle sets off the exchange, so for the preview
                // left's slot names right as its owner.
                preview.StartPreview(() => middle.LoadEnergyPreview(new EnergyData(3, PowerColor.White)), middle);
                Assert.Same(right, leftSlot.shipUnitController);
                preview.EndPreview();

                // After EndPreview the slot sits in left's list again, and both slots point back
                // to their own units.
                Assert.Contains(leftSlot, left.unitSlots);
                Assert.Same(left, leftSlot.shipUnitController);
                Assert.Same(right, rightSlot.shipUnitController);
            }
            finally
            {
                preview.EndPreview();
                UnityEngine.EngineLoop.Reset();
            }
        }

        [Fact]
        public void AVetoedTreasureIsNotGainedAndItsSkillMayAnswerTheVeto()
        {
            // Starts from a new data folder and a reset engine. maxHP is read before any treasure
            // is added so that the +4 can be checked later.
            Fixtures.FreshEngine();
            ItemManager items = Singleton<ItemManager>.Instance();
            ShipDatasManager ships = Singleton<ShipDatasManager>.Instance();
            WantedProcess run = Fixtures.SeededRun("_TREASURE");
            ships.currentPlayerShipData = new PlayerShipData(7);
            int maxHP = ships.currentPlayerShipData.maxHP;
            DataTreasure coinBag = DataTreasureManager.Instance().GetDataByID(1001);
            bool veto = false;
            // This listener acts as the veto: it sets the DynamicValue to false whenever veto is
            // true.
            UnityAction<ItemTreasure, DynamicValue<bool>> check = (t, allowed) => allowed.Value = !veto;
            Singleton<EventCenter>.Instance().AddEventListener(EventName.addTreasureCheck, check);
            try
            {
                // Fixtures.Run makes the seeded run current for the duration of the block and
                // clears it when disposed.
                using (Fixtures.Run(run))
                {
                    // Not vetoed: the bag is added, and its skill puts Args[0] star coins on the
                    // run.
                    items.AddTreasure(coinBag);
                    Assert.Single(items.treasures);
                    // The bag's skill answered the gain.
                    Assert.Equal(coinBag.Args[0], run.starCoin);

                    veto = true;
                    // Vetoed: the list still holds one treasure and starCoin is unchanged, so the
                    // bag's skill did not run again.
                    items.AddTreasure(coinBag);
                    Assert.Single(items.treasures);
                    Assert.Equal(coinBag.Args[0], run.starCoin);

                    // A vetoed treasure whose skill implements IAddCancel gets its say.
                    DataTreasure answering = new DataTreasure { ID = 999001, SkillPath = "Skills/Treasures/" + nameof(TS_KingCopy) };
                    // Treasure 999001 is built here, not read from the database. It is vetoed and
                    // not added, yet its TS_KingCopy skill answers the veto by raising maxHP by 4.
                    items.AddTreasure(answering);
                    Assert.Single(items.treasures);
                    Assert.Equal(maxHP + 4, ships.currentPlayerShipData.maxHP);
                }
            }
            finally
            {
                Singleton<EventCenter>.Instance().RemoveEventListener(EventName.addTreasureCheck, check);
                // Clears the singletons' treasures and current ship so that later tests start with
                // no items and no player ship.
                items.ClearTreasure();
                ships.currentPlayerShipData = null;
            }
        }
    }
}

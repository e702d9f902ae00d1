using System.Collections.Generic;
using System.Linq;
using Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Keyed draws (UtilsClass over WantedProcess.GetStateByKey): a run replays from its seed.
    /// </summary>
    public class SeededDrawTests
    {
        private static List<int> Draws(string seed, bool otherKeyBetween = false)
        {
            List<int> draws = new List<int>();
            using (Fixtures.Run(Fixtures.SeededRun(seed)))
            {
                for (int i = 0; i < 6; i++)
                {
                    draws.Add(UtilsClass.RandomRange(0, 1000, "poll_enemy"));
                    // Another key's draws in between leave this key's sequence alone.
                    if (otherKeyBetween)
                    {
                        UtilsClass.RandomRange(0, 1000, "poll_event");
                    }
                }
                List<int> deck = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
                deck.ShuffleList("power");
                draws.AddRange(deck);
            }
            return draws;
        }

        [Fact]
        public void TheSameSeedReplaysTheSameDrawsKeyByKey()
        {
            List<int> first = Draws("_SEEDA");
            Assert.Equal(first, Draws("_SEEDA"));
            Assert.Equal(first, Draws("_SEEDA", otherKeyBetween: true));
            Assert.NotEqual(first, Draws("_SEEDB"));
            // Each draw advances its key: six draws under one key are not all one value.
            Assert.True(new HashSet<int>(first.GetRange(0, 6)).Count > 1);
        }

        [Fact]
        public void RangesAndWeightedDrawsKeepTheirBounds()
        {
            using (Fixtures.Run(Fixtures.SeededRun("_BOUNDS")))
            {
                for (int i = 0; i < 200; i++)
                {
                    int up = UtilsClass.RandomRange(3, 7, "k");
                    Assert.InRange(up, 3, 6);
                    // Bounds given the other way round give (max, min].
                    int down = UtilsClass.RandomRange(7, 3, "k");
                    Assert.InRange(down, 4, 7);
                }
                Assert.Equal(5, UtilsClass.RandomRange(5, 5, "k"));

                Dictionary<string, int> weights = new Dictionary<string, int> { { "never", 0 }, { "minus", -3 }, { "a", 1 }, { "b", 5 }, { "c", 2 } };
                for (int i = 0; i < 100; i++)
                {
                    Assert.Contains(UtilsClass.CaculateWeight(weights, "w"), new[] { "a", "b", "c" });
                }
                // Several draws are different keys, and never more than have a weight.
                List<string> three = UtilsClass.CaculateWeight(weights, 5, "w");
                Assert.Equal(new[] { "a", "b", "c" }, three.OrderBy(x => x).ToArray());
                Assert.Null(UtilsClass.CaculateWeight(new Dictionary<string, int> { { "x", 0 } }, "w"));
            }
        }

        [Fact]
        public void APilotSeedReadsBackAsThePilotAndRefusesATypo()
        {
            // The seed field of a new run: ship, pilot, seed and random talents in 8 characters.
            Pilot pilot = new Pilot(10002, new List<int> { 10001 }, 40, 77);
            string seed = UtilsClass.PilotToSeedFormat(pilot);
            Assert.Equal(8, seed.Length);

            Pilot back = UtilsClass.PilotFromSeedFormat(seed);
            Assert.Equal(10002, back.ID);
            Assert.Equal(77, back.shipID);
            Assert.Equal(4, back.seed);
            Assert.Equal(new[] { 10001 }, back.randomTalentIDs);

            // One character changed no longer passes the check character.
            char other = seed[1] == '0' ? '1' : '0';
            Assert.Null(UtilsClass.PilotFromSeedFormat(seed.Substring(0, 1) + other + seed.Substring(2)));
        }
    }
}

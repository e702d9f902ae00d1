using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Shared set-up of the in-process tests: a run in progress (WantedManager.wantedProcess, which
    /// keyed draws and the difficulty rules read) and a fresh data folder for the engine.
    /// </summary>
    internal static class Fixtures
    {
        /// <summary>
        /// Makes the given run the current one until disposed; then no run is in progress again.
        /// </summary>
        public static IDisposable Run(WantedProcess wantedProcess)
        {
            Singleton<WantedManager>.Instance().wantedProcess = wantedProcess;
            return new Restore(() => Singleton<WantedManager>.Instance().wantedProcess = null);
        }

        public static WantedProcess SeededRun(string seed, int advance = 0)
        {
            WantedProcess wantedProcess = new WantedProcess();
            wantedProcess.game_seed = seed;
            wantedProcess.processAdvance = new Utils.ProcessAdvance(advance);
            return wantedProcess;
        }

        /// <summary>
        /// Resets the engine stand-in and points persistentDataPath at a new empty folder.
        /// </summary>
        public static string FreshEngine()
        {
            UnityEngine.EngineLoop.Reset();
            string path = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            UnityEngine.Application.persistentDataPath = path;
            return path;
        }

        /// <summary>
        /// On a fresh engine, Vanguard (ship 7: cannons at (2,0) and (2,1), a shield unit at (1,1))
        /// with the given unit equipped at (0,1), built as the ship select screen builds a ship:
        /// its units with their slots and skills, listening to previews.
        /// </summary>
        public static ShipShowController ShowShip(UnitData atLeft)
        {
            FreshEngine();
            PlayerShipData shipData = new PlayerShipData(7);
            shipData.grid.GetContent(0, 1).EquipShipUnitIgnoreLimit(atLeft);
            ShipShowController ship = Singleton<ResourcesManager>.Instance().Load<UnityEngine.GameObject>(FilePath.shipResources)
                .AddComponent<ShipShowController>();
            ship.InitController(shipData);
            return ship;
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action action;

            public Restore(Action action)
            {
                this.action = action;
            }

            public void Dispose()
            {
                action();
            }
        }
    }
}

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

// Stand-in for the Unity engine (UnitySynchronizationContext): the main thread's synchronization
// context. An await in game code comes back on the main thread during a frame (after Update), not
// on a pool thread, as in Unity.
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    internal sealed class EngineSynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state)
        {
            posted.Enqueue((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Current == this)
            {
                d(state);
                return;
            }
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(s =>
                {
                    d(s);
                    done.Set();
                }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Runs what was posted before this call; what those post in turn waits for the next frame.</summary>
        internal void RunPosted()
        {
            int count = posted.Count;
            for (int i = 0; i < count && posted.TryDequeue(out var work); i++)
            {
                try
                {
                    work.Item1(work.Item2);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

// Stand-in for Steamworks.NET (namespace Steamworks): Callback<T> and CallResult<T>. No Steam
// client runs here, so no callback or call result is ever delivered.
using System;

namespace Steamworks
{
    /// <summary>Listens for a Steam broadcast of type T; nothing is ever broadcast here.</summary>
    public sealed class Callback<T> : IDisposable where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate func;

        public Callback(DispatchDelegate func, bool bGameServer = false)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Dispose()
        {
            func = null;
        }
    }

    /// <summary>Waits for the result of one Steam call; no result ever comes here.</summary>
    public sealed class CallResult<T> : IDisposable where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate func;
        private SteamAPICall_t call = SteamAPICall_t.Invalid;

        public CallResult(APIDispatchDelegate func = null)
        {
            this.func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        /// <summary>Waits for the call's result (it never arrives: calls here are Invalid).</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                this.func = func;
            }
            call = hAPICall;
        }

        public void Dispose()
        {
            call = SteamAPICall_t.Invalid;
            func = null;
        }
    }
}

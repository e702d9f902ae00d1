// Stand-in for Steamworks.NET's SteamManager script (in the global namespace, as that script is):
// with no Steam client, SteamAPI.Init fails in Awake and Initialized stays false, so the game takes
// its offline branches.
using UnityEngine;

/// <summary>Starts the Steam API on Awake (it fails here) and runs its callbacks each frame.</summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;
    private bool initialized;

    /// <summary>True once the Steam API started: never, here.</summary>
    public static bool Initialized
    {
        get { return instance != null && instance.initialized; }
    }

    protected virtual void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        initialized = Steamworks.SteamAPI.Init();
    }

    protected virtual void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        instance = null;
        if (initialized)
        {
            Steamworks.SteamAPI.Shutdown();
        }
    }

    protected virtual void Update()
    {
        if (initialized)
        {
            Steamworks.SteamAPI.RunCallbacks();
        }
    }
}

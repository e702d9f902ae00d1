// Stand-in for Steamworks.NET (namespace Steamworks): no Steam client runs here. SteamAPI.Init
// fails, and every call answers failure or nothing: false, Invalid handles, 0 items, empty text.
namespace Steamworks
{
    /// <summary>Start-up and shut-down of the Steam API; it never starts here.</summary>
    public static class SteamAPI
    {
        /// <summary>Fails: there is no Steam client.</summary>
        public static bool Init()
        {
            return false;
        }

        /// <summary>Delivers pending callbacks: there are none.</summary>
        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }

    /// <summary>Workshop items: nothing can be created, changed or found.</summary>
    public static class SteamUGC
    {
        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
        {
            return SteamAPICall_t.Invalid;
        }

        public static SteamAPICall_t DeleteItem(PublishedFileId_t nPublishedFileID)
        {
            return SteamAPICall_t.Invalid;
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            return UGCUpdateHandle_t.Invalid;
        }

        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle)
        {
            return false;
        }

        public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription)
        {
            return false;
        }

        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder)
        {
            return false;
        }

        public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile)
        {
            return false;
        }

        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
        {
            return SteamAPICall_t.Invalid;
        }

        /// <summary>The item's EItemState flags: none.</summary>
        public static uint GetItemState(PublishedFileId_t nPublishedFileID)
        {
            return 0;
        }

        /// <summary>False: no item is installed.</summary>
        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk,
            out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            punSizeOnDisk = 0;
            pchFolder = "";
            punTimeStamp = 0;
            return false;
        }
    }

    /// <summary>Stats and achievements: none can be read or written.</summary>
    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            return false;
        }
    }

    /// <summary>Client utilities: no app id, no Steam Deck, no on-screen keyboard.</summary>
    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return AppId_t.Invalid;
        }

        public static bool IsSteamRunningOnSteamDeck()
        {
            return false;
        }

        public static bool ShowFloatingGamepadTextInput(EFloatingGamepadTextInputMode eKeyboardMode, int nTextFieldXPosition,
            int nTextFieldYPosition, int nTextFieldWidth, int nTextFieldHeight)
        {
            return false;
        }

        public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
        {
            pchText = "";
            return false;
        }
    }

    /// <summary>Friends: no one is logged in.</summary>
    public static class SteamFriends
    {
        /// <summary>The player's Steam name: empty, as no one is logged in.</summary>
        public static string GetPersonaName()
        {
            return "";
        }
    }
}

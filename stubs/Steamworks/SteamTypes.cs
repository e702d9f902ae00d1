// Stand-in for Steamworks.NET (namespace Steamworks): no Steam client runs here. The handle and id
// types, enums and callback structs the game names.
using System;

namespace Steamworks
{
    /// <summary>The id of a Workshop item.</summary>
    public struct PublishedFileId_t : IEquatable<PublishedFileId_t>
    {
        public static readonly PublishedFileId_t Invalid = new PublishedFileId_t(0);

        /// <summary>
        /// Steamworks.NET's id and handle types also convert explicitly to and from their number
        /// and can be compared for ordering; these stubs only test equality, so code that casts or
        /// sorts them builds only against the real library.
        /// </summary>
        public ulong m_PublishedFileId;

        public PublishedFileId_t(ulong value)
        {
            m_PublishedFileId = value;
        }

        public override string ToString()
        {
            return m_PublishedFileId.ToString();
        }

        public override bool Equals(object other)
        {
            return other is PublishedFileId_t id && this == id;
        }

        public override int GetHashCode()
        {
            return m_PublishedFileId.GetHashCode();
        }

        public bool Equals(PublishedFileId_t other)
        {
            return m_PublishedFileId == other.m_PublishedFileId;
        }

        public static bool operator ==(PublishedFileId_t x, PublishedFileId_t y)
        {
            return x.m_PublishedFileId == y.m_PublishedFileId;
        }

        public static bool operator !=(PublishedFileId_t x, PublishedFileId_t y)
        {
            return !(x == y);
        }
    }

    /// <summary>The handle of an asynchronous Steam call; Invalid when the call could not be made.</summary>
    public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);

        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }

        public override string ToString()
        {
            return m_SteamAPICall.ToString();
        }

        public override bool Equals(object other)
        {
            return other is SteamAPICall_t call && this == call;
        }

        public override int GetHashCode()
        {
            return m_SteamAPICall.GetHashCode();
        }

        public bool Equals(SteamAPICall_t other)
        {
            return m_SteamAPICall == other.m_SteamAPICall;
        }

        public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y)
        {
            return x.m_SteamAPICall == y.m_SteamAPICall;
        }

        public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y)
        {
            return !(x == y);
        }
    }

    /// <summary>The handle of a Workshop item update; Invalid when none could be started.</summary>
    public struct UGCUpdateHandle_t : IEquatable<UGCUpdateHandle_t>
    {
        public static readonly UGCUpdateHandle_t Invalid = new UGCUpdateHandle_t(0xffffffffffffffff);

        public ulong m_UGCUpdateHandle;

        public UGCUpdateHandle_t(ulong value)
        {
            m_UGCUpdateHandle = value;
        }

        public override string ToString()
        {
            return m_UGCUpdateHandle.ToString();
        }

        public override bool Equals(object other)
        {
            return other is UGCUpdateHandle_t handle && this == handle;
        }

        public override int GetHashCode()
        {
            return m_UGCUpdateHandle.GetHashCode();
        }

        public bool Equals(UGCUpdateHandle_t other)
        {
            return m_UGCUpdateHandle == other.m_UGCUpdateHandle;
        }

        public static bool operator ==(UGCUpdateHandle_t x, UGCUpdateHandle_t y)
        {
            return x.m_UGCUpdateHandle == y.m_UGCUpdateHandle;
        }

        public static bool operator !=(UGCUpdateHandle_t x, UGCUpdateHandle_t y)
        {
            return !(x == y);
        }
    }

    /// <summary>The id of a Steam application; Invalid (0) here, as no client tells it.</summary>
    public struct AppId_t : IEquatable<AppId_t>
    {
        public static readonly AppId_t Invalid = new AppId_t(0);

        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }

        public override bool Equals(object other)
        {
            return other is AppId_t id && this == id;
        }

        public override int GetHashCode()
        {
            return m_AppId.GetHashCode();
        }

        public bool Equals(AppId_t other)
        {
            return m_AppId == other.m_AppId;
        }

        public static bool operator ==(AppId_t x, AppId_t y)
        {
            return x.m_AppId == y.m_AppId;
        }

        public static bool operator !=(AppId_t x, AppId_t y)
        {
            return !(x == y);
        }
    }

    /// <summary>Steam's result codes (the common ones, with Steam's numbers).</summary>
    public enum EResult
    {
        k_EResultNone = 0,
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultNoConnection = 3,
        k_EResultInvalidPassword = 5,
        k_EResultLoggedInElsewhere = 6,
        k_EResultInvalidProtocolVer = 7,
        k_EResultInvalidParam = 8,
        k_EResultFileNotFound = 9,
        k_EResultBusy = 10,
        k_EResultInvalidState = 11,
        k_EResultInvalidName = 12,
        k_EResultInvalidEmail = 13,
        k_EResultDuplicateName = 14,
        k_EResultAccessDenied = 15,
        k_EResultTimeout = 16,
        k_EResultBanned = 17,
        k_EResultAccountNotFound = 18,
        k_EResultInvalidSteamID = 19,
        k_EResultServiceUnavailable = 20,
        k_EResultNotLoggedOn = 21,
        k_EResultPending = 22,
        k_EResultEncryptionFailure = 23,
        k_EResultInsufficientPrivilege = 24,
        k_EResultLimitExceeded = 25,
        k_EResultRevoked = 26,
        k_EResultExpired = 27,
        k_EResultAlreadyRedeemed = 28,
        k_EResultDuplicateRequest = 29,
        k_EResultAlreadyOwned = 30,
        k_EResultIPNotFound = 31,
        k_EResultPersistFailed = 32,
        k_EResultLockingFailed = 33,
        k_EResultLogonSessionReplaced = 34,
        k_EResultConnectFailed = 35,
        k_EResultHandshakeFailed = 36,
        k_EResultIOFailure = 37,
        k_EResultRemoteDisconnect = 38,
        k_EResultShoppingCartNotFound = 39,
        k_EResultBlocked = 40,
        k_EResultIgnored = 41,
        k_EResultNoMatch = 42,
        k_EResultAccountDisabled = 43,
        k_EResultServiceReadOnly = 44,
        k_EResultAccountNotFeatured = 45,
        k_EResultAdministratorOK = 46,
        k_EResultContentVersion = 47,
        k_EResultTryAnotherCM = 48,
        k_EResultPasswordRequiredToKickSession = 49,
        k_EResultAlreadyLoggedInElsewhere = 50,
        k_EResultSuspended = 51,
        k_EResultCancelled = 52,
        k_EResultDataCorruption = 53,
        k_EResultDiskFull = 54,
        k_EResultRemoteCallFailed = 55
    }

    /// <summary>What the local client knows of a Workshop item (flags).</summary>
    [Flags]
    public enum EItemState
    {
        k_EItemStateNone = 0,
        k_EItemStateSubscribed = 1,
        k_EItemStateLegacyItem = 2,
        k_EItemStateInstalled = 4,
        k_EItemStateNeedsUpdate = 8,
        k_EItemStateDownloading = 16,
        k_EItemStateDownloadPending = 32
    }

    /// <summary>The kind of a Workshop item.</summary>
    public enum EWorkshopFileType
    {
        k_EWorkshopFileTypeFirst = 0,
        k_EWorkshopFileTypeCommunity = 0,
        k_EWorkshopFileTypeMicrotransaction = 1,
        k_EWorkshopFileTypeCollection = 2,
        k_EWorkshopFileTypeArt = 3,
        k_EWorkshopFileTypeVideo = 4,
        k_EWorkshopFileTypeScreenshot = 5
    }

    /// <summary>The kind of on-screen keyboard asked for.</summary>
    public enum EFloatingGamepadTextInputMode
    {
        k_EFloatingGamepadTextInputModeModeSingleLine = 0,
        k_EFloatingGamepadTextInputModeModeMultipleLines = 1,
        k_EFloatingGamepadTextInputModeModeEmail = 2,
        k_EFloatingGamepadTextInputModeModeNumeric = 3
    }

    /// <summary>Result of SteamUGC.CreateItem.</summary>
    public struct CreateItemResult_t
    {
        public EResult m_eResult;
        /// <summary>
        /// Steamworks.NET's CreateItemResult_t also has m_bUserNeedsToAcceptWorkshopLegalAgreement;
        /// this stub has only the result and the item id.
        /// </summary>
        public PublishedFileId_t m_nPublishedFileId;
    }

    /// <summary>Result of SteamUGC.DeleteItem.</summary>
    public struct DeleteItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
    }

    /// <summary>Result of SteamUGC.SubmitItemUpdate.</summary>
    public struct SubmitItemUpdateResult_t
    {
        /// <summary>
        /// As with CreateItemResult_t, Steamworks.NET's SubmitItemUpdateResult_t also has
        /// m_bUserNeedsToAcceptWorkshopLegalAgreement, which this stub leaves out.
        /// </summary>
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
    }

    /// <summary>Sent when the on-screen keyboard closes.</summary>
    public struct FloatingGamepadTextInputDismissed_t
    {
    }
}

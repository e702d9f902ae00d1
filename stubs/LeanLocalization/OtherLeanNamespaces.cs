// Stand-in for Lean Common and Lean GUI (namespaces Lean.Common, Lean.Gui): the game only imports
// them (`using`), so each namespace holds one empty marker.
namespace Lean.Common
{
    /// <summary>Lean Common: nothing of it is used.</summary>
    internal static class LeanCommonMarker
    {
    }
}

namespace Lean.Gui
{
    /// <summary>Lean GUI: nothing of it is used.</summary>
    internal static class LeanGuiMarker
    {
    }
}

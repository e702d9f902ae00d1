// Stand-in for Febucci Text Animator (namespaces Febucci.UI.Core, Febucci.UI.Core.Parsing,
// Febucci.UI.Effects, Febucci.UI.Styles): the game only imports them, so each holds one empty marker.
namespace Febucci.UI.Core
{
    /// <summary>Text Animator's core: nothing of it is used.</summary>
    internal static class CoreMarker
    {
    }
}

namespace Febucci.UI.Core.Parsing
{
    /// <summary>Text Animator's tag parsing: nothing of it is used.</summary>
    internal static class ParsingMarker
    {
    }
}

namespace Febucci.UI.Effects
{
    /// <summary>Text Animator's effects: nothing of it is used.</summary>
    internal static class EffectsMarker
    {
    }
}

namespace Febucci.UI.Styles
{
    /// <summary>Text Animator's styles: nothing of it is used.</summary>
    internal static class StylesMarker
    {
    }
}

// Stand-in for SpriterDotNet (namespaces SpriterDotNet, SpriterDotNet.Preprocessors,
// SpriterDotNetUnity): the types the game's Spriter files name. No Spriter animation is read or
// played here: the data classes are empty holders.
using System;
using UnityEngine;

namespace SpriterDotNet
{
    /// <summary>The data of a Spriter project (nothing is read into it here).</summary>
    [Serializable]
    public class Spriter
    {
    }

    /// <summary>One animation of a Spriter entity.</summary>
    [Serializable]
    public class SpriterAnimation
    {
    }

    /// <summary>A set of file swaps applied to an entity.</summary>
    [Serializable]
    public class SpriterCharacterMap
    {
    }

    /// <summary>What one frame of an animation shows.</summary>
    public class FrameData
    {
    }
}

namespace SpriterDotNet.Preprocessors
{
    /// <summary>Prepares loaded Spriter data for playing; the empty data here needs nothing.</summary>
    public class SpriterInitPreprocessor
    {
        public void Preprocess(Spriter spriter)
        {
        }
    }
}

namespace SpriterDotNetUnity
{
    /// <summary>The component that plays a Spriter animation on its object (nothing is played here).</summary>
    public class SpriterDotNetBehaviour : MonoBehaviour
    {
    }
}

// Stand-in for the Input System package's "Rebinding UI" sample (GamepadIconsExample): the game
// keeps two of its icon sets (GamepadIconsContainter) and reads nothing from them.
using System;
using UnityEngine;

public class GamepadIconsExample : MonoBehaviour
{
    [Serializable]
    public struct GamepadIcons
    {
    }
}

/*
 * Nine shadow directions plus Null, which is 0 and the default.
 */
using UnityEngine;
public enum ShadowDir
{
    Null,
    Center,
    Left,
    Right,
    Up,
    Down,
    LeftUp,
    LeftDown,
    RightUp,
    RightDown
}

/*
 * Serializable unit kinds; NoLimit is -1, outside the 0-2 range of others.
 */
using UnityEngine;

[System.Serializable]
public enum ShipUnitTag
{
    None,
    Cannon,
    Support,
    NoLimit=-1
}

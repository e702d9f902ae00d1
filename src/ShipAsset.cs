/*
 * Serializable layout data for ships. ShipAsset is a ScriptableObject holding grid size, occupied
 * coordinates and a center. The player and enemy subclasses add per-cell lists giving unit id,
 * level and shadow direction. Enemy cells also carry AI power entries and an order, and enemy
 * ships carry move and notice arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyShipCellAsset : ShipCellAsset
{
    public int AIOrder;
    public int AIPowersCount;
    public List<AIPower> AIPowers = new List<AIPower>();
    public bool fold;
    public bool loadPreview;
    public EnemyShipCellAsset(int unitID, int unitLv, ShadowDir shadowDir, List<AIPower> AIPowers, int AIOrder) : base(unitID, unitLv, shadowDir)
    {
        this.AIPowers = AIPowers;
        this.AIOrder = AIOrder;
        // A snapshot of the list's count at construction; it does not follow later changes to
        // AIPowers.
        this.AIPowersCount = AIPowers.Count;
    }
}
[Serializable]
public class EnemyShipAsset : ShipAsset
{
    public string controller;
    public int moveRound;
    public int noticeRound;
    public List<EnemyShipCellAsset> shipCellAssets = new List<EnemyShipCellAsset>();
    public Moves[] moves = new Moves[0];
    public bool[] notices = new bool[0];
}
[Serializable]
public class PlayerShipCellAsset : ShipCellAsset
{
    public PlayerShipCellAsset() { }
    public PlayerShipCellAsset(int unitID, int unitLv, ShadowDir shadowDir, string comment) : base(unitID, unitLv, shadowDir)
    {
    }
}


[Serializable]
public class PlayerShipAsset : ShipAsset
{
    public List<PlayerShipCellAsset> shipCellAssets = new List<PlayerShipCellAsset>();
}
[Serializable]
public class ShipCellAsset
{
    public int unitID;
    /// <summary>
    /// These defaults apply only when the parameterless constructor is used.
    /// </summary>
    public int unitLv = 1;
    public ShadowDir shadowDir = ShadowDir.Center;
    public ShipCellAsset(int unitID, int unitLv, ShadowDir shadowDir)
    {
        this.unitID = unitID;
        this.unitLv = unitLv;
        this.shadowDir = shadowDir;
    }
    public ShipCellAsset() { }


}

[Serializable]
public class ShipAsset : ScriptableObject
{
    [HideInInspector]
    public Vector2Int Size;
    public List<Vector2Int> coors = new List<Vector2Int>();
    [HideInInspector]
    public Vector2Int ShipCenter;

    public ShipAsset() { }
}

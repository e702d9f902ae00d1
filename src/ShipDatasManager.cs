/*
 * Keeps a singleton registry of PlayerShipData, one per DataShip row keyed by that row's ID, along
 * with the ship and pilot currently in use. InitPlayerShipDatas must run before
 * GetPlayerShipDataByID can find anything. Clear detaches the current ship skill and pilot
 * listeners before dropping both references.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipDatasManager : Singleton<ShipDatasManager>
{
    private Dictionary<int, PlayerShipData> playerShipDatas = new Dictionary<int, PlayerShipData>();
    public PlayerShipData currentPlayerShipData;
    public PlayerPilotData currentPilotData;
    public void InitPlayerShipDatas()
    {
        playerShipDatas.Clear();
        // Dictionary.Add throws if two rows share an ID.
        foreach (Tool.Database.DataShip data in Tool.Database.DataShipManager.Instance().GetDataList())
        {
            playerShipDatas.Add(data.ID, new PlayerShipData(data.ID));
        }
    }

    /// <summary>
    /// ID就是csv中原有的ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public PlayerShipData GetPlayerShipDataByID(int ID)
    {
        if (playerShipDatas.ContainsKey(ID))
        {
            return playerShipDatas[ID];
        }
        return null;
    }
    public void Clear()
    {
        if (currentPlayerShipData!=null && currentPlayerShipData.shipSkill != null)
        {
            currentPlayerShipData.shipSkill.Remove();
        }
        currentPlayerShipData = null;
        if (currentPilotData != null)
        {
            currentPilotData.ClearListener();
        }
        currentPilotData = null;
    }
    /// <summary>
    /// Detaches the pilot's listeners but keeps currentPilotData, unlike Clear.
    /// </summary>
    public void RemoveTalentListener()
    {
        if (currentPilotData != null)
        {
            currentPilotData.ClearListener();
        }
    }

}

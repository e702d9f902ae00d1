/*
 * TempSave snapshots the current ship data, pilot data, treasures, wanted entry and bounty events
 * into JSON strings, and the star coin into an int. TempLoad rebuilds those objects from the
 * snapshot and writes them back into the managers, so TempSave must run first. The rebuilt pilot
 * and treasures are new objects, which is why TempLoad rebinds and reinitialises them.
 */
using System.Collections.Generic;

public static class BattleTempData
{
    private static string currentPlayerShipDataJson;
    private static string currentPilotDataJson;
    private static string itemTreasures;
    private static string wanted;
    private static string bountyEvents;
    private static int coin;

    public static Dictionary<string, int> battle_states;

    public static void TempSave()
    {
        battle_states = new Dictionary<string, int>();
        currentPlayerShipDataJson = LitJson.JsonMapper.ToJson(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
        currentPilotDataJson = LitJson.JsonMapper.ToJson(Singleton<ShipDatasManager>.Instance().currentPilotData);
        itemTreasures = LitJson.JsonMapper.ToJson(Singleton<ItemManager>.Instance().treasures);
        wanted = LitJson.JsonMapper.ToJson(Singleton<WantedManager>.Instance().wantedProcess.currentWanted);
        bountyEvents = LitJson.JsonMapper.ToJson(Singleton<WantedManager>.Instance().wantedProcess.bountyEvents);
        coin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
    }

    public static void TempLoad()
    {
        // battle_states is dropped on load and recreated empty on each save.
        battle_states = null;
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData = LitJson.JsonMapper.ToObject<PlayerShipData>(currentPlayerShipDataJson);
        Singleton<WantedManager>.Instance().wantedProcess.currentWanted = LitJson.JsonMapper.ToObject<Wanted>(wanted);
        Singleton<WantedManager>.Instance().wantedProcess.SetCoin(coin);
        //event
        Singleton<ShipDatasManager>.Instance().currentPilotData.ClearListener();
        // Listeners are cleared on the outgoing pilot just before it is replaced; the new pilot
        // then gets InitTalent.
        Singleton<ShipDatasManager>.Instance().currentPilotData = LitJson.JsonMapper.ToObject<PlayerPilotData>(currentPilotDataJson);
        Singleton<ShipDatasManager>.Instance().currentPilotData.InitTalent();
        if (Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono != null)
        {
            Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono.inited = true;
        }
        Singleton<WantedManager>.Instance().wantedProcess.bountyEvents = LitJson.JsonMapper.ToObject<List<BountyEventProcess>>(bountyEvents);
        // The deserialised talent skills need their shipData pointed at the restored ship object.
        foreach (var i in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            i.shipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        }

        //道具处理
        Singleton<ItemManager>.Instance().ClearTreasure();
        // Existing treasures are cleared first, then AddSkill is called again on each restored
        // treasure.
        Singleton<ItemManager>.Instance().treasures = LitJson.JsonMapper.ToObject<List<ItemTreasure>>(itemTreasures);
        foreach (var i in Singleton<ItemManager>.Instance().treasures)
        {
            i.AddSkill();
        }
    }
}

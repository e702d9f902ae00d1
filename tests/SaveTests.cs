/*
 * Tests saving and loading in process. A profile written by SaveManager is read back both as raw
 * LitJson and through the loader. A saved run is checked to resume its named random streams at the
 * same point. The rules of SaveData for experience and for rebuilding the ship list are checked on
 * objects built directly. The first two tests start from Fixtures.FreshEngine.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Profiles and runs on disk: SaveManager over JsonManager (LitJson with [JsonIgnore]), and the
    /// profile's own rules (SaveData).
    /// </summary>
    public class SaveTests
    {
        [Fact]
        public void AProfileSurvivesSaveAndLoadWithoutItsIgnoredMembers()
        {
            // FreshEngine returns the data folder, and the profile file is read below from that
            // path.
            string data = Fixtures.FreshEngine();
            SaveManager saves = Singleton<SaveManager>.Instance();
            saves.Init();

            // First start: no file yet, three empty slots.
            saves.LoadPermanentData();
            // With no file on disk, loading gives three null slots.
            Assert.Equal(new SaveData[3], saves.saveDataPack.saveDatas.ToArray());

            // Creating slot 1 makes it current, as GetCurrentData and the reloaded currentSaveData
            // show.
            saves.CreateSaveData(1, "Ann");
            SaveData profile = saves.saveDataPack.GetCurrentData();
            profile.roll = 2;
            SaveDataShip ship = profile.GetSaveDataShip(77);
            ship.SetDiff(4);
            ship.currentPilot = new Pilot(10001, new List<int> { 10002 }, 5, 77);
            UnitData unit = new UnitData(11001, 1);
            unit.simulatorLv = 3;
            ship.unitDataForBountyEventSaveAndLoad = unit;
            saves.SavePermanentData();

            JsonData written = JsonMapper.ToObject(File.ReadAllText(Path.Combine(data, "Save/Data/datas.json")));
            JsonData writtenShip = null;
            JsonData writtenShips = written["saveDatas"][1]["saveDataShips"];
            // The ships are a list in the JSON, so the entry is found by shipID, not by index.
            for (int i = 0; i < writtenShips.Count; i++)
            {
                if ((int)writtenShips[i]["shipID"] == 77)
                {
                    writtenShip = writtenShips[i];
                }
            }
            // The pilot's ID is not written; only save_ID is.
            Assert.False(writtenShip["currentPilot"].ContainsKey("ID"));
            Assert.Equal(10001, (int)writtenShip["currentPilot"]["save_ID"]);
            Assert.False(writtenShip["unitDataForBountyEventSaveAndLoad"].ContainsKey("simulatorLv"));

            // The pack is cleared so that everything checked below can only come from the file.
            saves.saveDataPack = null;
            saves.LoadPermanentData();
            // Slot 0 was never created and stays null.
            Assert.Null(saves.saveDataPack.saveDatas[0]);
            Assert.Equal(1, saves.saveDataPack.currentSaveData);
            SaveData loaded = saves.saveDataPack.GetCurrentData();
            Assert.Equal("Ann", loaded.playerName);
            Assert.Equal(2, loaded.roll);
            SaveDataShip loadedShip = loaded.GetSaveDataShip(77);
            Assert.Equal(4, loadedShip.GetDiff());
            // The ignored ID is rebuilt from save_ID.
            Assert.Equal(10001, loadedShip.currentPilot.ID);
            Assert.Equal(new[] { 10002 }, loadedShip.currentPilot.randomTalentIDs);
            Assert.Equal(11001, loadedShip.unitDataForBountyEventSaveAndLoad.id);
            // simulatorLv was not written, so it comes back as 0 instead of 3.
            Assert.Equal(0, loadedShip.unitDataForBountyEventSaveAndLoad.simulatorLv);

            // No run is saved in the slot: Continue finds nothing.
            Assert.Null(Singleton<JsonManager>.Instance().LoadData<WantedProcess>(1, "wantedProcess"));
        }

        [Fact]
        public void ASavedRunContinuesItsDrawsWhereItStopped()
        {
            Fixtures.FreshEngine();
            // Level 3, which is why advance_shopPriceHigher is expected below.
            WantedProcess run = Fixtures.SeededRun("_CONT", 3);
            List<int> before = new List<int>();
            List<int> after = new List<int>();
            using (Fixtures.Run(run))
            {
                // One draw on each stream before saving puts the saved state partway through both
                // sequences.
                UtilsClass.RandomRange(0, 1000, "poll_enemy");
                UtilsClass.RandomRange(0, 1000, "poll_event");
                Singleton<JsonManager>.Instance().SaveData(run, 0, "wantedProcess");
                for (int i = 0; i < 4; i++)
                {
                    // Even steps draw from poll_enemy and odd steps from poll_event, so the two
                    // streams interleave.
                    before.Add(UtilsClass.RandomRange(0, 1000, i % 2 == 0 ? "poll_enemy" : "poll_event"));
                }
            }
            WantedProcess loaded = Singleton<JsonManager>.Instance().LoadData<WantedProcess>(0, "wantedProcess");
            Assert.True(loaded.processAdvance.advance_shopPriceHigher);
            using (Fixtures.Run(loaded))
            {
                for (int i = 0; i < 4; i++)
                {
                    after.Add(UtilsClass.RandomRange(0, 1000, i % 2 == 0 ? "poll_enemy" : "poll_event"));
                }
            }
            // The loaded run repeats the same four values, so the position of each named stream
            // survived the save.
            Assert.Equal(before, after);
        }

        [Fact]
        public void ExperienceCarriesOverLevelsAndStopsAtTheTopLevel()
        {
            SaveData profile = new SaveData();
            // Twice the limit plus 3 from level 0 gives two levels with 3 experience left over.
            profile.AddExp(Define.expLimit * 2 + 3);
            Assert.Equal(2, profile.totalLV);
            Assert.Equal(3, profile.exp);

            profile.totalLV = Define.lvLimit - 1;
            // From one below the top, five levels' worth of experience reaches the top level. The
            // experience then stays at expLimit instead of going back to zero.
            profile.AddExp(Define.expLimit * 5);
            Assert.Equal(Define.lvLimit, profile.totalLV);
            Assert.Equal(Define.expLimit, profile.exp);
        }

        [Fact]
        public void LoadingAProfileRebuildsItsShipsFromTheTable()
        {
            SaveData profile = new SaveData();
            // The first entry for ship 77 has level 5, and a second, locked entry for 77 follows
            // it.
            SaveDataShip kept = new SaveDataShip(77, true);
            kept.lv = 5;
            profile.saveDataShips.Add(kept);
            profile.saveDataShips.Add(new SaveDataShip(77, false));
            // Ship 999999 is not in the table.
            profile.saveDataShips.Add(new SaveDataShip(999999, true));
            profile.OnLoad();

            // Known ships once each (the first entry wins), every table ship present, the starting
            // ship unlocked; an unknown ship is kept aside with its progress.
            int tableShips = Tool.Database.DataShipManager.Instance().GetDataList().Count;
            Assert.Equal(tableShips, profile.saveDataShips.Count);
            Assert.Same(kept, profile.GetSaveDataShip(77));
            Assert.True(profile.GetSaveDataShip(7).unlock);
            Assert.Single(profile.saveDataShipsInactive);
            Assert.Equal(999999, profile.saveDataShipsInactive[0].shipID);
            Assert.Null(profile.GetSaveDataShip(999999));
            // One statistics entry per ship.
            Assert.Equal(tableShips, profile.statisticDatas.Count);
        }
    }
}

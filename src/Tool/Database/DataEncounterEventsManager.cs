using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of encounter events, several rows per ID, loaded once from Resources/Data/EncounterEvents.csv.
    /// </summary>
    public class DataEncounterEventsManager : Singleton<DataEncounterEventsManager>
    {
        private List<DataEncounterEvents> datas;

        public DataEncounterEventsManager()
        {
            datas = DataLoader.Load<DataEncounterEvents>("Data/EncounterEvents");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataEncounterEvents GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataEncounterEvents> GetDataList()
        {
            return new List<DataEncounterEvents>(datas);
        }

        /// <summary>
        /// Every row of the ID, in table order.
        /// </summary>
        public List<DataEncounterEvents> GetDataListByID(int id)
        {
            return datas.FindAll(d => d.ID == id);
        }

        public List<DataEncounterEvents> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }
    }
}

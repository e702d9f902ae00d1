using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of pilots, loaded once from Resources/Data/Pilot.csv.
    /// </summary>
    public class DataPilotManager : Singleton<DataPilotManager>
    {
        private List<DataPilot> datas;

        public DataPilotManager()
        {
            datas = DataLoader.Load<DataPilot>("Data/Pilot");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataPilot GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataPilot> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of player ships, loaded once from Resources/Data/Ship.csv.
    /// </summary>
    public class DataShipManager : Singleton<DataShipManager>
    {
        private List<DataShip> datas;

        public DataShipManager()
        {
            datas = DataLoader.Load<DataShip>("Data/Ship");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataShip GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataShip> GetDataList()
        {
            return new List<DataShip>(datas);
        }

        public List<DataShip> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of enemy ships, loaded once from Resources/Data/EnemyShip.csv.
    /// </summary>
    public class DataEnemyShipManager : Singleton<DataEnemyShipManager>
    {
        private List<DataEnemyShip> datas;

        public DataEnemyShipManager()
        {
            datas = DataLoader.Load<DataEnemyShip>("Data/EnemyShip");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataEnemyShip GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataEnemyShip> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }
    }
}

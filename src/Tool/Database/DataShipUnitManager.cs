using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of ship units, one row per ID and Lv, loaded once from Resources/Data/ShipUnit.csv.
    /// </summary>
    public class DataShipUnitManager : Singleton<DataShipUnitManager>
    {
        private List<DataShipUnit> datas;

        public DataShipUnitManager()
        {
            datas = DataLoader.Load<DataShipUnit>("Data/ShipUnit");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataShipUnit GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataShipUnit> GetDataList()
        {
            return new List<DataShipUnit>(datas);
        }

        /// <summary>
        /// Every row of the ID, in table order.
        /// </summary>
        public List<DataShipUnit> GetDataListByID(int id)
        {
            return datas.FindAll(d => d.ID == id);
        }

        public List<DataShipUnit> GetDataListByInGame(bool inGame = true)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }

        /// <summary>
        /// The level-1 rows whose EquiptLimit is the given one.
        /// </summary>
        public List<DataShipUnit> GetDataListByEquiptLimit(int equiptLimit)
        {
            return datas.FindAll(d => d.Lv == 1 && d.EquiptLimit == equiptLimit);
        }
    }
}

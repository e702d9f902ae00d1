using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of boss fights, one row per ID and BossLV, loaded once from Resources/Data/BossFight.csv.
    /// </summary>
    public class DataBossFightManager : Singleton<DataBossFightManager>
    {
        private List<DataBossFight> datas;

        public DataBossFightManager()
        {
            datas = DataLoader.Load<DataBossFight>("Data/BossFight");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataBossFight GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        /// <summary>
        /// Every row of the ID, in table order.
        /// </summary>
        public List<DataBossFight> GetDataListByID(int id)
        {
            return datas.FindAll(d => d.ID == id);
        }
    }
}

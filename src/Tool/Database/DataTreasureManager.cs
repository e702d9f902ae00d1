using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of treasures, loaded once from Resources/Data/Treasure.csv.
    /// </summary>
    public class DataTreasureManager : Singleton<DataTreasureManager>
    {
        private List<DataTreasure> datas;

        public DataTreasureManager()
        {
            datas = DataLoader.Load<DataTreasure>("Data/Treasure");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataTreasure GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataTreasure> GetDataList()
        {
            return new List<DataTreasure>(datas);
        }

        public List<DataTreasure> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }

        /// <summary>
        /// The treasures that join the pool when the run reaches big phase addIn.
        /// </summary>
        public List<DataTreasure> GetDataListByAddIn(int addIn)
        {
            return datas.FindAll(d => d.AddIn == addIn);
        }

        /// <summary>
        /// The treasures reserved to the talent.
        /// </summary>
        public List<DataTreasure> GetDataListByOnlyTalent(int talentID)
        {
            return datas.FindAll(d => d.OnlyTalent == talentID);
        }

        public DataTreasure GetDataByOnlyTalent(int talentID)
        {
            return datas.Find(d => d.OnlyTalent == talentID);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of talents, loaded once from Resources/Data/Talent.csv.
    /// </summary>
    public class DataTalentManager : Singleton<DataTalentManager>
    {
        private List<DataTalent> datas;

        public DataTalentManager()
        {
            datas = DataLoader.Load<DataTalent>("Data/Talent");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataTalent GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataTalent> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }

        /// <summary>
        /// Type 1 gives the random talents, 2 the pilots' own.
        /// </summary>
        public List<DataTalent> GetDataListByType(int type)
        {
            return datas.FindAll(d => d.Type == type);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of achievements, loaded once from Resources/Data/Achievement.csv.
    /// </summary>
    public class DataAchievementManager : Singleton<DataAchievementManager>
    {
        private List<DataAchievement> datas;

        public DataAchievementManager()
        {
            datas = DataLoader.Load<DataAchievement>("Data/Achievement");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataAchievement GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataAchievement> GetDataList()
        {
            return new List<DataAchievement>(datas);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of keywords, loaded once from Resources/Data/KeyWord.csv.
    /// </summary>
    public class DataKeyWordManager : Singleton<DataKeyWordManager>
    {
        private List<DataKeyWord> datas;

        public DataKeyWordManager()
        {
            datas = DataLoader.Load<DataKeyWord>("Data/KeyWord");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataKeyWord GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataKeyWord> GetDataList()
        {
            return new List<DataKeyWord>(datas);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of tutorial pages, loaded once from Resources/Data/Tutorial.csv.
    /// </summary>
    public class DataTutorialManager : Singleton<DataTutorialManager>
    {
        private List<DataTutorial> datas;

        public DataTutorialManager()
        {
            datas = DataLoader.Load<DataTutorial>("Data/Tutorial");
        }

        /// <summary>
        /// The tutorial page a keyword links to, or null.
        /// </summary>
        public DataTutorial GetDataByLinkKeywordID(int keywordID)
        {
            return datas.Find(d => d.LinkKeywordID == keywordID);
        }

        public List<DataTutorial> GetDataList()
        {
            return new List<DataTutorial>(datas);
        }
    }
}

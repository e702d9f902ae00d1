using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of event groups of each phase, loaded once from Resources/Data/EventGroup.csv.
    /// </summary>
    public class DataEventGroupManager : Singleton<DataEventGroupManager>
    {
        private List<DataEventGroup> datas;

        public DataEventGroupManager()
        {
            datas = DataLoader.Load<DataEventGroup>("Data/EventGroup");
        }

        public List<DataEventGroup> GetDataListByPhase(int phase)
        {
            return datas.FindAll(d => d.Phase == phase);
        }
    }
}

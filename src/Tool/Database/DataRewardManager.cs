using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of rewards of each phase, loaded once from Resources/Data/Reward.csv.
    /// </summary>
    public class DataRewardManager : Singleton<DataRewardManager>
    {
        private List<DataReward> datas;

        public DataRewardManager()
        {
            datas = DataLoader.Load<DataReward>("Data/Reward");
        }

        /// <summary>
        /// The first row of the phase, or null; every row of a phase shares its EnemyPhaseType.
        /// </summary>
        public DataReward GetDataByPhase(int phase)
        {
            return datas.Find(d => d.Phase == phase);
        }

        public List<DataReward> GetDataListByPhase(int phase)
        {
            return datas.FindAll(d => d.Phase == phase);
        }
    }
}

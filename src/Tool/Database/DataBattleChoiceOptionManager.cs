using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of battle choice options, loaded once from Resources/Data/BattleChoiceOption.csv.
    /// </summary>
    public class DataBattleChoiceOptionManager : Singleton<DataBattleChoiceOptionManager>
    {
        private List<DataBattleChoiceOption> datas;

        public DataBattleChoiceOptionManager()
        {
            datas = DataLoader.Load<DataBattleChoiceOption>("Data/BattleChoiceOption");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataBattleChoiceOption GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }
    }
}

using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of battle events, loaded once from Resources/Data/BattleEvent.csv.
    /// </summary>
    public class DataBattleEventManager : Singleton<DataBattleEventManager>
    {
        private List<DataBattleEvent> datas;

        public DataBattleEventManager()
        {
            datas = DataLoader.Load<DataBattleEvent>("Data/BattleEvent");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataBattleEvent GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataBattleEvent> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }
    }
}

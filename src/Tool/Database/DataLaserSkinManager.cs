using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// The table of laser skins, loaded once from Resources/Data/LaserSkin.csv.
    /// </summary>
    public class DataLaserSkinManager : Singleton<DataLaserSkinManager>
    {
        private List<DataLaserSkin> datas;

        public DataLaserSkinManager()
        {
            datas = DataLoader.Load<DataLaserSkin>("Data/LaserSkin");
        }

        /// <summary>
        /// The first row of the ID, or null.
        /// </summary>
        public DataLaserSkin GetDataByID(int id)
        {
            return datas.Find(d => d.ID == id);
        }

        public List<DataLaserSkin> GetDataList()
        {
            return new List<DataLaserSkin>(datas);
        }

        public List<DataLaserSkin> GetDataListByInGame(bool inGame)
        {
            return datas.FindAll(d => d.InGame == inGame);
        }
    }
}

/*
 * Serializable record of one boss fight's settings as public fields; unset arrays and strings stay
 * null.
 */
using System;

namespace Tool.Database
{
	[Serializable]
	public class DataBossFight
	{
		public int ID;

		public int BossLV;

		public bool InGame;

		public int HP;

		public int BreakCount;

		public string ShipDataPath;

		public int[] KeyUnitIDs;

		public int[] KeyUnitLVs;

		public string modID;

		public string nameInMod;
	}
}

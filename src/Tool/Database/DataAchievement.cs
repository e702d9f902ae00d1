/*
 * Serializable record of one achievement's public fields, with no methods or validation of its
 * own.
 */
using System;

namespace Tool.Database
{
	[Serializable]
	public class DataAchievement
	{
		public int ID;

		public int CountLimit;

		public string Stats;

		public string Name;

		public string Des;

		public string ImagePath;

		public string UnlockPath;

		public string modID;

		public string nameInMod;
	}
}

/*
 * Serializable record of one battle choice option's public fields; it has no methods or checks.
 */
using System;

namespace Tool.Database
{
	[Serializable]
	public class DataBattleChoiceOption
	{
		public int ID;

		public string Title;

		public string Des;

		public string OptionScript;

		public int[] Args;

		public string modID;

		public string nameInMod;
	}
}

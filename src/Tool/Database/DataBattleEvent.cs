/*
 * Serializable record of one battle event's public fields, with no logic; its arrays and strings
 * have no meaning except in code that reads them.
 */
using System;

namespace Tool.Database
{
	[Serializable]
	public class DataBattleEvent
	{
		public int ID;

		public string Name;

		public bool InGame;

		public int[] Pros;

		public string Des;

		public string Effect;

		public int[] Args;

		public string ExtraInfo;

		public string SkillPath;

		public string Sprite;

		public int[] BanEnemyIDs;

		public int[] BanPhases;

		public string modID;

		public string nameInMod;
	}
}

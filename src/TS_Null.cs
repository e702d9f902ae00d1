using UnityEngine;
using Tool.Database;
/// <summary>
/// 表空技能，什么都不干
/// </summary>
public class TS_Null : TreasureSkill
{

}

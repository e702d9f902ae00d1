public enum Race
{
    Human,
    AI,
    Animal,
    Treant,
    /// <summary>
    /// Gaps in the numbering keep All and Tutorial apart from the real races.
    /// </summary>
    All=9,//无任何背景
    Tutorial=10,//教程背景
}

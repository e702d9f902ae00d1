using System.Collections.Generic;


/// <summary>
/// 给自定义模式的详细内容，独立出来，用json存储
/// </summary>
[System.Serializable]
public class CusMod
{
    // 额外-------------------------------------------------------------------------------

    // 没有随机升职天赋
    public bool noRandomTalent = false;
    // 没有装备改装
    public bool noRe = false;
    // 没有搜索预览
    public bool noPreview = false;
    // 没有遭遇战事件
    public bool noBE = false;
    // 胜利没有星币
    public bool noCoinAfterBattle = false;
    // 胜利没有机动
    public bool noMoveAfterBattle = false;
    // 胜利没有修复
    public bool noRepairAfterBattle = false;
    // 初始hp为1
    public bool initOneHP = false;
    // 每回合自杀
    public bool hitSelfEveryTurn = false;
    // 随机升职天赋
    public bool selectRandomTalent = false;

    // 每次战斗后，自动恢复hp和机动。
    public bool repair = false;

    //------------------------成长树--------------------------------------------------------
    /// <summary>
    /// 是否全事件可见
    /// </summary>
    public bool showAllEvent = false;
    /// <summary>
    /// 无条件精英选的机体
    /// </summary>
    public bool eliteUnitChoice = false;
    /// <summary>
    /// 开始信用卡
    /// </summary>
    public bool initCreditCard=false;

    // 赏金事件 + -

    /// <summary>
    /// 赏金事件，挑选的加入
    /// </summary>
    public bool bountyEvent_shop = true;
    /// <summary>
    /// 赏金事件，挑选的加入
    /// </summary>
    public bool bountyEvent_repair = true;
    /// <summary>
    /// 赏金事件，挑选的加入
    /// </summary>
    public bool bountyEvent_upgrade = false;

    // 基础要素------------------------------------------------------------------------------

    /// <summary>
    /// 假期持续天数
    /// </summary>
    public int vacationDays;
    /// <summary>
    /// 商品价格调整
    /// </summary>
    public int shopPrice;
    /// <summary>
    /// 初始星币
    /// </summary>
    public int initCoin = 12;
    /// <summary>
    /// 回合数初始
    /// </summary>
    public int energyTurnFirst = 4;
    /// <summary>
    /// 每回合能量增加
    /// </summary>
    public int energyTurn = 3;
    /// <summary>
    /// 敌舰hp
    /// </summary>
    public int enemyHP = 100;
    /// <summary>
    /// 小怪数量
    /// </summary>
    public int enemyNumNormal = 2;
    /// <summary>
    /// 精英数量
    /// </summary>
    public int enemyNumElite = 1;
    /// <summary>
    /// boss数量
    /// </summary>
    public int enemyNumBoss = 1;
    /// <summary>
    /// 仅仅第一次精英的机力限制降低
    /// </summary>
    public bool onlyFirstEliteLoadLimit = true;

    /// <summary>
    /// 敌军顺序，0是小怪，1是精英，2是boss
    /// </summary>
    public List<int> enemyOrder = new List<int>()
    {
        0, 0, 1, 2
    };
}

/*
 * Defines a set of talent skills, each a TalentSkill subclass that reacts to the game hooks named
 * by its interfaces (power loads, turn and battle phases, previews, per-frame updates) and changes
 * energy, power counts, rewards or choice sizes. TA_Lightinglink remembers the last loaded power
 * and, on the next same-side load, loads energy into every unit on the integer points between the
 * two units. Its preview draws a line and colours it by whether any load would succeed.
 * TA_LimitTimer and TA_Musician share static UI and state across instances: InitBattleSkill clears
 * it, the battleInit event elects the first responder as cur, and only cur drives the countdown or
 * the note sequence, while the musician bonus scales with how many instances joined. The other
 * skills grow a chance until a power is duplicated, add rewards after battles, raise global Define
 * values, or cap the treasure count by removing the first-listed treasures.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TMPro;
using Febucci.UI;
using Tool.Database;

/* 照明连接 */
public class TA_Lightinglink : TalentSkill, IPowerLoaded, IUpdater, IPreviewEnd
{
    // 最新的能量球
    private PowerData last = null;
    // 标记
    private GameObject mark;
    // 连线
    private LineRenderer lineRenderer;
    // 激活时的材质
    private Material succ;
    // 默认连线材质
    private Material normal;
    // 装载次数
    private int times = 1;

    /// <summary>
    /// Resets the link for a new controller: it forgets the previous power, rebuilds the hidden
    /// mark and line, and sets how many times each linked unit is loaded. times starts at 1 and
    /// gains the talent's global value only when that value is positive. With a global value of 2,
    /// each unit on the link receives three loads; a zero or negative value leaves it at one.
    /// </summary>
    public override void OnInitController(ShipController shipController)
    {
        base.OnInitController(shipController);
        last = null;
        CreateMark();
        mark.gameObject.SetActive(false);
        // 默认相同颜色
        times = 1;
        int add = GetTalentGlobalValue(dataTalent.ID);
        if(add > 0)
        {
            times += add;
        }
    }

    // 初始化标记
    private void CreateMark()
    {
        // Destroying the earlier mark, and below the earlier line, keeps repeated initialisation
        // from leaving duplicate objects under the bar panel.
        if (mark != null) GameObject.Destroy(mark);
        mark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_Lightinglink");
        mark.transform.SetParent(shipController.shipVisual.barPanel.transform);
        mark.transform.localPosition = Vector3.zero;
        mark.transform.localScale = Vector3.one;

        // 连线
        if (lineRenderer != null) GameObject.Destroy(lineRenderer.gameObject);
        lineRenderer = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_Lightinglink_Trail").GetComponent<LineRenderer>();
        lineRenderer.transform.SetParent(shipController.shipVisual.barPanel.transform);
        lineRenderer.transform.localPosition = Vector3.zero;
        lineRenderer.transform.localScale = Vector3.one;
        // 默认材质
        normal = lineRenderer.material;        
        // The prefab's own material is kept as the default, so OnPowerLoadedPreview can switch
        // between it and this success material.
        succ = Materials.GetMaterial("Material/Unit/LightingLinkSucc");

        TrailOff();
    }

    // 连线开启
    private void TrailOn(Vector3 targetPos)
    {
        // Draws from the unit of the most recent loaded power to targetPos. With no previous unit
        // there is nothing to connect, so the line is hidden instead.
        if (lineRenderer == null) return;
        if (last == null || last.shipUnitController == null) 
        { 
            TrailOff();
            return;
        }
        lineRenderer.gameObject.SetActive(true);
        lineRenderer.SetPosition(0, last.shipUnitController.transform.position);
        lineRenderer.SetPosition(1, targetPos);
    }

    // 连线关闭
    private void TrailOff()
    {
        if (lineRenderer != null)
        {
            lineRenderer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the preview line once a preview ends, so it does not stay on screen.
    /// </summary>
    public void OnPreviewEnd()
    {
        TrailOff();
    }

    // 收录赋能
    public void OnPowerLoaded(PowerData powerData)
    {
        // 当前赋能补给的源头不在战舰附近则不起效
        if (powerData.from == null) return;
        if (powerData.from.powerController == null) return;
        // 所有赋能补给都会起效
        // 最新赋能补给
        PowerData newPowerData = powerData;
        // The incoming power always becomes the new link end, even when no chain forms, so the
        // next load links from it. The previous end is kept in oldPower for this one comparison
        // only.
        PowerData oldPower = last;       
        last = newPowerData;

        if (oldPower == null) return;
        if (oldPower.shipUnitController == null) return;        
        // A link only forms between two units whose ship controllers have the same playerflag.
        if (last.shipUnitController.shipController.playerflag != oldPower.shipUnitController.shipController.playerflag) return;
        // Only lattice points strictly between the two unit coordinates are returned, so the two
        // linked units themselves are never loaded. For example, (0,0) and (6,3) give (2,1) and
        // (4,2).
        List<Vector2Int> points = GetPointsOnLine(oldPower.shipUnitController.coor, last.shipUnitController.coor);
        // playerflag picks which unit list to scan: the skill's own ship units when set, the
        // opposite ship units otherwise.
        if(last.shipUnitController.shipController.playerflag)
        {
            // 起点位于当前延伸链条上的火炮，装载赋能
            foreach(ShipUnitController unit in GetShipUnits())
            {
                if (points.Contains(unit.coor))
                {
                    // Each matching unit receives times separate EnergyData loads, built from
                    // args[0] and args[1] with args[1] cast to PowerColor.
                    for(int c = 0;c < times;c++)
                    unit.LoadEnergy(new EnergyData(args[0],(PowerColor)args[1]),null,true);
                }
            }
        }
        else
        {
            foreach (ShipUnitController unit in GetOppositeShipUnits())
            {
                if (points.Contains(unit.coor))
                {
                    for (int c = 0; c < times; c++)
                        unit.LoadEnergy(new EnergyData(args[0], (PowerColor)args[1]), null,true);
                }
            }
        }
    }

    /// <summary>
    /// Preview counterpart of OnPowerLoaded. It tests the chain from the stored end to the
    /// candidate without replacing last, so previews never move the link.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        // 当前赋能补给的源头不在战舰附近则不起效
        if (powerData.from == null) return;
        if (powerData.from.powerController == null) return;
        // 所有赋能补给都会起效
        if (last == null) return;
        if (last.shipUnitController == null) return;
        if (last.shipUnitController.shipController.playerflag != powerData.shipUnitController.shipController.playerflag) return;
        List<Vector2Int> points = GetPointsOnLine(last.shipUnitController.coor, powerData.shipUnitController.coor);
        // ok becomes true if any single preview load on any unit along the line reports success;
        // it decides the line material below.
        bool ok = false;
        if (last.shipUnitController.shipController.playerflag)
        {
            // 起点位于当前延伸链条上的火炮，装载赋能
            foreach (ShipUnitController unit in GetShipUnits())
            {
                if (points.Contains(unit.coor))
                {
                    for (int c = 0; c < times; c++)
                    {
                        if (unit.LoadEnergyPreview(new EnergyData(args[0], (PowerColor)args[1]), null))
                        {
                            ok = true;
                        }
                    }
                 }
                
            }
        }
        else
        {
            foreach (ShipUnitController unit in GetOppositeShipUnits())
            {
                if (points.Contains(unit.coor))
                {
                    for (int c = 0; c < times; c++)
                    {
                        if (unit.LoadEnergyPreview(new EnergyData(args[0], (PowerColor)args[1]), null))
                        {
                            ok = true;
                        }
                    }
                }
            }
        }
        // Reached only when a same-side previous end exists. The line is drawn to the candidate
        // even when no unit lies on the path, and in that case it shows the default material.
        TrailOn(powerData.shipUnitController.transform.position);
        if (ok)
        {
            lineRenderer.material = succ;
        }
        else
        {
            lineRenderer.material = normal;
        }
    }

    /// <summary>
    /// Each frame while a power is being dragged, shows the mark over the unit that received the
    /// last power, so the player sees where a new link would start; otherwise the mark is hidden.
    /// </summary>
    public void OnUpdater()
    {
        // 无决定赋能生成者则不启效
        if (last == null) return;
        if (mark == null) return;
        // 无效的赋能生成者
        if (last.shipUnitController == null) return;

        if (PowerController.draggingPowerController == null)
        {
            mark.gameObject.SetActive(false);
            return;
        }
        mark.gameObject.SetActive(true);
        mark.transform.position = last.shipUnitController.transform.position;
    }

    // 获取A和B点之间整点
    public List<Vector2Int> GetPointsOnLine(Vector2Int A, Vector2Int B)
    {
        // Returns the integer points strictly between A and B. The gcd of the coordinate
        // differences splits the segment into that many equal integer steps, and the interior step
        // ends are collected. Equal points give gcd 0 and an empty list, and a gcd of 1, such as
        // (0,0) to (1,2), also yields none. Negative differences work because the steps keep their
        // sign: (4,0) to (0,0) gives gcd 4, step (-1,0), and the points (3,0), (2,0), (1,0).
        List<Vector2Int> result = new List<Vector2Int>();
        // 计算两点间的差值
        int dx = B.x - A.x;
        int dy = B.y - A.y;

        // 最大公约数
        int gcdVal = GCD(dx, dy);
        if (gcdVal == 0)
        {
            return result;
        }

        // 最大公约数为n，则有n - 1个整点
        int parts = gcdVal;

        // 每个分段的增量
        int stepX = dx / parts;
        int stepY = dy / parts;

        // 计算中间的n - 1个比例点
        for (int i = 1; i < parts; i++)
        {
            result.Add(new Vector2Int(A.x + stepX * i, A.y + stepY * i));
        }

        return result;
    }

    // 计算最大公约数
    private int GCD(int a, int b)
    {
        // Euclid's algorithm on absolute values. For example, GCD(6,-3) starts with a=6, b=3, then
        // becomes a=3, b=0 and returns 3. GCD(0,0) returns 0, which GetPointsOnLine uses to detect
        // identical points.
        a = Mathf.Abs(a);
        b = Mathf.Abs(b);

        while (b != 0)
        {
            int temp = b;
            b = a % b;
            a = temp;
        }
        return a;
    }
}
/* 时限 */
public class TA_LimitTimer : TalentSkill, IBattleStartPreBefore, IProcessInited, IPlayerTurn, IUpdater, IPlayerTurnEnd
{
    // 当前玩家回合
    private bool playerTurn = false;
    // 计时
    private float timer = 0;
    /// <summary>
    /// The UI and argument text are static, so a single countdown widget is shared however many
    /// instances exist; only the elected cur instance drives it.
    /// </summary>
    private static TextMeshProUGUI uiText;
    private static Image uiImage;
    private static GameObject ui;
    private static string argsString;
    private int lastTime = 0;
    private int nowTime = 0;
    // 启动的随从
    private static List<TA_LimitTimer> enables = new List<TA_LimitTimer>();
    /// <summary>
    /// cur is the first instance to handle battleInit. Every per-turn method returns early on the
    /// other instances, so several copies never run parallel timers.
    /// </summary>
    private static TA_LimitTimer cur;
    private bool init;

    /// <summary>
    /// Clears the shared election state and subscribes to battleInit. Because each instance clears
    /// cur and enables here, all instances must run this before battleInit fires, or an earlier
    /// winner would be discarded.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, BattleInit);
        cur = null;
        enables.Clear();
        init = false;
        timer = 0;
        playerTurn = false;
    }
    
    protected override  void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, BattleInit);
    }
    /// <summary>
    /// The first caller becomes cur; every caller is recorded in enables.
    /// </summary>
    private void BattleInit()
    {
        if (cur == null) cur = this;
        enables.Add(this);
    }

    /// <summary>
    /// Builds the countdown UI once, on cur only; init stops a second call in the same battle from
    /// loading another copy. args[1] is the limit that the accumulated Time.deltaTime is compared
    /// with, and it is also shown as the starting text.
    /// </summary>
    public void OnBattleStartPreBefore()
    {
        if (cur != this) return;
        if (init) return;
        init = true;
        ui = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_LimitTimer");
        ui.transform.SetParent(shipController.shipVisual.barPanel.transform);
        ui.transform.localPosition = Vector3.zero;
        ui.transform.localScale = Vector3.one;
        uiImage = ui.transform.Find("Fill").GetComponent<Image>();
        uiText = ui.GetComponentInChildren<TextMeshProUGUI>();
        argsString = args[1].ToString();
        uiImage.fillAmount = 0;
        uiText.text = argsString;
        timer = 0;
    }

    // 玩家回合开始时
    public void OnPlayerTurn()
    {
        if (cur != this) return;
        playerTurn = true;
    }

    public void OnPlayerTurnEnd()
    {
        if (cur != this) return;
        playerTurn = false;
    }

    public void OnUpdater()
    {
        if (ui == null) return;
        if (cur != this) return;
        // Outside the player's turn everything is reset to the full limit, so each turn starts a
        // fresh countdown.
        if (!playerTurn)
        {
            timer = 0;
            uiImage.fillAmount = 0;
            uiText.text = argsString;
            lastTime = 0;
            nowTime = 0;
            return;
        }
        // While BattleChoicePanel.on is set, the timer does not advance and the display is left
        // unchanged.
        if (BattleChoicePanel.on) return;
        timer += Time.deltaTime;
        // When the limit is reached, the turn is ended through BattleManager. playerTurn is
        // cleared first so later frames take the reset branch instead of ending the turn again.
        if (timer >= args[1])
        {
            playerTurn = false;
            Singleton<BattleManager>.Instance().EndTurn();            
            timer = 0;
        }
        // The fill works out to timer divided by the limit: with a limit of 30 and timer at 12, 1
        // - 18/30 = 0.4. nowTime truncates the remaining seconds, so 17.6 seconds left shows 17.
        uiImage.fillAmount = 1 - (args[1] - timer) / args[1];
        nowTime = (int)(args[1] - timer);
        // The text and its pop effect update only when the whole-second value changes. Values of 5
        // and below use 2 as the first effect argument instead of 1.25.
        if (nowTime != lastTime)
        {
            lastTime = nowTime;
            uiText.text = nowTime.ToString();
            if (nowTime > 5)
            {
                Singleton<UIManager>.Instance().TextEffectIn(uiText.gameObject,1.25f,0.25f);
            }
            else
            {
                Singleton<UIManager>.Instance().TextEffectIn(uiText.gameObject, 2f, 0.25f);
            }
        }
    }

    /// <summary>
    /// This is not limited to cur, so every instance adds args[0] to both the initial and the
    /// per-turn power counts.
    /// </summary>
    public void OnProcessInited()
    {
        Define.defineValue.powerInitNum += args[0];
        Define.defineValue.powerNumEveryTurn += args[0];
    }
}
/* 幸运能量 */
public class TA_LuckyEnergy : TalentSkill, IPowerLoaded
{
    // 补给能量初始值
    private int initVal;
    // 每回合补给能量增量
    private int addVal;

    /// <summary>
    /// count holds the current success chance, shown with a percent sign by ProcessText. It is
    /// reset to the initial value on init, on battle init and on removal.
    /// </summary>
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        count.Value = GetInitVal();
        SignProcessText();
    }
    public override  void InitBattleSkill()
    {
        base.InitBattleSkill();
        count.Value = GetInitVal();
    }

    public void Refresh()
    {
        // 重建回合
        count.Value = GetInitVal();
    }

    /// <summary>
    /// Both the base and the increment add the same talent global value. With args[0]=10, args[1]=5
    /// and a global value of 2, the chance starts at 12 and rises by 7 per miss.
    /// </summary>
    private int GetInitVal()
    {
        return args[0] + GetTalentGlobalValue(dataTalent.ID);
    }

    private int GetAddVal()
    {
        return args[1] + GetTalentGlobalValue(dataTalent.ID);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        count.Value = GetInitVal();
    }

    protected override void ProcessText()
    {
        if (slotResult != null) slotResult.processText.text = string.Format(count.GetPrivateValue() + "%");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        // 当前赋能补给的源头不在战舰附近则不起效
        if (powerData.from == null) return;
        if (powerData.from.powerController == null) return;
        // 所有赋能补给都会起效
        Blink();
        // A roll from RandomRange(0, 100) below the current chance succeeds: it resets the chance
        // and creates a power of the loaded color with the source's colors. Each miss raises the
        // chance, so with the numbers above it goes 12, 19, 26 until a hit.
        if (Utils.UtilsClass.RandomRange(0, 100, "key_" + GetType().Name) < count.Value)
        {
            // 成功
            // 重置概率
            count.Value = GetInitVal();
            CreatePower(powerData.power, powerData.GetFromPowerColors());
        }
        else
        {
            // 概率增益
            count.Value += GetAddVal();
        }
    }

    /// <summary>
    /// Empty, so previews show nothing for this skill.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {

    }
}
/* 好友（仅发生到常规舰能生效） */
public class TA_MakeFriends : TalentSkill, IBattleEnd
{
    /// <summary>
    /// except is static and shared by all instances. Clearing it at each battle start means
    /// exclusions only carry between instances handling the same battle end.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        except.Clear();
    }

    public void OnBattleEnd()
    {
        // Only elite battles count, and the skill stops granting once count reaches 2.
        if (Singleton<BattleManager>.Instance().enemyType != EnemyType.Elite) return;
        if (count.Value >= 2) return;
        Wanted wanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;
        if (wanted != null)
        {
            count.Value += 1;
            // 添加奖励
            List<int> idList = new List<int>();
            // Two random pilot talents are drawn while skipping IDs already in except. They are
            // then added to except, so another instance at the same battle end cannot offer the
            // same ones.
            foreach (DataTalent item in RandomTypes.RandomPilotTalent(2, except, "key_" + GetType().Name))
            {
                idList.Add(item.ID);
                except.Add(item.ID);
            }
            wanted.SetExtraTalentChoice(idList);
        }

        // Blink runs even when there is no current wanted, as long as the elite and count checks
        // passed.
        Blink();
    }
    private static List<int>except = new List<int>();    
}
/* 啵啵 */
public class TA_MoneyMoney : TalentSkill, IBattleEnd
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        SignProcessText();
    }

    protected override void ProcessText()
    {
        if (slotResult != null) slotResult.processText.text = count.Value.ToString();
    }
    public void OnBattleEnd()
    {
        // The bonus is 10% of the current star coins, rounded up: 25 coins gives ceil(2.5) = 3,
        // and 1 coin gives 1. With 0 coins, add is 0 and nothing is granted, counted or blinked.
        int add = (int)Math.Ceiling(Singleton<WantedManager>.Instance().wantedProcess.starCoin * 0.1f);
        if (add > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(add);
            // count accumulates the total granted, and it is what ProcessText shows.
            count.Value += add;
            Blink();
        }
    }
}

/* 选择数量 */
public class TA_MoreChoice : TalentSkill, IProcessInited
{
    /// <summary>
    /// Each instance raises both the unit and the treasure choice counts by one when the process
    /// initialises.
    /// </summary>
    public void OnProcessInited()
    {
        Define.defineValue.unitChoiceNum++;
        Define.defineValue.treasureChoiceNum++;
    }
}
/* 敌人移动 */
public class TA_MoveEnemy : TalentSkill, IPlayerTurnInit,IBattleStartPreBefore
{
    public void OnBattleStartPreBefore()
    {
        // Resets the shared counter at battle start, so increments from an earlier battle do not
        // carry over.
        Define.defineValue.enemyMoveCell = 0;        
    }

    public void OnPlayerTurnInit()
    {
        // Only on the first round, each instance adds one to the counter, so two instances give 2.
        // If the enemy bar has no move cell yet, SetMoveCell is called and the method returns
        // without writing enemyMoveCount. Otherwise the existing cell, cast to ShipMoveCellEnemy,
        // gets the count and is shown.
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            Define.defineValue.enemyMoveCell += 1;
            if (Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.shipMoveCell == null)
            {
                Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.SetMoveCell(Singleton<BattleManager>.Instance().enemyShip);
                return;
            }
            (Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.shipMoveCell as ShipMoveCellEnemy).enemyMoveCount = Define.defineValue.enemyMoveCell;
            Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.shipMoveCell.gameObject.SetActive(true);
        }
        else
        {
            // From round two onward, the count is zeroed and any existing move cell is hidden.
            Define.defineValue.enemyMoveCell = 0;
            // 清除
            if (Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.shipMoveCell != null)
            {
                Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.shipMoveCell.gameObject.SetActive(false);
            }
        }
    }
}
/* 乐师 */
public class TA_Musician : TalentSkill, IBattleStartPreBefore, IBattleStartPre, IBattleClear, ILoadPowerPre, IPreviewStart, IRangeEffectUnit, ICreatedPower, IPowerPointUp
{
    // 随机的3种颜色序列
    private static List<int> random3 = new List<int>();
    // 演奏中的序列
    private static List<int> check3 = new List<int>();
    // 演奏中的序列
    private static List<int> check3Preview = new List<int>();
    /// <summary>
    /// These are sound name prefixes; the played color number is appended to load_ and wrong.
    /// </summary>
    private string load_ = "Musician_Load_";
    private string wrong = "Musician_LoadWrongNote_";
    private string suc = "Musician_Succ";
    // ui
    private static GameObject ui;
    private static TextMeshProUGUI uiText;
    // 安排
    private static TA_Musician cur;
    // 标记
    private static List<GameObject> marks = new List<GameObject>();
    /// <summary>
    /// Holds the hand energies whose color matches the next required note; RefreshMarks rebuilds
    /// it.
    /// </summary>
    private static List<EnergyData> powerControllers = new List<EnergyData>();
    // 启动的随从
    private static List<TA_Musician> enables = new List<TA_Musician>();

    /// <summary>
    /// Only cur renders. With random3 = [1,4,2] and check3 = [1], the text is 1 followed by 4 and 2
    /// wrapped in gray, and it is copied to every enabled instance's slot and to the shared UI. An
    /// empty random3 clears all these texts.
    /// </summary>
    protected override void ProcessText()
    {
        if (cur != this) return;
        if (uiText == null) return;
        if (random3.Count == 0)
        {
            foreach (var item in enables)
            {
                item.slotResult.processText.text = null;
            }
            uiText.text = null;
        }
        else
        {
            string text = "";
            for (int i = 0; i < random3.Count; i++)
            {
                if (check3.Count > i)
                {
                    text += random3[i].ToString();
                }
                else
                {
                    text += RareColor.GetColorForm(RareColor.grayString, random3[i].ToString());
                }
            }
            foreach (var item in enables)
            {
                item.slotResult.processText.text = text;
            }
            uiText.text = text;
            RefreshMarks();
        }
    }

    // 建立系统标记
    private void RefreshMarks()
    {
        // Hides all existing marks, then marks every hand energy whose color equals
        // random3[check3.Count], the next note the player must play.
        if (cur != this) return;
        // 玩家牌库/手牌牌库里所有符合的卡牌
        Utils.UtilsClass.RemoveNull<GameObject>(marks);
        foreach (GameObject item in marks)
        {
            if (item != null) item.SetActive(false);
        }
        powerControllers.Clear();
        var color = random3[check3.Count];
        foreach (var item in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (item.power == color)
            {
                powerControllers.Add(item);
            }
        }
        foreach (var item in powerControllers)
        {
            GameObject mark = Utils.UtilsClass.CreateGameObjectByLowUse(marks, item.powerController.aboveBase, FilePath.effectTalent + "UI_TA_Musician_Mark");
            mark.transform.localPosition = Vector3.zero;
            mark.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Marks are destroyed and the static list is cleared, since they would otherwise outlive this
    /// skill.
    /// </summary>
    public override void RemoveListener()
    {
        base.RemoveListener();
        // 删除系统标记
        Utils.UtilsClass.RemoveNull<GameObject>(marks);
        foreach (GameObject item in marks)
        {
            GameObject.Destroy(item);
        }
        marks.Clear();
    }

    /// <summary>
    /// Uses the same election as TA_LimitTimer: clearing cur and enables in every instance relies
    /// on all instances initialising before battleInit fires. It also subscribes to the real and
    /// preview pre-load events.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, BattleInit);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPre, OnLoadPowerPre);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPrePreview, OnLoadPowerPrePreview);
        cur = null;
        enables.Clear();
    }
    
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, BattleInit);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPre, OnLoadPowerPre);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPrePreview, OnLoadPowerPrePreview);
    }
    private void BattleInit()
    {
        if (cur == null) cur = this;
        enables.Add(this);
    }

    public void OnBattleStartPreBefore()
    {
        // cur picks the sequence: length 3, or 2 when the talent's global value is exactly 1,
        // drawn from InitNumsPool with the keyed random helper. Real progress is cleared.
        if (cur != this) return;
        // 随机出需求的颜色序列
        num.Value = 3;
        if (GetTalentGlobalValue(talent.id) == 1)
        {
            num.Value = 2;
        }
        random3.Clear();
        check3.Clear();
        List<DynamicValue<int>> nums = new List<DynamicValue<int>>();
        InitNumsPool(num.Value, nums);
        foreach (var item in Utils.UtilsClass.RandomValues(nums, num.Value, "key_" + GetType().Name))
        {
            random3.Add(item.Value);
        }
    }

    // 初始化需求颜色样本池
    private List<DynamicValue<int>> InitNumsPool(int count, List<DynamicValue<int>> result)
    {
        // Adds one entry per color in powerWeights and powerWeightsCD, then calls itself to append
        // the same lists again until the pool holds at least count entries. With two colors and
        // count 3, the first pass gives 2 entries and the second gives 4, so each color then
        // appears twice.
        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeights)
        {
            result.Add(new DynamicValue<int>(item.power));
        }
        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeightsCD)
        {
            result.Add(new DynamicValue<int>(item.power));
        }
        if (count <= result.Count)
        {
            return result;
        }
        else
        {
            return InitNumsPool(count, result);
        }
    }


    public void OnBattleStartPre()
    {
        if (cur != this) return;
        // The UI is static and loaded once; later battles reuse it and only fetch the text
        // component again.
        if (ui == null)
        {
            ui = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_Musician");
            ui.transform.SetParent(shipController.shipVisual.barPanel.transform);
            ui.transform.localPosition = Vector3.zero;
            ui.transform.localScale = Vector3.one;
        }
        uiText = ui.GetComponentInChildren<TextMeshProUGUI>();
        ProcessText();
    }

    public void OnBattleClear()
    {
        // Clearing random3 makes ProcessText blank every display.
        if (cur != this) return;
        random3.Clear();
        ProcessText();
    }

    public void OnLoadPowerPre(PowerData powerData)
    {
        if (cur != this) return;
        // Only loads that come from a power controller advance the melody.
        if (powerData.from.powerController == null) return;
        Check(check3, powerData.power);
        ProcessText();
    }

    public void OnLoadPowerPrePreview(PowerData powerData)
    {
        if (cur != this) return;
        if (powerData.from.powerController == null) return;
        // The preview tracks progress in check3Preview, which OnPreviewStart seeds from check3. A
        // mismatch only clears it, unlike Check, which also retries the note as a new first note.
        if (random3[check3Preview.Count] == powerData.power)
        {
            check3Preview.Add(powerData.power);
            if (check3Preview.Count == num.Value)
            {
                foreach (var item in GetShipCannons())
                {
                    // The bonus scales with the number of enabled instances: args[0] = 2 with
                    // three musicians gives each cannon a PowerExtra of 6.
                    item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count));
                }
                Blinks();
                check3Preview.Clear();
            }
        }
        else
        {
            check3Preview.Clear();
        }
    }

    private void Blinks()
    {
        foreach (var item in enables)
        {
            item.Blink();
        }
    }

    /// <summary>
    /// Advances list when p equals the next required note. On completion, every cannon gets
    /// PowerExtra of args[0] times enables.Count, the success sound plays and list restarts. On a
    /// mismatch, list is cleared and p is tested again as the first note. With the sequence 1,4,2,
    /// playing 1 then 1 leaves list as [1], while playing 1 then 3 plays the wrong-note sound and
    /// leaves it empty.
    /// </summary>
    private void Check(List<int> list, int p)
    {
        if (cur != this) return;
        if (random3[list.Count] == p)
        {
            list.Add(p);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + load_ + p.ToString(),false,null,true);
            if (list.Count == num.Value)
            {
                foreach (var item in GetShipCannons())
                {
                    item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count), false);
                }
                Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + suc, false, null, true);
                Blinks();
                list.Clear();
            }
        }
        else
        {
            list.Clear();
            if (random3[list.Count] == p)
            {
                list.Add(p);
                Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + load_ + p.ToString(), false, null, true);
                if (list.Count == num.Value)
                {
                    foreach (var item in GetShipCannons())
                    {
                        item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count), false);
                    }
                    Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + suc, false, null, true);
                    Blinks();
                    list.Clear();
                }
            }
            else
            {
                Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + wrong + p.ToString(), false, null, true);
            }
        }
    }

    private void CheckPreview(List<int> list, int p)
    {
        if (cur != this) return;
        if (random3[list.Count] == p)
        {
            list.Add(p);
            if (list.Count == num.Value)
            {
                foreach (var item in GetShipCannons())
                {
                    item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count));
                }
                Blinks();
                list.Clear();
            }
        }
        else
        {
            list.Clear();
            CheckPreview(list, p);
        }
    }
    /// <summary>
    /// Copies real progress into check3Preview, so each preview starts from the notes actually
    /// played.
    /// </summary>
    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        if (cur != this) return;
        check3Preview.Clear();
        foreach (var item in check3)
        {
            check3Preview.Add(item);
        }
    }

    /// <summary>
    /// Applies range effects of this skill only to the ship's cannons, invoking the action once per
    /// cannon.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }

    public void OnCreatedPower(EnergyData energyData)
    {
        // The hand has changed, so the marks for the next note are rebuilt; RefreshMarks returns
        // early on instances other than cur.
        RefreshMarks();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
    }

    public void OnPowerPointUp(PowerController powerController)
    {
        // Picking up a power also changes what is in hand, so the marks are rebuilt here too.
        RefreshMarks();
    }

    public void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview)
    {
    }
}
/* 吹毛求疵 */
public class TA_Nitpick : TalentSkill, IProcessInited, IBattleEnd
{
    /// <summary>
    /// Static, so one toggle object is shared by all instances; SetButton creates it on first use.
    /// </summary>
    public static EffectSwitch effectSwitch;
    // 品质概率
    private int rare_1;
    private int rare_2;
    private int rare_3;
    /// <summary>
    /// The treasure cap is args[0] plus the talent's global value; Check removes treasures above
    /// it.
    /// </summary>
    public int GetLimit()
    {
        return GetTalentGlobalValue(dataTalent.ID) + args[0];
    }
    public override void InitNormalSkill()
    {
        // Outside battle, subscribes to the banner and treasure-added events and places the toggle
        // right away.
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.bannerShow, SetButton);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasureAfter, OnAdd);
        SetButton();
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.bannerShow, SetButton);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasureAfter, OnAdd);
        // Destroyed Unity objects compare equal to null, so a later SetButton loads a fresh
        // toggle.
        if (effectSwitch != null)
            GameObject.DestroyImmediate(effectSwitch.gameObject);
    }

    // 战斗完结算前调用
    public void OnBattleEnd()
    {
        // 敌舰不奇遇
        if (Singleton<WantedManager>.Instance().wantedProcess == null) return;
        // When a wanted process exists, rarity weights are set before drawing.
        SetRare();
        // 击杀发生1选择的奇遇
        List<DataTreasure> choices = RandomTypes.RandomDataTreasuresByRare(Define.defineValue.treasureChoiceNum + 1, rare_1, rare_2, rare_3, null, null, "key_" + GetType().Name);
        // Offers one more treasure than the normal choice count, drawn with the weights from
        // SetRare; an empty draw adds nothing.
        if (choices.Count == 0) return;
        List<int> idlist = new List<int>();
        foreach (DataTreasure treasure in choices)
        {
            idlist.Add(treasure.ID);
        }
        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraTreasureChoice(idlist);
    }

    // 设置概率
    private void SetRare()
    {
        // The weights follow the current big phase, and each set sums to 100: phase 0 gives
        // 60/35/5, phase 1 gives 35/50/15, and any later phase gives 20/50/30.
        int bigPhase = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase;
        if (bigPhase == 0)
        {
            rare_1 = 60;
            rare_2 = 35;
            rare_3 = 5;
        }
        else if (bigPhase == 1)
        {
            rare_1 = 35;
            rare_2 = 50;
            rare_3 = 15;
        }
        else
        {
            rare_1 = 20;
            rare_2 = 50;
            rare_3 = 30;
        }
    }
    public void OnProcessInited()
    {
        // Does nothing until the wanted process has initialised, then attaches the toggle only if
        // the banner panel exists.
        if (!Singleton<WantedManager>.Instance().wantedProcess.inited) return;
        if (Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel) != null)
       {            
            SetButton();
        }
    }

    private void SetButton()
    {
        // Loaded on first use only, then placed into the banner panel on each call; the placement
        // is skipped when no banner panel is found.
        if (effectSwitch == null)
        {
            effectSwitch = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.uiEffect + "ES_Nitpick").GetComponent<EffectSwitch>();
        }
        BannerPanel bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (bannerPanel == null) return;
        bannerPanel.SetParentEffectSwitchContent(effectSwitch);
    }

    // 遗物添加后尝试删除
    public void OnAdd(ItemTreasure itemTreasure)
    {
        Check();
    }

    private void Check()
    {
        // Removes treasures from the front of the list one at a time, recursing until the count is
        // within the limit. With a limit of 3 and five treasures, the first two are removed. A
        // removed treasure goes back to the pool only when InGame is set and GainType is 0 or 1.
        if (Singleton<ItemManager>.Instance().treasures.Count > GetLimit())
        {
            ItemTreasure itemTreasure = Singleton<ItemManager>.Instance().treasures[0];
            Singleton<ItemManager>.Instance().RemoveTreasure(itemTreasure);
            DataTreasure dataTreasure = itemTreasure.dataTreasure;
            if (dataTreasure.InGame)
            {
                if (dataTreasure.GainType == 0 || dataTreasure.GainType == 1)
                {
                    Singleton<WantedManager>.Instance().wantedProcess.AddTreasurePool(dataTreasure);
                }
            }
            Check();
        }
    }
}

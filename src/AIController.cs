/*
 * Base for enemy-ship AI. Init stores the ship data, controller and AISequence, marks the skill as
 * not the player's, and calls InitListener, which runs InitBattleSkill and registers Updater for
 * every frame. Subclasses hook events in InitBattleSkill and unhook them in RemoveBattleSkill.
 * Other methods edit the shared AISequence: the move list, each unit's AIProcess order and its
 * AIPower queue. Pilot lines appear in one lazily created bubble, guarded by a lock that Updater
 * releases after timeInterval seconds.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Utils;

public class AIController : BattleSkill
{
    protected AISequence AISequence;
    public bool surrender = false;
    protected GameObject monsterYell;

    public void Init(EnemyShipData shipData, EnemyShipController shipController, AISequence AISequence)
    {
        this.shipData = shipData;
        this.shipController= shipController;
        this.AISequence = AISequence;

        isPlayer = false;

        InitListener();
    }

    /// <summary>
    /// Key used by YellSurrender; SetSurrenderString replaces it.
    /// </summary>
    string surrenderString = "CustomYell/Surrender";

    /// <summary>
    /// True between InitListener and RemoveListener, so the finalizer unhooks only when the
    /// listeners are still registered.
    /// </summary>
    bool listenerAdded;

    public virtual void InitListener()
    {
        InitBattleSkill();
        MonoManager.Instance().AddUpdateListener(Updater);
        listenerAdded = true;
    }

    public virtual void RemoveListener()
    {
        listenerAdded = false;
        RemoveBattleSkill();
        MonoManager.Instance().RemoveUpdateListener(Updater);
    }

    ~AIController()
    {
        if (listenerAdded)
            RemoveListener();
    }

    /// <summary>
    /// 获取单位
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public EnemyShipUnitController GetUnit(int x, int y)
    {
        // Returns null when no unit is at (x, y), or when the unit there is not an
        // EnemyShipUnitController, since that is what as yields.
        var unit = shipData.FindShipUnitByCoor(x, y); if (unit != null)
            return unit as EnemyShipUnitController;
        return null;
    }

    /// <summary>
    /// 设置mov选项
    /// </summary>
    /// <param name="moveProcess"></param>
    public void SetMovesProcess(MoveProcess moveProcess)
    {
        AISequence.sequnceMoves = moveProcess;
    }

    /// <summary>
    /// 添加mov选项
    /// </summary>
    /// <param name="moves"></param>
    public void InsertMove(Moves moves)
    {
        AISequence.sequnceMoves.moves.Add(moves);
    }

    /// <summary>
    /// 添加攻击模式
    /// </summary>
    /// <param name="enemyShipUnitController"></param>
    /// <param name="AIProcess"></param>
    public void AddAIProcess(EnemyShipUnitController enemyShipUnitController, AIProcess AIProcess)
    {
        AISequence.AddAISequence(enemyShipUnitController, AIProcess);
    }

    public AIProcess GetAIProcess(EnemyShipUnitController enemyShipUnitController)
    {
        // Null for a unit with no AIProcess, so ReOrderAIProcess does nothing for that unit.
        if (AISequence.sequnce.ContainsKey(enemyShipUnitController))
            return AISequence.sequnce[enemyShipUnitController];
        return null;
    }

    public void ReOrderAIProcess(EnemyShipUnitController enemyShipUnitController, int order)
    {
        var process = GetAIProcess(enemyShipUnitController);
        if (process != null)
        {
            process.AIOrder = order;
            AISequence.ReOrder();
        }
    }

    /// <summary>
    /// 添加AIPower
    /// </summary>
    /// <param name="enemyShipUnitController"></param>
    /// <param name="AIPower"></param>
    public void AddAIPowers(EnemyShipUnitController enemyShipUnitController, AIPower AIPower)
    {
        // Indexes the sequence without checking, so the unit must already have an AIProcess with a
        // non-null AIPowers list.
        AISequence.sequnce[enemyShipUnitController].AIPowers.Add(AIPower);
    }

    /// <summary>
    /// 替换下一个AIPower
    /// </summary>
    /// <param name="enemyShipUnitController"></param>
    /// <param name="AIPower"></param>
    public void ReplaceNextAIPowers(EnemyShipUnitController enemyShipUnitController, AIPower AIPower)
    {
        // The slot used is process modulo the queue length. For example, process 5 with 3 powers
        // gives slot 2. An empty queue falls back to InsertNextAIPowers.
        var AIProcess = AISequence.sequnce[enemyShipUnitController];
        if (AIProcess.AIPowers == null)
        {
            AIProcess.AIPowers = new();
        }
        int order=0;
        if(AIProcess.AIPowers.Count>0)
            order = AIProcess.process % AIProcess.AIPowers.Count;
        else
        {
            InsertNextAIPowers(enemyShipUnitController, AIPower);
            return;
        }
        // The displaced power is kept. restore puts it back when the new power's loadCallback
        // fires, then detaches itself so it runs only once.
        AIPower origionAIPower = AIProcess.AIPowers[order];
        AIProcess.AIPowers[order] = AIPower;
        void restore()
        {
            AIProcess.AIPowers[order] = origionAIPower;
            AIPower.loadCallback -= restore;
        }
        AIPower.loadCallback += restore;
    }

    /// <summary>
    /// 添加下一个AIPower
    /// </summary>
    /// <param name="enemyShipUnitController"></param>
    /// <param name="AIPower"></param>
    public void InsertNextAIPowers(EnemyShipUnitController enemyShipUnitController, AIPower AIPower)
    {
        // Inserts at the same slot ReplaceNextAIPowers would use. For example, process 4 with 3
        // powers inserts at index 1, pushing the power that was there back by one.
        var AIProcess = AISequence.sequnce[enemyShipUnitController];
        if (AIProcess.AIPowers == null)
        {
            AIProcess.AIPowers = new();
        }
        int order = 0;
        if (AIProcess.AIPowers.Count > 0)
            order = AIProcess.process % AIProcess.AIPowers.Count;
        AIProcess.AIPowers.Insert(order, AIPower);
        // When the inserted power's loadCallback fires, undo removes it, decrements process and
        // detaches itself so it runs only once.
        void undo()
        {
            AIProcess.AIPowers.Remove(AIPower);
            AIProcess.process--;
            AIPower.loadCallback -= undo;
        }
        AIPower.loadCallback += undo;
    }

    /// <summary>
    /// Skips units without a shipUnitMod. Otherwise it turns off raycasts and slots, gives the
    /// sprites, shadows and slot-base renderers a material created from materialPath, and tweens
    /// its _Process. When the tween completes it restores the default material, switches the slots
    /// back on and re-enables raycasts.
    /// </summary>
    public void UnitCreateEffect(ShipUnitController target, string materialPath)
    {
        if (target.shipUnitVisual.shipUnitMod == null) return;
        target.shipUnitVisual.raycastImage.raycastTarget = false;
        var material = Materials.CreateMaterial(materialPath);
        target.shipUnitVisual.shipUnitMod.SetSpritesAndShadowsMaterial(material);
        foreach (var slot in target.shipUnitVisual.slots)
        {
            if (slot != null)
            {
                slot.off = true;
            }
        }
        foreach (var item in target.shipUnitVisual.slotBase.GetComponentsInChildren<SpriteRenderer>())
        {
            item.material = material;
        }
        float startValue = 0f;
        Materials.SetFloat(material, MaterialName._Process, startValue, 1f, 2f, Ease.Linear, () =>
        {
            target.shipUnitVisual.shipUnitMod.SetSpritesAndShadowsMaterial(target.shipUnitVisual.shipUnitMod.defaultMaterial);
            foreach (var slot in target.shipUnitVisual.slots)
            {
                if (slot != null)
                {
                    slot.off = false;
                }
            }
            foreach (var item in target.shipUnitVisual.slotBase.GetComponentsInChildren<SpriteRenderer>())
            {
                item.material = target.shipUnitVisual.shipUnitMod.defaultMaterial;
            }
            if (target.shipUnitVisual.raycastImage != null)
                target.shipUnitVisual.raycastImage.raycastTarget = true;
        });
    }

    /// <summary>
    /// The start, end and win lines come from the enemy ship's data; an empty entry makes Yell
    /// return without showing anything.
    /// </summary>
    public void YellStart()
    {
        Yell((shipData as EnemyShipData).dataShip.StartYell);
    }

    public void YellEnd()
    {
        Yell((shipData as EnemyShipData).dataShip.EndYell);
    }

    public void YellWin()
    {
        Yell((shipData as EnemyShipData).dataShip.WinYell);
    }

    public void YellSurrender()
    {
        Yell(surrenderString);
    }

    public void SetSurrenderString(string set)
    {
        surrenderString = set;
    }

    /// <summary>
    /// 根据输入的文本随机选择一项播放
    /// </summary>
    /// <param name="yellStrings"></param>
    public void Yell(float timeInterval, params string[] yellStrings)
    {
        // Does nothing when the list is empty. Otherwise it shows one random entry with the given
        // lock interval.
        if (yellStrings.Length == 0) return;
        var temp = yellStrings.ToList().SystemGetRandom();
        Yell(temp, timeInterval);
    }

    /// <summary>
    /// 根据输入的文本随机选择一项播放
    /// </summary>
    /// <param name="yellStrings"></param>
    public void Yell(params string[] yellStrings)
    {
        if (yellStrings.Length == 0) return;
        var temp = yellStrings.ToList().SystemGetRandom();
        Yell(temp);
    }

    /// <summary>
    /// timeInterval is how long a shown line blocks further ones. yellLock is set while they are
    /// blocked. timeCount accumulates frame time in Updater.
    /// </summary>
    float timeInterval = 1f;
    bool yellLock;
    float timeCount;
    /// <summary>
    /// 播放这个文本对应的文案
    /// </summary>
    /// <param name="yellString"></param>
    public void Yell(string yellString, float timeInterval = 1f)
    {
        // All four early returns happen before timeInterval is changed, so a rejected line leaves
        // the current lock untouched.
        if (yellLock) return;
        if (string.IsNullOrEmpty(yellString)) return;
        if (!Define.systemValue.yellOn) return;
        this.timeInterval = timeInterval;
        yellLock = true;
        if (monsterYell == null)
        {
            monsterYell = ResourcesManager.Instance().Load<GameObject>(FilePath.monsterYell);
            monsterYell.transform.SetParent(shipController.shipCanvas.transform, false);
        }
        monsterYell.transform.localPosition = new Vector3(-shipData.GetShipCenter().x, 2, 0);
        MonsterYellPanel monsterYellPanel=monsterYell.GetComponent<MonsterYellPanel>();
        monsterYellPanel.Init((shipController.shipData as EnemyShipData).dataShip.PilotName, yellString, Define.yellTime);
        monsterYellPanel.Show();
    }

    /// <summary>
    /// Runs every frame while registered. Once timeCount reaches timeInterval, it resets to 0 and
    /// the lock clears. For example, at 60 frames per second with interval 1, the lock clears on
    /// about the 60th frame.
    /// </summary>
    public void Updater()
    {
        if (yellLock)
        {
            timeCount += UnityEngine.Time.deltaTime;
            if (timeCount >= timeInterval)
            {
                timeCount = 0;
                yellLock = false;
            }
        }
    }
}

/*
 * Holds the game's global tuning constants and mutable settings, a value wrapper with optional
 * read, limit and change hooks, and a string-keyed event hub. Define exposes static values that
 * are read directly, plus shared DefineValue and SystemValue instances whose fields hold run-wide
 * and user settings. EventCenter keeps a separate dictionary for each listener signature, so a
 * name's listeners live in the dictionary chosen by the delegate type and type arguments of the
 * call. Adding, removing and triggering for one name must use the same type arguments, because
 * each entry is fetched with an `as` cast to that exact type. Coroutine listeners run one after
 * another, each finishing before the next starts, when the returned enumerator is driven by
 * Unity's coroutine runner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System;
using System.Reflection;
using Steamworks;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using LitJson;
using LitJson.Extensions;
using UnityEngine.SceneManagement;
using System.Linq;
#region 全局变量
/// <summary>
/// Static settings read across the game; most are readonly and fixed when the type loads, while
/// volume, globalLight, timeScale, defineValue, systemValue and isHandheld can be reassigned at
/// runtime.
/// </summary>
public class Define
{
    //Version
    public static readonly string ver = "1.0.03";
    public static readonly int deleteVer = 1;
    public static readonly int forceDeleteVer = 10;

    //开关
    public static readonly bool gameMaster = false;
    public static readonly bool demo = false;
    //数值限制
    public static readonly int whitePrice = 8;
    public static readonly int bluePrice = 12;
    public static readonly int purplePrice = 18;
    public static readonly int upgradePrice = 6;
    public static readonly int healPrice = 5;
    public static readonly int healHP = 5;
    public static readonly int powerLimit = 9;
    public static readonly int choiceStarCoin = 3;
    public static readonly float quickAniSpeed = 0.6f;
    public static readonly float yellTime = 2.7f;
    public static readonly int expLimit = 10;
    public static readonly int exp_normal = 2;
    public static readonly int exp_elit = 3;
    public static readonly int exp_boss = 4;
    public static readonly int exp_win = 5;
    public static readonly int shiplvLimit = 10;
    public static readonly int lvLimit = 70;
    public static readonly int difficultyLimit = 9;
    public static readonly int talentRollCountLimit = 3;
    public static readonly int cusModUnlockLV = 30;
    public static readonly int seedLimitlv = 1;
    public static readonly int[] randomTalentLimit = new int[2] { 5, 10 };

    //位置
    public static readonly Vector3 halfCell = new Vector3(0.5f, 0.5f, 0);
    /// <summary>
    /// Same value as halfCell, but a separate field, so changing one leaves the other as it is.
    /// </summary>
    public static readonly Vector3 cellSizeCenterOffset = new Vector3(0.5f, 0.5f, 0);
    public static readonly float AIInterval = 0.2f;
    public static readonly float MoveInterval = 0.5f;
    public static readonly float refitLeftOffset = -5.5f;
    /// <summary>
    /// Its x matches refitLeftOffset, but the two are separate fields, so changing one does not
    /// move the other.
    /// </summary>
    public static readonly Vector3 shipOrigin = new Vector3(-5.5f, 0.25f, 0);
    public static readonly float shadowOffset = 0.012f;
    public const float cellSize = 1f;
    public static readonly float ItemtipsScale = 1f;
    public const float eps = 0.00001f;//定义常用的“趋近于0”的极小值

    //特殊平台
    public static readonly bool steamSDK = true;
    public static readonly bool mobile = false;

    //文本框
    public static readonly float mobile_scrollrolloffsetlimit = 1.5f;

    //战斗
    public static readonly float shipDissolveTime = 1.9f;
    public static readonly float shipDestroyTime = 2.1f;
    public static readonly int maxFlyingStringCount = 30;

    //宣传页 选择页面
    public static readonly int selectTalentRollCount = 3;
    public static readonly int shipSelectPageLimit = 3;

    //动画
    public static readonly float laserStartDelay = 0.1f;
    public static readonly int clueLimit = 3;

    /// <summary>
    /// These static references start as null and must be assigned before any code reads them.
    /// </summary>
    public static Volume volume;
    public static UnityEngine.Rendering.Universal.Light2D globalLight;
    public static readonly float cameraSizeScale = 0.8f;
    /// <summary>
    /// Vertical camera size derived from the screen's aspect ratio: 5.4 is the size at 16:9,
    /// multiplied by SizeScaleWithCameraScale. Example: 1920x1200 gives SizeScale 1.111, scale
    /// 1.089 and a size of about 5.88.
    /// </summary>
    public static float CameraSize()
    {
        float scale = SizeScaleWithCameraScale();
        return 5.4f*scale;
    }
    public static float SizeScaleWithCameraScale()
    {
        // Only cameraSizeScale (0.8) of the aspect's deviation from 16:9 is applied. Example:
        // 2400x1080 gives SizeScale 0.8, so scale is (0.8-1)*0.8+1 = 0.84.
        var scale = (SizeScale() - 1) * cameraSizeScale + 1;
        // Lower bound for very wide screens. A SizeScale below about 0.7375 would go under 0.79;
        // for example 3840x1080 gives 0.5, then 0.6, which is raised to 0.79 for a camera size
        // near 4.27.
        if (scale < 0.79f)
        {
            scale = 0.79f;
        }
        return scale;
    }
    public static float SizeScale()
    {
        // Ratio of the screen's height/width to that of 16:9: 1 at 1920x1080, above 1 on taller
        // screens and below 1 on wider ones. The float multiply comes first, so the division is
        // done in float and a zero width gives infinity rather than an exception.
        return 1.7777778f * Screen.height / Screen.width;
    }
    public static float timeScale = 1;

    /// <summary>
    /// Single shared instances. Assigning a new one resets every field to the class defaults below,
    /// including emptying the dictionaries.
    /// </summary>
    public static DefineValue defineValue = new DefineValue();
    public static SystemValue systemValue = new SystemValue();
    public static bool isHandheld = false;

}
/// <summary>
/// Run-wide tunable values with per-instance defaults; fields without an initializer start at 0 or
/// false. The three shopUnitRare defaults add up to 100, as do the three shopTreasureRare defaults.
/// </summary>
public class DefineValue
{
    public int upgradeLimit = 1;
    public int shopUnitNum = 4;
    public int shopTreasureNum = 3;
    public int unitChoiceNum = 2;
    public int treasureChoiceNum = 2;
    public int coinLimit = 999;
    public int shopUnitRare1 = 50;
    public int shopUnitRare2 = 40;
    public int shopUnitRare3 = 10;
    public float shopUpgradeRate = 0.25f;
    public int shopTreasureRare1 = 50;
    public int shopTreasureRare2 = 40;
    public int shopTreasureRare3 = 10;
    public int shopMovePrice = 5;
    public int powerInitNum = 4;
    public int powerNumEveryTurn = 3;
    public int moveCount = 1;
    public int eventTriggerTimes = 1;
    public int shopTreasureByTimes = 1;
    public int talentSteal = -1;
    public bool removeFromUnitAndTreasurePool = true;
    public int timesPerTurnLimit = 1;
    public int extraCoin;
    public int choiceExtraCoin;
    public bool showUnitName;
    public int shopDiscount;
    public int extraShowEventNum;
    public bool chooseUnitAll;
    public bool chooseTreasureAll;
    public bool recoverAll;
    public bool noLimitEquip;
    public bool autoPower;
    public bool addedNegaNoSub;
    public bool loseTwice;
    public bool chargeNoWast;
    public bool creditCard;
    public int refreshShopTimes;
    public bool battleToFirstRoundTrigger;
    public bool overclockPurple;
    public bool equalBreak;
    public bool shipCenterAsLine;
    public int vacationDaysSub;
    public int showTagTreasureDaysSub;
    public int raceDaysSubDays;
    public bool raceDaysSub;
    public int vacationDaysExtra;
    public bool vacationDaysSave;
    public int vacationCoinToDaysRate;
    public bool vacationRefresh;
    public bool noLoseHPOut;
    public bool doubleStart;
    public int doubleStartTimes;
    public bool resetPoint;
    public bool noColorNotice;
    public int enemyMoveCell;
    public int enemyWantedRerollCount;
    public bool sharedPool;
    public bool clickPool;
    public bool sumCareless;
    /// <summary>
    /// Each instance builds its own empty dictionaries, so assigning a new DefineValue drops all
    /// stored entries.
    /// </summary>
    public Dictionary<string, int> eventValuesGlobal = new();
    public Dictionary<string, List<int>> eventListValuesGlobal = new();
    public Dictionary<string, int> eventValues = new();
    public Dictionary<string, List<int>> eventListValues = new();
    public Dictionary<string, int> talentGlobal = new();
    public Dictionary<string, List<int>> talentGlobalList = new();
}
/// <summary>
/// User-facing settings with defaults; the three audio levels start at 50, and fields without an
/// initializer start at 0 or false.
/// </summary>
public class SystemValue
{
    public int mainAudioNum = 50;
    public int musicNum = 50;
    public int soundNum = 50;
    public int vSyncCount;

    public int closeSomeVFX = -1;
    public int languageIndex = -1;

    public float fontScale = 1;
    public int targetFrameRate = 120;
    public bool quickSelectSort = true;
    public bool quickSelectSortShow;
    public bool selectPowerShowShipTips = true;
    public bool notBattleRelateHide;
    public bool showKeyWord = true;
    public bool showUnitColorMark = true;
    public bool doubleCheck = true;
    public bool doubleCheckBattle = true;
    public bool useCatPower;
    public bool useCatPawPower;
    public bool upgradepreviewenable = true;
    public bool yellOn = true;
    public bool pilotMonoOn = true;
    public bool keyboardShowOn;
    public bool clickedSelectPilot;
    public float aniSpeed = 1;
}
#endregion
#region IDynamicValue
/// <summary>
/// Wraps one value of type T with three optional hooks: getCallback replaces reads,
/// setLimitCallback transforms writes, and callback runs after each write. The IDynamicValue
/// methods give untyped access, so lists that mix different T can be read together.
/// </summary>
[Serializable]
public class DynamicValue<T> : IDynamicValue, ICloneable
{
    /// <summary>
    /// The delegates are marked JsonIgnore so LitJson leaves them out of serialized data.
    /// </summary>
    [JsonIgnore]
    public Func<T> getCallback;
    [JsonIgnore]
    public Func<T, T> setLimitCallback;
    [JsonIgnore]
    public Action callback;

    /// <summary>
    /// Kept as object, so a wrapper built with the parameterless constructor holds null, which the
    /// getter turns into default(T).
    /// </summary>
    private object val;
    public T Value
    {
        get
        {
            // When getCallback is set it decides every read, and whatever the setter stored is
            // ignored until the hook is removed.
            if (getCallback != null)
                return getCallback();
            return val == null ? default(T) : (T)val;
        }
        set
        {
            // This compares references. For a reference type, assigning the same instance again
            // returns early without running the hook or callback. For a value type both sides are
            // separate boxes, so even an equal value is stored again and fires callback.
            if (val == (object)value)
                return;
            // The limit hook returns the value that is actually kept; for example, a hook clamping
            // to 0..10 turns a write of 15 into 10.
            if (setLimitCallback == null)
                val = value;
            else
                val = setLimitCallback(value);
            // Runs after val is updated, so the callback sees the new value through Value, or
            // getCallback's result if that hook is set.
            if (callback != null)
                callback();
        }
    }

    public DynamicValue()
    {

    }
    /// <summary>
    /// Stores the initial value directly, without running setLimitCallback or callback.
    /// </summary>
    public DynamicValue(T value)
    {
        val = value;
    }
    /// <summary>
    /// Returns the stored object and bypasses getCallback; it is null for a wrapper that was never
    /// written.
    /// </summary>
    public object GetPrivateValue()
    {
        return val;
    }

    public object GetValue()
    {
        return Value;
    }
    /// <summary>
    /// The cast to T throws InvalidCastException when the object is not a T. The write then goes
    /// through the setter, so the limit hook and callback apply.
    /// </summary>
    public void SetValue(object val)
    {
        Value = (T)val;
    }
    //不推荐
    public void SetValueNoCallBack(object value)
    {
        // Skips the equality check, the limit hook and the callback, and stores the object without
        // a cast; a non-T object stored here makes the getter's cast throw later.
        val = value;
    }

    /// <summary>
    /// Static on the generic type, so any closed DynamicValue&lt;X&gt; can call it for a mixed
    /// list. Results keep list order and go through GetValue, so getCallback applies. An empty list
    /// gives an empty array.
    /// </summary>
    public static object[] GetArray(List<IDynamicValue> dynamicValues)
    {

        var list = new List<object>();
        foreach (var item in dynamicValues)
        {
            list.Add(item.GetValue());
        }
        return list.ToArray();
    }
    /// <summary>
    /// Typed overload that reads Value from each item in list order.
    /// </summary>
    public static object[] GetArray(List<DynamicValue<T>> dynamicValues)
    {

        var list = new List<object>();
        foreach (var item in dynamicValues)
        {
            list.Add(item.Value);
        }
        return list.ToArray();
    }
    public object Clone()
    {
        // Shallow copy: the clone shares the same hook delegates and the same stored object, so a
        // callback bound to the original's owner also fires on writes to the clone.
        return MemberwiseClone();
    }
}
#endregion

#region 用于事件监听队列中存储及分发的事件信息类
/// <summary>
/// Holds a multicast delegate for one event name. The constructor adds the first listener; later +=
/// and -= on actions change the chain, which becomes null once every listener is removed.
/// </summary>
public class EventInfo<T> : IEventInfo
{
    public UnityAction<T> actions;
    public EventInfo(UnityAction<T> action)
    {
        actions += action;
    }
}
public class EventInfo<T0, T1> : IEventInfo
{
    public UnityAction<T0, T1> actions;
    public EventInfo(UnityAction<T0, T1> action)
    {
        actions += action;
    }
}
public class EventInfo<T0, T1, T2> : IEventInfo
{
    public UnityAction<T0, T1, T2> actions;
    public EventInfo(UnityAction<T0, T1, T2> action)
    {
        actions += action;
    }
}
public class EventInfo<T0, T1, T2, T3> : IEventInfo
{
    public UnityAction<T0, T1, T2, T3> actions;
    public EventInfo(UnityAction<T0, T1, T2, T3> action)
    {
        actions += action;
    }
}

public class EventInfo : IEventInfo
{
    public UnityAction actions;
    public EventInfo(UnityAction action)
    {
        actions += action;
    }
}

/// <summary>
/// Keeps coroutine listeners in a list, in the order they were added, so they can be run one after
/// another rather than together.
/// </summary>
public class EventIEnumeratorInfo : IEventInfo
{
    List<CoroutineDelegate> coroutineDelegates;
    public EventIEnumeratorInfo(CoroutineDelegate coroutineDelegate)
    {
        coroutineDelegates = new List<CoroutineDelegate>();
        coroutineDelegates.Add(coroutineDelegate);
    }
    public void AddCoroutineDelegate(CoroutineDelegate coroutineDelegate)
    {
        // Null delegates are not appended here.
        if (coroutineDelegate != null)
        {
            coroutineDelegates.Add(coroutineDelegate);
        }
    }
    public void RemoveCoroutineDelegate(CoroutineDelegate coroutineDelegate)
    {
        // List.Remove drops only the first matching entry, so a delegate added twice needs two
        // removals.
        if (coroutineDelegates.Contains(coroutineDelegate))
        {
            coroutineDelegates.Remove(coroutineDelegate);
        }
    }
    /// <summary>
    /// Runs the delegate at index, waits for it when driven by Unity's coroutine runner, then
    /// recurses with the next index. The list is read at each step, so entries added during a run
    /// are reached and removals shift later ones. Example: with three delegates it runs 0, 1 and 2,
    /// then index 3 fails the check and it yields null for one frame.
    /// </summary>
    public IEnumerator StartCoroutineDelegateCo(int index = 0)
    {
        // Equivalent to index < Count for any index of 0 or more, since that also makes Count > 0.
        if (coroutineDelegates != null && coroutineDelegates.Count > 0 && coroutineDelegates.Count - 1 >= index)
        {
            yield return coroutineDelegates[index]();
            yield return StartCoroutineDelegateCo(++index);
        }
        else
        {
            yield return null;
        }

    }
}
/// <summary>
/// Same sequential runner as above, passing the same info value to every delegate.
/// </summary>
public class EventIEnumeratorInfo<T> : IEventInfo
{
    List<CoroutineDelegate<T>> coroutineDelegates;
    public EventIEnumeratorInfo(CoroutineDelegate<T> coroutineDelegate)
    {
        coroutineDelegates = new List<CoroutineDelegate<T>>();
        coroutineDelegates.Add(coroutineDelegate);
    }
    public void AddCoroutineDelegate(CoroutineDelegate<T> coroutineDelegate)
    {
        if (coroutineDelegate != null)
        {
            coroutineDelegates.Add(coroutineDelegate);
        }
    }
    public void RemoveCoroutineDelegate(CoroutineDelegate<T> coroutineDelegate)
    {
        if (coroutineDelegates.Contains(coroutineDelegate))
        {
            coroutineDelegates.Remove(coroutineDelegate);
        }
    }
    public IEnumerator StartCoroutineDelegateCo(T info, int index = 0)
    {
        if (coroutineDelegates != null && coroutineDelegates.Count > 0 && coroutineDelegates.Count - 1 >= index)
        {
            yield return coroutineDelegates[index](info);
            yield return StartCoroutineDelegateCo(info, ++index);
        }
        else
        {
            yield return null;
        }

    }
}
#endregion
#region 全局
/// <summary>
/// String-keyed event hub shared as a singleton. An entry is created when the first listener is
/// added and stays until Clear, even after all its listeners are removed.
/// </summary>
public class EventCenter : Singleton<EventCenter>
{

    //字典:事件名 和 监听事件类型队列 对应
    private Dictionary<string, IEventInfo> eventArgDic = new Dictionary<string, IEventInfo>();
    /// <summary>
    /// Each dictionary is separate, so one name can have independent listeners with one, two,
    /// three, four or no arguments, and as coroutines.
    /// </summary>
    private Dictionary<string, IEventInfo> eventArgsDic = new Dictionary<string, IEventInfo>();
    private Dictionary<string, IEventInfo> eventArgsTriDic = new Dictionary<string, IEventInfo>();
    private Dictionary<string, IEventInfo> eventArgsFourDic = new Dictionary<string, IEventInfo>();
    private Dictionary<string, IEventInfo> eventDic = new Dictionary<string, IEventInfo>();
    private Dictionary<string, IEventInfo> eventCoArgDic = new Dictionary<string, IEventInfo>();
    private Dictionary<string, IEventInfo> eventCoDic = new Dictionary<string, IEventInfo>();

    #region 增加监听

    /// <summary>
    /// If the name already exists, the stored entry is cast with `as` to EventInfo&lt;T&gt;, so
    /// every add, remove and trigger for that name must use the same T.
    /// </summary>
    public void AddEventListener<T>(string eventName, UnityAction<T> action)
        //添加监听牵扯到的操作  这个值  外部类使用添加监听的函数
        //参数：string 事件名，    UnityAction<int> 添加监听函数(存在该事件，就添加，不存在，新建并添加)
    {

        //存在该事件，就添加，不存在，新建并添加
        if (eventArgDic.ContainsKey(eventName))
        {
            (eventArgDic[eventName] as EventInfo<T>).actions += action;
        }
        else
        {
            // The first listener for this name creates the entry.
            eventArgDic.Add(eventName, new EventInfo<T>(action));
        }
    }
    public void AddEventListener<T0, T1>(string eventName, UnityAction<T0, T1> action)
                                        //参数：string 事件名，    UnityAction<T0,T1> 添加监听函数(存在该事件，就添加，不存在，新建并添加)
    {

        if (eventArgsDic.ContainsKey(eventName))
        {
            (eventArgsDic[eventName] as EventInfo<T0, T1>).actions += action;
        }
        else
        {
            eventArgsDic.Add(eventName, new EventInfo<T0, T1>(action));
        }
    }
    public void AddEventListener<T0, T1, T2>(string eventName, UnityAction<T0, T1, T2> action)
    {//参数：string 事件名，    UnityAction<T0,T1,T2> 添加监听函数(存在该事件，就添加，不存在，新建并添加)

        if (eventArgsTriDic.ContainsKey(eventName))
        {
            (eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions += action;
        }
        else
        {
            eventArgsTriDic.Add(eventName, new EventInfo<T0, T1, T2>(action));
        }
    }
    public void AddEventListener<T0, T1, T2, T3>(string eventName, UnityAction<T0, T1, T2, T3> action)
    {     //参数：string 事件名，    UnityAction<T0,T1,T2,T3> 添加监听函数(存在该事件，就添加，不存在，新建并添加)

        if (eventArgsFourDic.ContainsKey(eventName))
        {
            (eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions += action;
        }
        else
        {
            eventArgsFourDic.Add(eventName, new EventInfo<T0, T1, T2, T3>(action));
        }
    }
    public void AddEventListener(string eventName, UnityAction action)
    {//参数：string 事件名，    UnityAction 添加监听函数(存在该事件，就添加，不存在，新建并添加)

        if (eventDic.ContainsKey(eventName))
        {
            (eventDic[eventName] as EventInfo).actions += action;
        }
        else
        {
            eventDic.Add(eventName, new EventInfo(action));
        }
    }

    /// <summary>
    /// Coroutine listeners are appended to a list and later run in sequence by EventTriggerCo.
    /// </summary>
    public void AddEventListener<T>(string eventName, CoroutineDelegate<T> action)
        //添加监听牵扯到的操作  这个值  外部类使用添加监听的函数
        //参数：string 事件名，    UnityAction<int> 添加监听函数(存在该事件，就添加，不存在，新建并添加)
    {
        //存在该事件，就添加，不存在，新建并添加
        if (eventCoArgDic.ContainsKey(eventName))
        {
            (eventCoArgDic[eventName] as EventIEnumeratorInfo<T>).AddCoroutineDelegate(action);
        }
        else
        {
            eventCoArgDic.Add(eventName, new EventIEnumeratorInfo<T>(action));
        }
    }
    public void AddEventListener(string eventName, CoroutineDelegate action)
    {//参数：string 事件名，    UnityAction 添加监听函数(存在该事件，就添加，不存在，新建并添加)

        if (eventCoDic.ContainsKey(eventName))
        {
            (eventCoDic[eventName] as EventIEnumeratorInfo).AddCoroutineDelegate(action);
        }
        else
        {
            eventCoDic.Add(eventName, new EventIEnumeratorInfo(action));
        }
    }
    #endregion

    #region 移除监听

    //由于本类为单例模式，创建后就会常驻内存，需要移除监听，当对象销毁时（可能切换场景也会销毁对象）

    public void RemoveEventListener<T>(string eventName, UnityAction<T> action)
    {//参数：string 事件名，    UnityAction<int> 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        // Unknown names are ignored, and removing a delegate that is not in the chain leaves the
        // chain unchanged. Removing the last listener leaves actions null but keeps the entry.
        if (eventArgDic.ContainsKey(eventName))
        {
            (eventArgDic[eventName] as EventInfo<T>).actions -= action;
        }
    }
    public void RemoveEventListener<T0, T1>(string eventName, UnityAction<T0, T1> action)
    {//参数：string 事件名，    UnityAction<T0,T1> 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        if (eventArgsDic.ContainsKey(eventName))
        {
            (eventArgsDic[eventName] as EventInfo<T0, T1>).actions -= action;
        }
    }
    public void RemoveEventListener<T0, T1, T2>(string eventName, UnityAction<T0, T1, T2> action)
    {//参数：string 事件名，    UnityAction<T0,T1,T2> 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        if (eventArgsTriDic.ContainsKey(eventName))
        {
            (eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions -= action;
        }
    }
    public void RemoveEventListener<T0, T1, T2, T3>(string eventName, UnityAction<T0, T1, T2, T3> action)
    {//参数：string 事件名，    UnityAction<T0,T1,T2,T3> 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        if (eventArgsFourDic.ContainsKey(eventName))
        {
            (eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions -= action;
        }
    }
    public void RemoveEventListener(string eventName, UnityAction action)
    {//参数：string 事件名，    UnityAction 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        if (eventDic.ContainsKey(eventName))
        {
            (eventDic[eventName] as EventInfo).actions -= action;
        }
    }

    /// <summary>
    /// Removal matches by delegate equality, so the same method on the same target must be passed
    /// as was added.
    /// </summary>
    public void RemoveEventListener<T>(string eventName, CoroutineDelegate<T> action)
    {//参数：string 事件名，    UnityAction<int> 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        if (eventCoArgDic.ContainsKey(eventName))
        {
            (eventCoArgDic[eventName] as EventIEnumeratorInfo<T>).RemoveCoroutineDelegate(action);
        }
    }
    public void RemoveEventListener(string eventName, CoroutineDelegate action)
    {//参数：string 事件名，    UnityAction 需要移除的监听函数，与移除的函数名相同(在委托队列中查找并移除)

        if (eventCoDic.ContainsKey(eventName))
        {
            (eventCoDic[eventName] as EventIEnumeratorInfo).RemoveCoroutineDelegate(action);
        }
    }
    #endregion

    #region 触发事件 并传入额外信息
    /// <summary>
    /// Does nothing when the name is unknown or has no listeners. Otherwise it invokes the chain in
    /// the order listeners were added, and an exception in one listener stops the later ones.
    /// </summary>
    public void EventTrigger<T>(string eventName, T info)
    {//当特定事件发生时，调用此方法
        if (eventArgDic.ContainsKey(eventName)) //注意逻辑 ，展开
        {
            if ((eventArgDic[eventName] as EventInfo<T>).actions != null)//判断是否有监听函数
            {
                (eventArgDic[eventName] as EventInfo<T>).actions(info); //执行监听函数队列中  所有的函数
            }
        }
    }
    public void EventTrigger<T0, T1>(string eventName, T0 info_1, T1 info_2)
    {//当特定事件发生时，调用此方法

        if (eventArgsDic.ContainsKey(eventName))
        {
            if ((eventArgsDic[eventName] as EventInfo<T0, T1>).actions != null)
            {
                (eventArgsDic[eventName] as EventInfo<T0, T1>).actions(info_1, info_2);
            }
        }
    }
    public void EventTrigger<T0, T1, T2>(string eventName, T0 info_1, T1 info_2, T2 inff_3)
    {//当特定事件发生时，调用此方法

        if (eventArgsTriDic.ContainsKey(eventName))
        {
            if ((eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions != null)
            {
                (eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions(info_1, info_2, inff_3);
            }
        }
    }
    public void EventTrigger<T0, T1, T2, T3>(string eventName, T0 info_1, T1 info_2, T2 inff_3, T3 inff_4)
    {//当特定事件发生时，调用此方法

        if (eventArgsFourDic.ContainsKey(eventName))
        {
            if ((eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions != null)
            {
                (eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions(info_1, info_2, inff_3, inff_4);
            }
        }
    }
    /// <summary>
    /// Argument-free variant; the same no-op rules apply.
    /// </summary>
    public void EventTrigger(string eventName)
    {//当特定事件发生时，调用此方法

        if (eventDic.ContainsKey(eventName))
        {
            if ((eventDic[eventName] as EventInfo).actions != null)
            {
                (eventDic[eventName] as EventInfo).actions();
            }
        }
    }
    /// <summary>
    /// Meant to be yielded from a coroutine so the caller waits for all listeners. An unknown name
    /// yields null once. A known name whose entry was created with a different T fails the `is`
    /// check, and the enumerator ends at once without yielding.
    /// </summary>
    public IEnumerator EventTriggerCo<T>(string eventName, T info)
    {//当特定事件发生时，调用此方法
        if (eventCoArgDic.ContainsKey(eventName))
        {
            if (eventCoArgDic[eventName] is EventIEnumeratorInfo<T>)
            {
                yield return (eventCoArgDic[eventName] as EventIEnumeratorInfo<T>).StartCoroutineDelegateCo(info);
            }
        }
        else
        {
            yield return null;
        }


    }
    /// <summary>
    /// Argument-free variant of EventTriggerCo, with the same waiting and empty-case behavior.
    /// </summary>
    public IEnumerator EventTriggerCo(string eventName)
    {//当特定事件发生时，调用此方法
        if (eventCoDic.ContainsKey(eventName))
        {
            if (eventCoDic[eventName] is EventIEnumeratorInfo)
            {
                yield return (eventCoDic[eventName] as EventIEnumeratorInfo).StartCoroutineDelegateCo();
            }
        }
        else
        {
            yield return null;
        }

    }
    #endregion  

    #region 清空事件中心
    /// <summary>
    /// A coroutine already running from EventTriggerCo keeps its own reference to the listener
    /// list, so it continues after Clear. Later triggers do nothing until listeners are added
    /// again.
    /// </summary>
    public void Clear()
    {//用于切换场景,将字典集合 清空
        // Every listener dictionary is emptied, whatever the number of arguments.
        eventArgDic.Clear();
        eventArgsDic.Clear();
        eventArgsTriDic.Clear();
        eventArgsFourDic.Clear();
        eventDic.Clear();
        eventCoArgDic.Clear();
        eventCoDic.Clear();
    }
    #endregion
}
#endregion

/// <summary>
/// The enemy's break gauge. Each line the player wins takes one point off breakCount (see
/// DamageMaker.breakCount); at zero the ship breaks: its units give no power and the enemy skips
/// its next turn (AISequence.breakTurn). The gauge refills at the first enemy turn after that.
/// breakCountPreview is the same gauge as a running preview sees it.
/// </summary>
public class BreakSystem
{
    public EnemyShipController enemyShipController;
    /// <summary>
    /// What the gauge refills to.
    /// </summary>
    public int breakLimit;
    public DynamicValue<int> breakCount;
    public DynamicValue<int> breakCountPreview;

    /// <summary>
    /// True from the break until the end of the player turn that follows the skipped enemy turn.
    /// </summary>
    public bool breakTurn
    {
        get
        {
            return enemyShipController.AISequence.breakTurn > 0;
        }
    }

    public static BreakSystem AddBreakSystem(EnemyShipData enemyShipData, EnemyShipController enemyShipController)
    {
        BreakSystem breakSystem = new BreakSystem();
        breakSystem.enemyShipController = enemyShipController;
        breakSystem.breakLimit = enemyShipData.breakLimit;
        breakSystem.breakCount = new DynamicValue<int>(enemyShipData.breakLimit);
        breakSystem.breakCountPreview = new DynamicValue<int>(enemyShipData.breakLimit);
        breakSystem.AddListener();
        return breakSystem;
    }

    public void AddListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
    }

    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
    }

    /// <summary>
    /// Every preview starts from the live gauge.
    /// </summary>
    private void OnPreviewStart(ShipUnitController shipUnitController)
    {
        breakCountPreview.Value = breakCount.Value;
    }

    public void BreakCount(DamageMaker damageMaker)
    {
        BreakCount(damageMaker.breakCount);
    }

    /// <summary>
    /// Takes count points off the gauge and breaks the ship when it reaches zero. A broken gauge
    /// takes nothing until it has refilled.
    /// </summary>
    public void BreakCount(int count)
    {
        if (breakTurn || breakCount.Value <= 0)
        {
            return;
        }
        int value = breakCount.Value - count;
        if (value < 0)
        {
            value = 0;
        }
        breakCount.Value = value;
        Singleton<EventCenter>.Instance().EventTrigger<ShipController, int>(EventName.breakHurt, enemyShipController, count);
        if (breakCount.Value <= 0)
        {
            Break();
        }
    }

    public void BreakCountPreview(int count)
    {
        if (breakTurn || breakCountPreview.Value <= 0)
        {
            return;
        }
        int value = breakCountPreview.Value - count;
        if (value < 0)
        {
            value = 0;
        }
        breakCountPreview.Value = value;
        Singleton<EventCenter>.Instance().EventTrigger<ShipController, int>(EventName.breakHurtPreview, enemyShipController, count);
        if (breakCountPreview.Value <= 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.breakTriggerPreview);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.breakTriggeredPreview);
        }
    }

    /// <summary>
    /// Empties the gauge at once and starts the break turn.
    /// </summary>
    public void Break()
    {
        if (breakTurn)
        {
            return;
        }
        breakCount.Value = 0;
        enemyShipController.AISequence.breakTurn = 1;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.breakTrigger);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.breakTriggered);
    }

    /// <summary>
    /// Run at every enemy turn start: a gauge left empty by a break that has run its course refills.
    /// </summary>
    public void BreakRecover()
    {
        if (breakTurn || breakCount.Value > 0)
        {
            return;
        }
        breakCount.Value = breakLimit;
        breakCountPreview.Value = breakLimit;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.breakRecover);
    }

    /// <summary>
    /// Raises the gauge by count, above its limit if need be; the refill still goes to the limit.
    /// </summary>
    public void BreakAdd(int count)
    {
        breakCount.Value += count;
    }

    public void SetBreakTo(int count)
    {
        breakCount.Value = count;
    }
}

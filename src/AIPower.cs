using System;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// What an enemy unit does in one of its turns: the cores it loads and whether it then uses its
/// skill. loadCallback runs once the load is done.
/// </summary>
[Serializable]
public class AIPower
{
    public List<AIPowerData> powerDatas = new List<AIPowerData>();
    public bool useSkill;
    [NonSerialized]
    public UnityAction loadCallback;

    public AIPower(List<AIPowerData> powerDatas)
    {
        this.powerDatas = powerDatas;
    }
}

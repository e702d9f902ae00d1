/*
 * Holds one bounty event's progress: its id and whether it is finished; the id constructor starts
 * it unfinished.
 */
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 赏金事件的进度
/// </summary>
public class BountyEventProcess
{
    // 赏金的Id
    public int id;
    // 是否完成
    public bool finished;
    public BountyEventProcess()    {

    }
    public BountyEventProcess(int id)    {
        this.id = id;
        finished = false;

    }

}

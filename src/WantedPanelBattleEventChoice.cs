/*
 * Lets the player pick one of up to three battle events for the current bounty. Init shows as many
 * toggles as GetNum allows, marks setIndex and reports it through the callback; clicks on buttons
 * "0" to "2" do the same for that index. Set writes the chosen event's ID into the wanted
 * manager's currentWanted.battleEventID as well as updating the toggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WantedPanelBattleEventChoice:BasePanel
{
    private List<Tool.Database.DataBattleEvent> datas = new List<Tool.Database.DataBattleEvent>();
    public List<WantedPanelBattleEventChoiceToggle> selectables = new List<WantedPanelBattleEventChoiceToggle>();
    private Action<int> callback;

    public void Init(List<Tool.Database.DataBattleEvent> datas, int setIndex, Action<int> callback)
    {
        this.datas = datas;
        this.callback = callback;
        // Visits at most three slots and never past the toggle list; slots at or beyond GetNum are
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i<selectables.Count)            {
                if (i >= GetNum())
                {
                    selectables[i].gameObject.SetActive(false);
                }
                else
                {
                    selectables[i].gameObject.SetActive(true);
                    selectables[i].Refresh(datas[i]);
                }
            }
        }

        // Marks and stores the preset choice before the callback reports it.
        Set(setIndex);

        if (callback!=null)        {
            callback(setIndex);
        }
    }

    /// <summary>
    /// Redraws the toggles as Init does and marks index, but doesn't store the choice or call the
    /// callback.
    /// </summary>
    public void RefreshPanel(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < selectables.Count)
            {
                if (i >= GetNum())
                {
                    selectables[i].gameObject.SetActive(false);
                }
                else
                {
                    selectables[i].gameObject.SetActive(true);
                    selectables[i].Refresh(datas[i]);
                    if (i==index)                    {
                        selectables[i].On();
                    }
                    else                    {
                        selectables[i].Off();
                    }

                }
            }
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName=="0")        {
            Set(0);
            if (callback != null)
            {
                callback(0);
            }
        }
        else if (btnName=="1")        {
            Set(1);
            if (callback != null)
            {
                callback(1);
            }
        }
        else if (btnName=="2")        {
            Set(2);
            if (callback != null)
            {
                callback(2);
            }
        }
    }

    public void Set(int index)
    {
        for (int i = 0; i < GetNum(); i++)
        {
            if (i==index)            {
                selectables[i].On();
            }
            else            {
                selectables[i].Off();
            }
        }
        // index must lie within datas, since the chosen event's ID is read from it.
        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleEventID = datas[index].ID;
    }


    /// <summary>
    /// Two choices plus the value stored under talent "50049"; a value of 1 gives three.
    /// </summary>
    private int GetNum()    {
        int rtrn = 0;
        if (Define.defineValue.talentGlobal.ContainsKey("50049"))
        { rtrn = Define.defineValue.talentGlobal["50049"]; }

        return 2 + rtrn;
    }
}

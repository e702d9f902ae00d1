/*
 * Keeps the progress count for one achievement, identified by its id. The achievement's definition
 * is looked up on first use and cached. AddCount and SetCount cap the count at the definition's
 * CountLimit and push it to the Steam stat. When the count first reaches the limit they unlock the
 * Steam achievement and save permanent data. `list` records distinct values so each one is only
 * accepted once.
 */
using System.Collections.Generic;
using Tool;
using Tool.Database;
using UnityEngine;

public class AchievementData
{
    public int id;

    public int count;

    /// <summary>
    /// Cache filled by GetData. If the lookup returns null, the field stays null and each later
    /// call repeats the lookup.
    /// </summary>
    private DataAchievement dataAchievement;

    public List<int> list = new List<int>();

    public AchievementData(int id)
    {
        this.id = id;
    }

    /// <summary>
    /// Leaves id at 0 until it is assigned from outside.
    /// </summary>
    public AchievementData()
    {
    }

    public DataAchievement GetData()
    {
        if (dataAchievement == null)
        {
            dataAchievement = DataAchievementManager.Instance().GetDataByID(id);
        }

        return dataAchievement;
    }

    /// <summary>
    /// Adds offset and clamps only the upper bound. Example: CountLimit 10, count 8, AddCount(5)
    /// gives 13, which is clamped to 10; IsDone goes from false to true, so the achievement unlocks
    /// and data is saved.
    /// </summary>
    public void AddCount(int offset)
    {
        DataAchievement data = GetData();
        if (data == null)
        {
            return;
        }

        // The done state is captured before the change so the unlock runs only on the transition
        // to done, not on every call once complete.
        bool num = IsDone();
        int num2 = count;
        count += offset;
        if (count > data.CountLimit)
        {
            count = data.CountLimit;
        }

        // The stat is pushed on every call, even when clamping left the count unchanged.
        SteamStat(data);
        //判断本次更新是否完成
        if (!num && IsDone())
        {
            SteamAchi();
            if (Define.gameMaster)
            {
                Singleton<UIManager>.Instance().ShowTips(true,
                    "成就完成:" + Lean.Localization.LeanLocalization.GetTranslationText(data.Name), null);
                Debug.Log("成就完成:" + Lean.Localization.LeanLocalization.GetTranslationText(data.Name));
            }

            Singleton<SaveManager>.Instance().SavePermanentData();
        }
        else if (num2 != count)
        {
            Singleton<SaveManager>.Instance().SavePermanentData();
        }
    }

    /// <summary>
    /// Same flow as AddCount, but with an absolute value. Setting a value below the limit makes
    /// IsDone false again, so reaching the limit later runs the unlock branch again.
    /// </summary>
    public void SetCount(int count)
    {
        DataAchievement data = GetData();
        if (data == null)
        {
            return;
        }

        bool num = IsDone();
        int num2 = this.count;
        this.count = count;
        if (this.count > data.CountLimit)
        {
            this.count = data.CountLimit;
        }

        SteamStat(data);
        //判断本次更新是否完成
        if (!num && IsDone())
        {
            SteamAchi();
            if (Define.gameMaster)
            {
                Singleton<UIManager>.Instance().ShowTips(true,
                    "成就完成:" + Lean.Localization.LeanLocalization.GetTranslationText(data.Name), null);
                Debug.Log("成就完成:" + Lean.Localization.LeanLocalization.GetTranslationText(data.Name));
            }

            Singleton<SaveManager>.Instance().SavePermanentData();
        }
        else if (num2 != this.count)
        {
            Singleton<SaveManager>.Instance().SavePermanentData();
        }
    }

    public void SteamStat(DataAchievement data)
    {
        // Demo builds and runs without the Steam SDK skip all Steam reporting.
        if (Define.demo)
        {
            return;
        }

        if (!Utils.UtilsClass.CheckSteamSDK())
        {
            return;
        }

        // Only multi-step achievements (CountLimit above 1) report a progress stat. Single-step
        // ones rely solely on SteamAchi.
        if (data.CountLimit > 1)
        {
            Singleton<AchievementManager>.Instance().SetSteamStat(data.Stats, count);
        }
    }

    public void SteamAchi()
    {
        if (Define.demo)
        {
            return;
        }

        if (!Utils.UtilsClass.CheckSteamSDK())
        {
            return;
        }

        Singleton<AchievementManager>.Instance().SetSteamAchi(this.id);
    }

    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// Resets progress and the distinct-value list without saving or updating Steam.
    /// </summary>
    public void ClearCount()
    {
        count = 0;
        list.Clear();
    }

    /// <summary>
    /// Returns true only the first time a value is seen, which lets a caller advance the count once
    /// per distinct value.
    /// </summary>
    public bool AddToList(int val)
    {
        if (!list.Contains(val))
        {
            list.Add(val);
            return true;
        }

        return false;
    }

    //检测是否完成
    public bool IsDone()
    {
        // Without a definition the achievement never counts as done.
        DataAchievement data = GetData();
        if (data == null)
        {
            return false;
        }

        if (data.CountLimit <= count)
        {
            return true;
        }

        return false;
    }

    //返回名称
    public string GetName()
    {
        DataAchievement data = GetData();
        if (data == null)
        {
            return null;
        }

        return Lean.Localization.LeanLocalization.GetTranslationText(data.Name);
    }

    //返回描述
    public string GetDes()
    {
        // Returns null when there is no definition; otherwise the Des key is translated.
        DataAchievement data = GetData();
        if (data == null)
        {
            return null;
        }

        return Lean.Localization.LeanLocalization.GetTranslationText(data.Des);
    }

    //返回图片未解锁
    public Sprite GetSprite()
    {
        DataAchievement data = GetData();
        if (data == null)
        {
            return null;
        }

        // The sprite path is the achievement sprite folder prefix joined directly to ImagePath,
        // with no separator added.
        return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteAchievement + data.ImagePath);
    }

    //返回图片已解锁
    public Sprite GetSpriteUnlock()
    {
        DataAchievement data = GetData();
        if (data == null)
        {
            return null;
        }

        // Same as GetSprite, but uses UnlockPath.
        return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteAchievement + data.UnlockPath);
    }

    public void CheckSteamAchievement()
    {
        if (!Utils.UtilsClass.CheckSteamSDK())
        {
            return;
        }

        var data = GetData();
        _ = data.CountLimit;
    }
}

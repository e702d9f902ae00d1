/*
 * Stores one ship's per-slot progress: unlock flag, level and experience, highest difficulty
 * reached, pilot loadouts and the current pilot. Levelling works like SaveData's total level but
 * stops at shiplvLimit, and difficulty only ever rises.
 */
using System.Collections.Generic;
using LitJson.Extensions;


public class SaveDataShip
{
    public string modID;
    public string nameInMod;

    public bool unlock;
    public int shipID;
    public int lv;
    public int exp;

    public int difficulty { get; set; }
    public int selectHandlyDifficulty;
    public List<Pilot> pilots = new List<Pilot>();
    public List<Pilot> pilotsForCusMod = new List<Pilot>();
    public int laserSkinIndex = -1;

    public Pilot currentPilot;


    public UnitData unitDataForBountyEventSaveAndLoad;

    public SaveDataShip()
    {

    }

    public SaveDataShip(int shipID, bool unlock, string modID = null, string nameInMod = null)
    {
        this.modID = modID;
        this.nameInMod = nameInMod;
        this.shipID = shipID;
        this.unlock = unlock;
    }

    /// <summary>
    /// The stored value is not clamped when written, so reads are capped here.
    /// </summary>
    public int GetDiff()
    {
        if (difficulty > Define.difficultyLimit)
        {
            return Define.difficultyLimit;
        }
        else
        {
            return difficulty;
        }
    }

    public void SetDiff(int val)
    {
        if (val > difficulty)
        {
            difficulty = val;
        }
    }

    public void AddExp(int add)
    {
        exp += add;
        Check();
    }

    /// <summary>
    /// Uses the same recursion as SaveData.Check: one level per expLimit, with exp pinned to
    /// expLimit once lv reaches shiplvLimit.
    /// </summary>
    private void Check()
    {
        //经验值达到上限且当前等级小于极限等级时
        if (exp >= Define.expLimit && lv < Define.shiplvLimit)
        {
            //升一次等级
            exp -= Define.expLimit;
            LvUp();

            //迭代检查是否升到了极限等级
            Check();
            return;
        }

        //已经满级 -> 经验固定为上限
        if (lv == Define.shiplvLimit)
        {
            exp = Define.expLimit;
        }
    }

    private void LvUp()
    {
        if (lv < Define.shiplvLimit)
        {
            lv += 1;
        }
        else
        {
            exp = Define.expLimit;
            lv = Define.shiplvLimit;
        }
    }

    /// <summary>
    /// Below difficultyLimit, raises difficulty by one and moves selectHandlyDifficulty to the new
    /// value. At the limit, nothing changes.
    /// </summary>
    public void DifficultyUp()
    {
        if (this.difficulty < Define.difficultyLimit)
        {
            difficulty += 1;
            selectHandlyDifficulty = difficulty;
        }
    }
}

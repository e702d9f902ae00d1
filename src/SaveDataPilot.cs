/// <summary>
/// Stores one pilot's per-slot progress: its ID with an optional mod identity, an unlock flag and
/// success counts.
/// </summary>
public class SaveDataPilot
{
    public int ID;
    public int succTimes;

    public string modID;
    public string nameInMod;

    public int difficultySucc;

    public bool unlock = true;

    public SaveDataPilot()
    {
    }

    public SaveDataPilot(int ID, bool unlock = true, string modID = null, string nameInMod = null)
    {
        this.ID = ID;
        this.unlock = unlock;
        this.modID = modID;
        this.nameInMod = nameInMod;
    }

    public int GetDiffSucc()
    {
        if (difficultySucc > Define.difficultyLimit)
        {
            return Define.difficultyLimit;
        }
        else
        {
            return difficultySucc;
        }
    }

    /// <summary>
    /// Only ever raises difficultySucc, so a lower value is ignored. Reads through GetDiffSucc are
    /// capped at difficultyLimit.
    /// </summary>
    public void SetDiffSucc(int val)
    {
        if (val > difficultySucc)
        {
            difficultySucc = val;
        }
    }
}

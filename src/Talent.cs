/*
 * Stores a talent's use count, limit and trigger flag next to its ID and mod identity.
 */
using LitJson.Extensions;
using Mods;
using Tool.Database;

public class Talent
{
    int _id;

    /// <summary>
    /// A mod talent re-resolves its ID through ModUtils.AutoAssign on every read. Setting an ID
    /// copies the matching record's mod identity, or clears it to null when no record exists.
    /// </summary>
    public int id
    {
        get
        {
            if (modID != null)
            {
                _id = ModUtils.AutoAssign(modID, nameInMod);
            }
            return _id;
        }
        set
        {
            _id = value;
            var dataTalent = DataTalentManager.Instance().GetDataByID(value);
            modID = dataTalent?.modID;
            nameInMod = dataTalent?.nameInMod;
        }
    }

    public int count;
    public int countLimit;
    public bool trigger;

    public string modID;
    public string nameInMod;


    public Talent()
    {
    }

    public Talent(int id)
    {
        this.id = id;
    }
}

/// <summary>
/// On process init, adds the item given by args[0], with args[1] as the second AddItem argument.
/// </summary>
public class TA_Init_AddUnit : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ItemManager>.Instance().AddItem(args[0], args[1]);
    }
}

/// <summary>
/// At process init, gives a fixed starter set of four item adds that depends on the ship's save ID.
/// ID 7 gets 21001, 21002, 21003 and 21801, and ID 77 gets 11001 twice, 11002 and 11801. Any other
/// ID gets nothing.
/// </summary>
public class TA_InitOtherUnit : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        if (shipData.GetSaveDataID() == 7)
        {
            Singleton<ItemManager>.Instance().AddItem(21001, 1);
            Singleton<ItemManager>.Instance().AddItem(21002, 1);
            Singleton<ItemManager>.Instance().AddItem(21003, 1);
            Singleton<ItemManager>.Instance().AddItem(21801, 1);
        }
        else if (shipData.GetSaveDataID() == 77)
        {
            Singleton<ItemManager>.Instance().AddItem(11001, 1);
            Singleton<ItemManager>.Instance().AddItem(11001, 1);
            Singleton<ItemManager>.Instance().AddItem(11002, 1);
            Singleton<ItemManager>.Instance().AddItem(11801, 1);
        }
    }
}

using UnityEngine.Events;

public class TA_GetOneLoseOne : TalentSkill
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }

    private void WantedInit()
    {
        var wanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;
        // Against Normal enemies the unit choices are swapped for rarity-2 treasure choices, each
        // taken out of the pool.
        if (wanted.enemyData.EnemyType == EnemyType.Nomal)
        {
            if (wanted.unitChoiceIDs.Count > 0)
            {
                wanted.unitChoiceIDs.Clear();
            }
            var list = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.OnlyRare_2, null, "key_" + GetType().Name);
            foreach (var item in list)
            {
                wanted.treasureChoiceIDs.Add(item.ID);
                Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(item);
            }
        }
    }
}


//回合内你全体炮台赠与敌舰的伤害+2（船内）
//全局静态伤害+2
public class TS_ExtraDamage : TreasureSkill, IHPDamagePre
{
    ShipController target;
    StaticDamagePreviewExtra damagePreview;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        // Registers a StaticDamagePreviewExtra of args[0] over the opposite controller's static
        // damage previews. It is removed again in RemoveBattleSkill.
        damagePreview = new StaticDamagePreviewExtra(target.staticDamagePreviews, args[0]);
        target.staticDamagePreviewsExtra.Add(damagePreview);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (target != null)
        {
            target.staticDamagePreviewsExtra.Remove(damagePreview);
        }
    }

    public void OnHPDamagePre(ShipData shipData, DynamicValue<int> value)
    {
        // Damage whose shipData is this skill's own ship is left unchanged. Any other damage gets
        // args[0] more: 5 becomes 7 with args[0] = 2. The preview path matches this.
        if (shipData == this.shipData)
        {
            return;
        }
        value.Value += args[0];
    }

    public void OnHPDamagePrePreview(ShipData shipData, DynamicValue<int> value)
    {
        if (shipData == this.shipData)
        {
            return;
        }
        value.Value += args[0];
    }
}

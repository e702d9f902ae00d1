/*
 * Applies damage from a caster to a target ShipController and shows it as a floating number with
 * an explosion and a sound. Damage passes true to TakeDamage and fires the directlyDamage event
 * only when no BattleResultInfo row owns the maker. A row keeps one maker and retargets it through
 * Refresh. StaticDamagePreviewExtra separately adds a fixed value for every source whose value is
 * positive.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class DamageMaker
{
    public static AudioSource explosionSound;
    public ShipController target { get; private set; }
    public ShipController caster { get; private set; }
    public int damage { get; private set; }
    public BattleResultInfo battleResultInfo { get; private set; }
    public int result;

    public int breakCount = 1;

    public DamageMaker(ShipController target, ShipController caster, int damage, BattleResultInfo battleResultInfo = null)
    {
        this.target = target;
        this.caster = caster;
        this.damage = damage;
        this.battleResultInfo = battleResultInfo;
        breakCount = 1;
    }

    public void Refresh(ShipController target, ShipController caster, int damage)
    {
        this.target = target;
        this.caster = caster;
        this.damage = damage;
        breakCount = 1;
    }

    public void SetDamage(int damage)
    {
        this.damage = damage;
    }

    /// <summary>
    /// frame and effects are static, so every maker shares one per-frame explosion count.
    /// </summary>
    public static int frame = 0;
    public static List<GameObject> effects = new List<GameObject>();

    //这种方法是伤害源头
    public int Damage(bool effect = true)
    {
        // Returns what TakeDamage reports; the effect flag only controls the floating number, the
        // explosion and the sound.
        result = 0;
        if (battleResultInfo == null)
        {
            result = target.TakeDamage(damage, true);
            Singleton<EventCenter>.Instance().EventTrigger<DamageMaker>(EventName.directlyDamage, this);
        }
        else
        {
            result = target.TakeDamage(damage, false);
        }

        if (effect)
        {
            Vector3 pos = target.transform.position + Define.halfCell;
            DamagePosRandom(pos, result);
        }

        return result;
    }

    /// <summary>
    /// Same as Damage but at a given position, always with effects, and without firing the
    /// directlyDamage event.
    /// </summary>
    public int Damage(Vector3 pos)
    {
        result = 0;
        if (battleResultInfo == null)
        {
            result = target.TakeDamage(damage, true);
        }
        else
        {
            result = target.TakeDamage(damage, false);
        }

        DamagePosRandom(pos, result);

        return result;
    }

    private void DamagePosRandom(Vector3 basePos, int result)
    {

        // x and y move the number by up to 0.65 units; z tilts its float direction sideways by up
        // to 0.15.
        float x = UtilsClass.SystemRandom(-0.65f, 0.65f);
        float y = UtilsClass.SystemRandom(-0.65f, 0.65f);
        float z = UtilsClass.SystemRandom(-0.15f, 0.15f);

        basePos = basePos + new Vector3(x, y, 0);//设置随机位置并且产生爆炸


        Singleton<UIManager>.Instance().CreateFlow((-result).ToString(), FilePath.damageFlow, basePos, Vector3.up + new Vector3(z, 0, 0), 2.25f, 1.5f, 0.75f, DG.Tweening.Ease.OutQuart);
        //爆炸
        //同时只允许5个以下的爆炸效果
        if (frame != Time.frameCount)
        {
            // The first call in a new frame empties the list, so the cap of five explosions
            // applies per frame; the floating number above still shows when the cap is hit.
            frame = Time.frameCount;
            effects.Clear();
        }

        UtilsClass.RemoveNull(effects);

        if (effects.Count >= 5)
        {
            return;
        }

        GameObject effect = Singleton<UIManager>.Instance().ScreenEffectRandomPosByCenter(basePos + Define.halfCell, "UI_Explosion", 1.5f);
        effects.Add(effect);
        //音频
        PlaySound();
    }

    private void PlaySound()
    {
        // One AudioSource is loaded on first use and shared; each explosion stops and restarts it
        // rather than layering sounds.
        if (explosionSound == null)
        {
            explosionSound = Singleton<AudioManager>.Instance().LoadSound(FilePath.sound + "Beam/Explosion_3");
        }
        if (explosionSound.isPlaying)
        {
            explosionSound.Stop();
        }
        explosionSound.Play();
    }
}

public class StaticDamagePreviewExtra
{
    public List<DynamicValue<int>> sources;
    public int val;
    private int total = 0;

    public StaticDamagePreviewExtra(List<DynamicValue<int>> sources, int val)
    {
        this.sources = sources;
        this.val = val;
    }

    /// <summary>
    /// Adds val once for each source whose value is positive: values 3, 0 and 1 with val 2 give 4.
    /// </summary>
    public int GetTotal()
    {
        total = 0;
        foreach (var i in sources)
        {
            if (i.Value > 0)
            {
                total += val;
            }
        }

        return total;
    }
}

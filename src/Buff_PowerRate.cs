/*
 * Keeps the buff in place while at least one source object holds it, and removes it once the
 * source list is empty. Sources are added without duplicates. The buff can list itself as a source
 * through AddSourcePublic and drops that entry in OnClearPower. Preview uses a separate list,
 * copied from the battle list at PreviewStart and changed only through the Preview methods.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Buff_PowerRate : Buff, IClearPower
{
    private List<object> sources = new List<object>();

    private List<object> sourcesPreview = new List<object>();

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/PowerRate";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/PowerRate";
        this.showNum = false;
        // Only the preview path sets num to 2.
        this.num.Value = 2;
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_power_rate"));
    }

    protected override void PreviewStart()
    {
        base.PreviewStart();
        // The battle list is copied into the preview list at each start, so preview changes never
        // touch sources.
        sourcesPreview.Clear();
        foreach (object i in sources)
        {
            sourcesPreview.Add(i);
        }
    }

    /// <summary>
    /// Returns true only when the buff was not yet its own source.
    /// </summary>
    public bool AddSourcePublic()
    {
        if (!sources.Contains(this))
        {
            sources.Add(this);
            return true;
        }
        return false;
    }

    public void AddSource(object source)
    {
        if (!sources.Contains(source))
        {
            sources.Add(source);
        }
    }

    /// <summary>
    /// 移除来源
    /// </summary>
    public void RemoveSource(object source)
    {
        // CheckClear runs even when the source was not listed, so removing an unknown source still
        // removes the buff if the list is already empty.
        if (sources.Contains(source))
        {
            sources.Remove(source);
        }
        //没有来源则清除
        CheckClear();
    }

    public void AddSourcePublicPreview()
    {
        if (!sourcesPreview.Contains(this))
        {
            sourcesPreview.Add(this);
        }
    }

    public void AddSourcePreview(object source)
    {
        if (!sourcesPreview.Contains(source))
        {
            sourcesPreview.Add(source);
        }
    }

    public void RemoveSourcePreview(object source)
    {
        if (sourcesPreview.Contains(source))
        {
            sourcesPreview.Remove(source);
        }
        //没有来源则清除
        CheckClearPreview();
    }

    private void CheckClear()
    {
        if (sources.Count == 0)
        {
            Remove();
        }
    }

    private void CheckClearPreview()
    {
        if (sourcesPreview.Count == 0)
        {
            RemovePreview();
        }
    }

    public void OnClearPower()
    {
        // Only the self entry is dropped; any other source keeps the buff.
        sources.Remove(this);
        CheckClear();
    }

    public override void CopyValue(Buff src)
    {
        base.CopyValue(src);
        if (!src.GetType().IsAssignableFrom(typeof(Buff_PowerRate)))
        {
            return;
        }
        Buff_PowerRate buff = (Buff_PowerRate)src;
        //移除不合法来源
        sources = buff.sources.Where(s => !(s is IAuraBuffSource)).ToList();
        // A self reference to src is replaced with this. For example, src sources [src, X] become
        // [X, this].
        if (sources.Contains(src))
        {
            sources.Remove(src);
            sources.Add(this);
        }
        sourcesPreview = buff.sourcesPreview.Where(s => !(s is IAuraBuffSource)).ToList();
        if (sourcesPreview.Contains(src))
        {
            sourcesPreview.Remove(src);
            sourcesPreview.Add(this);
        }
        // After copying, the list for the current mode is checked, so a copy whose sources were
        // all aura sources removes itself at once.
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            CheckClear();
        }
        else
        {
            CheckClearPreview();
        }
    }
}

using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa.Blocks;

/// <summary>
/// The construction of the constrained predictive limiter: each loudspeaker and limiter parameter
/// is a component sent to the device at the block path plus its lower-case name, and the gain
/// reductions the meters report.
/// </summary>
public partial class FlexaConstrainedPredictiveLimiter
{
    public FlexaConstrainedPredictiveLimiter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
        : base(blockId, components, parent)
    {
        Enable = addEnable(StateDetailsEnum.Enable);
        XMax = addDouble(StateDetailsEnum.XMax);
        IMax = addDouble(StateDetailsEnum.IMax);
        USpkMax = addDouble(StateDetailsEnum.USpkMax);
        FcDrg = addDouble(StateDetailsEnum.FcDrg);
        MultiBandEnable = addEnable(StateDetailsEnum.MultiBandEnable);
        EnablePkLim = addEnable(StateDetailsEnum.EnablePkLim);
        AttackTimeSec = addDouble(StateDetailsEnum.AttackTimeSec);
        ReleaseTimeSec = addDouble(StateDetailsEnum.ReleaseTimeSec);
        THor = addDouble(StateDetailsEnum.THor);
        URefMax = addDouble(StateDetailsEnum.URefMax);
        Re = addDouble(StateDetailsEnum.Re);
        Le = addDouble(StateDetailsEnum.Le);
        R2 = addDouble(StateDetailsEnum.R2);
        L2 = addDouble(StateDetailsEnum.L2);
        Bl = addDouble(StateDetailsEnum.Bl);
        MMs = addDouble(StateDetailsEnum.MMs);
        RMs = addDouble(StateDetailsEnum.RMs);
        CMs = addDouble(StateDetailsEnum.CMs);
        Cbox = addDouble(StateDetailsEnum.Cbox);
        Mp = addDouble(StateDetailsEnum.Mp);
        Cp = addDouble(StateDetailsEnum.Cp);
        Rp = addDouble(StateDetailsEnum.Rp);
        Ch = addDouble(StateDetailsEnum.Ch);
        FcHp = addDouble(StateDetailsEnum.FcHp);

        KFb = new Taps(this, GetStateDetails<IEnumerable<double>>(StateDetailsEnum.KFb), setKFb, IsNotInitializing, nameof(KFb));
        AddComponent(KFb);
        Description = new StringComponent(this, GetStateDetails<string>(StateDetailsEnum.Description), setDescription, IsNotInitializing, "description");
        AddComponent(Description);
        IsVisible = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(IsVisible) };
        AddComponent(IsVisible);

        IMaxGainReduction = addGainReduction(nameof(IMaxGainReduction));
        USpkMaxGainReduction = addGainReduction(nameof(USpkMaxGainReduction));
        XMaxGainReduction = addGainReduction(nameof(XMaxGainReduction));
        TotalGainReduction = addGainReduction(nameof(TotalGainReduction));
    }

    private Enable addEnable(StateDetailsEnum key)
    {
        var path = GetBlockPath() + "." + key.ToString().ToLowerInvariant();
        var component = new Enable(this, GetStateDetails<bool>(key), value => InvokeCommand(new SetEnable(value, path)), IsNotInitializing, key.ToString());
        AddComponent(component);
        return component;
    }

    private DoubleComponent addDouble(StateDetailsEnum key)
    {
        var path = GetBlockPath() + "." + key.ToString().ToLowerInvariant();
        var component = new DoubleComponent(this, GetStateDetails<double>(key), value => InvokeCommand(new SetDoubleValue(value, path)), IsNotInitializing, key.ToString());
        AddComponent(component);
        return component;
    }
}

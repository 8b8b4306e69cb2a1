/*
 * Screen for editing several equalizers together through one EqualizerLinker built from them, with
 * SynchOnlyFilters turned off. The displayed editor is the view model of the linker's first
 * equalizer. Gain editing depends on the gain-block state of the equalizers' root entities when
 * deployed. The linker is disposed when the screen deactivates; after that, Equalizer returns null
 * and CanEditGain returns true.
 */
using System.Collections.Generic;
using System.Linq;
using Armonia.UI;
using Armonia.UI.ViewModels;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.Wrapper.Audinate;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Timers;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Windows.Speakers;
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Caliburn.Micro;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.EqSub;

public class EqualizerMultiEditViewModel : LocalizableScreen, IDisposable
{
    private EqualizerLinker m_linker;

    /// <summary>
    /// Null once the linker is disposed or when its first equalizer is not the concrete Equalizer
    /// type.
    /// </summary>
    public EqualizerViewModel Equalizer
    {
        get 
        { 
            var equalizer = m_linker?.FirstEqualizer as Equalizer;
            if (equalizer == null) return null;
            return ViewModelManager.GetViewModel<EqualizerViewModel>(equalizer);
        }
    }

    /// <summary>
    /// Gain is locked only when deployed, the first equalizer's root entity can block gain, and at
    /// least one linked equalizer's root entity reports gain blocked; every other case allows
    /// editing.
    /// </summary>
    public bool CanEditGain
    {
        get
        {
            // Reads the field once so the checks below all work on the same linker even if Dispose
            // clears the field meanwhile.
            var linker = m_linker;

            if (InstallationSystemManager.Instance.IsDeployed && linker != null)
            {
                var eq = linker.FirstEqualizer as Equalizer;
                if (eq != null && eq.RootEntity is ICanBlockGain)
                {
                    if (linker.Equalizers.Any(e =>
                    {
                        var equalizer = e as Equalizer;
                        if (equalizer != null && equalizer.RootEntity is ICanBlockGain iCanBlockGain) 
                            return iCanBlockGain.IsGainBlocked;
                        return false;
                    }))
                        return false;
                }
            }
            return true;
        }
    }

    public EqualizerMultiEditViewModel(IEnumerable<IEqualizer> eqs)
    {
        m_linker = new EqualizerLinker(eqs.ToArray()) { SynchOnlyFilters = false };
    }

    /// <summary>
    /// Deactivation ends this screen's use of the linker: Dispose releases it and clears the field.
    /// </summary>
    protected override void OnDeactivate(bool close)
    {
        base.OnDeactivate(close);
        Dispose();
    }
    /// <summary>
    /// The field is set to null after disposing, so a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (m_linker != null)
        {
            m_linker.Dispose();
            m_linker = null;
        }
    }

}

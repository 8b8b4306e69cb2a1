/*
 * Publishes the equalizer's current response curve into the shared store
 * CustomCurvesProvider.LastEqCurves, keyed by the equalizer's UniqueId. Whenever this generator's
 * Magnitude or Phase points change, updateCurvePoints finds or creates the BaseCurve under that
 * id. It then copies into it the points of eq.FrequencyResponseGenerator. When the equalizer's
 * UniqueId changes, the entry under the old id is removed and disposed, and a new entry is filled
 * under the new id. Disposal unsubscribes from all three sources and removes this equalizer's
 * entry.
 */
#region Using Directives

using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

#endregion

namespace DalroVio.Audio.Common.Equalizers.PointGenerators;

public class EqualizerResponseGenerator : CompositeFrequencyResponseGenerator
{
    private IEqualizer? m_eq;
    /// <summary>
    /// Id the curve was last stored under. It is kept so the old entry can still be found after
    /// UniqueId has already changed.
    /// </summary>
    private String? m_lastUniqueId;

    public IProvideCustomCurves CustomCurvesProvider { get; private set; }

    public EqualizerResponseGenerator(IEqualizer equalizer)
    {
        CustomCurvesProvider = PIoC.Get<IProvideCustomCurves>();

        m_eq = equalizer;
        m_lastUniqueId = m_eq.UniqueId;

        m_eq.PropertyChanged += m_eq_PropertyChanged;

        Magnitude.PropertyChanged += Generator_PropertyChanged;
        Phase.PropertyChanged += Generator_PropertyChanged;
    }

    private void Generator_PropertyChanged(Object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IAdvancedPointGenerator.Points))
            updateCurvePoints();
    }

    private void m_eq_PropertyChanged(Object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IProvideUniqueId.UniqueId))
        {
            clearLastCurve();
            // Set again the lastUniqueId
            m_lastUniqueId = m_eq!.UniqueId;
            updateCurvePoints();
        }
    }

    private void clearLastCurve()
    {
        String? uniqueId = m_lastUniqueId;
        if (uniqueId == null)
            return;

        IBaseCurve curve;
        // Lookup and removal both run while this token is held, so no other holder of the lock can
        // swap the entry in between. The curve is disposed only after the lock is released.
        using (UpgradeableReadLockToken curvesToken = CustomCurvesProvider.LastEqCurves.Lock.CreateUpgradeableReadToken())
        {
            curvesToken.Acquire();
            if (!CustomCurvesProvider.LastEqCurves.TryGetValue(uniqueId, out curve!))
                return;
            
            CustomCurvesProvider.LastEqCurves.Remove(uniqueId);
        }
        curve.Dispose();
    }

    private void updateCurvePoints()
    {
        IEqualizer? eq = m_eq;
        if (eq == null)
            return;

        String? uniqueId = eq.UniqueId;
        // An equalizer without an id gets no stored curve.
        if (uniqueId == null)
            return;

        IBaseCurve curve;
        using (UpgradeableReadLockToken curvesToken = CustomCurvesProvider.LastEqCurves.Lock.CreateUpgradeableReadToken())
        {
            curvesToken.Acquire();
            if (!CustomCurvesProvider.LastEqCurves.TryGetValue(uniqueId, out curve!))
            {
                curve = new BaseCurve();
                CustomCurvesProvider.LastEqCurves.Add(uniqueId, curve);
            }
        }

        // Points are set after the lock is released, so the shared store stays locked only for the
        // lookup or insert.
        curve.SetPoints(eq.FrequencyResponseGenerator.Magnitude.Points, eq.FrequencyResponseGenerator.Phase.Points, null);
    }

    protected override void DisposeManagedResources()
    {
        Magnitude.PropertyChanged -= Generator_PropertyChanged;
        Phase.PropertyChanged -= Generator_PropertyChanged;

        // m_eq can be cleared before clearLastCurve because that method reads m_lastUniqueId, not
        // m_eq, so the stored curve is still found and removed.
        m_eq!.PropertyChanged -= m_eq_PropertyChanged;
        m_eq = null;

        clearLastCurve();

        base.DisposeManagedResources();
    }
}

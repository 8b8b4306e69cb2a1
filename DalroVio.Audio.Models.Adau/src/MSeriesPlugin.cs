/*
 * Builds ten M series models from two preset sets and, while the plugin is active, watches the
 * audio system for newly added entities. The five plain models share the "M-Series" array and the
 * five H variants share the "M-Series-H" array. OnActivate subscribes to EntityAdded only when the
 * host is an IAudioPluginHost, and OnDeactivate removes that handler. For each added AdauBased
 * entity, the handler registers a probe predicate with the audio system. The host is cast again on
 * every call rather than stored.
 */
namespace DalroVio.Audio.Models.Adau;

#region

using System;
using DalroVio.Audio.Windows;
using System.Collections.Generic;
using Audio.Entities;
using Base;
using Diagnostics.Logging;
using Entities.Presets;
using MSeries;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

#endregion

/// <summary>
///     Represent the input plugin used to load the models shipped with the M library.
/// </summary>
[PluginInformation("242C884F-CCA6-466A-B04B-1A92A1BC1BCB", "M models", typeof(EntityModelPlugin),
    Author = "Sample Author",
    Description = "Plugin used to store M series models", LoadPriority = 90,
    Signature =
        "3BC71303D3C62AC0CF0118D3C21ABC454DC19C41D62588BF35B022E728EC735B06BC3F55B51F7159B8DD0E60210C8D8501412C783F5BA7183EBD3BF90CA4BB0B19E61E380AD68F7497AE6495749ED3BC250311AC5D418D1C7161F054A18FFB88C92A13617C2A1AD84DD8AAE2ED5A8354ECA0B4E1FEB6EEDB5B3F7ABE48B625D5",
    Version = "3.0.2.1")]
public class MSeriesPlugin : EntityModelPlugin
{
    #region Static Fields

    private static readonly IEntityModel[] m_Models;

    #endregion

    #region Constructors and Destructors

    static MSeriesPlugin()
    {
        // Every non-H model receives this same array reference, and every H model receives the
        // next one.
        var mseriesPresets = PresetHelper.LoadDefaultPresets("M-Series", "");
        var hMSeriesPresets = PresetHelper.LoadDefaultPresets("M-Series-H", "");

        m_Models = new IEntityModel[]
        {
            new M14DModel(mseriesPresets), new M20DModel(mseriesPresets), new M28QModel(mseriesPresets),
            new M30DModel(mseriesPresets), new M50QModel(mseriesPresets), new M14DHModel(hMSeriesPresets),
            new M20DHModel(hMSeriesPresets), new M28QHModel(hMSeriesPresets), new M30DHModel(hMSeriesPresets),
            new M50QHModel(hMSeriesPresets)
        };
    }

    protected MSeriesPlugin(IEntityModelPluginHost host)
        : base(host)
    {
    }

    #endregion

    #region Public Properties

    public override IEnumerable<IEntityModel> Models
    {
        get
        {
            foreach (var model in m_Models)
            {
                yield return model;
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// If the host is not an IAudioPluginHost, only a warning is logged and no handler is attached,
    /// so no entity ever gets a probe predicate.
    /// </summary>
    protected override void OnActivate()
    {
        base.OnActivate();
        var m_audioHost = Host as IAudioPluginHost;
        if (m_audioHost != null)
        {
            m_audioHost.AudioSystem.EntityAdded += OnEntityAdded;
        }
        else
        {
            LogManager.Write(LogMessageType.Warning,
                "Could not add periodic invocations to the audio system since the plugin Host does not implement " +
                typeof(IAudioPluginHost).Name);
        }
    }

    /// <summary>
    /// This must mirror OnActivate, or the handler stays attached to the audio system after
    /// deactivation; no warning is logged here when the cast fails.
    /// </summary>
    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        var m_audioHost = Host as IAudioPluginHost;
        if (m_audioHost != null)
        {
            m_audioHost.AudioSystem.EntityAdded -= OnEntityAdded;
        }
    }

    private void OnEntityAdded(object sender, EntityAddedEventArgs e)
    {
        var entity = e.Entity;
        var m_audioHost = Host as IAudioPluginHost;

        // Entities that are not AdauBased are ignored, and nothing is registered if the host cast
        // fails.
        if (entity is AdauBased && m_audioHost != null)
        {
            // The static AvoidProbeDuringPresetMgmt member is registered for this specific entity.
            m_audioHost.AudioSystem.RegisterProbePredicate(entity, AdauBased.AvoidProbeDuringPresetMgmt);
        }
    }

    #endregion
}

/*
 * Builds one fixed, process-wide catalogue of amplifier model objects in the static constructor,
 * from default preset sets loaded by family and name prefix, and hands them to the plugin host
 * through two enumerable properties. The single-input families get concatenated preset arrays, so
 * some models receive the 1IN_1OUT and 1IN_2OUT sets while others also receive 1IN_3OUT. Most DspL
 * preset arrays are passed both to a model in Models and to a matching amplifier in
 * CustomModelsBases, so each pair is built from the same array reference. Both static arrays are
 * filled before any instance exists.
 */
namespace DalroVio.Audio.Models.Adau;

#region

using System.Collections.Generic;
using Entities.Presets;
using DigiMod;
using DigiModDspL;
using Ipal;
using LiteMod;
using MDrive;
using MiniMod;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

#endregion

/// <summary>
///     Represent the input plugin used to load the models shipped with the DigiMod library.
/// </summary>
[PluginInformation("B0DB4B37-B381-4C50-B0A1-87CE9547D825", "DigiMod models", typeof(EntityModelPlugin),
    Author = "Sample Author",
    Description = "Plugin used to store M series models", LoadPriority = 90,
    Signature =
        "346654CE73D6B1D50A02936806163F08A13C6B7F5335E7E6AE459EFB6699545E1EC49862F68969EF82967DFBC24DB8B2CA256868DCBABBE74724F61BECF3DBD1F53ADE61C23FBDFB42BD35EED92F700D53CA3712C51C8DCAEB61E6417A7258CF83038BE205ACF79FE964A9FF088C365347700747283415E97C4F8E6046A38147",
    Version = "3.0.2.1")]
public class DigiModSeriesPlugin : EntityModelPlugin
{
    #region Static Fields

    /// <summary>
    /// Entries appear in Models in the order they are listed in the static constructor.
    /// </summary>
    private static readonly IEntityModel[] m_Models;
    /// <summary>
    /// Amplifier counterparts offered through CustomModelsBases; each is built from a preset array
    /// also used for an entry in m_Models.
    /// </summary>
    private static readonly IEntityModel[] m_customModelsBases;

    #endregion

    #region Constructors and Destructors

    static DigiModSeriesPlugin()
    {
        var onePlusOne = PresetHelper.LoadDefaultPresets("DigiMod", "1IN_1OUT");
        var onePlusTwo = PresetHelper.LoadDefaultPresets("DigiMod", "1IN_2OUT");
        var onePlusThree = PresetHelper.LoadDefaultPresets("DigiMod", "1IN_3OUT");

        // For example, if 1IN_1OUT yields 3 entries and 1IN_2OUT yields 4, the combined array has
        // 7 slots and the 1IN_2OUT entries start at index 3.
        var length1Plus2 = onePlusOne.Length + onePlusTwo.Length;
        var onePlusOnePlusTwo = new PresetEntry[length1Plus2];
        onePlusOne.CopyTo(onePlusOnePlusTwo, 0);
        onePlusTwo.CopyTo(onePlusOnePlusTwo, onePlusOne.Length);

        // The order is kept as 1IN_1OUT, then 1IN_2OUT, then 1IN_3OUT, because the three-way array
        // is built by copying the two-way array first.
        var onePlusOnePlusTwoPlusThree = new PresetEntry[length1Plus2 + onePlusThree.Length];
        onePlusOnePlusTwo.CopyTo(onePlusOnePlusTwoPlusThree, 0);
        onePlusThree.CopyTo(onePlusOnePlusTwoPlusThree, length1Plus2);

        // Each DspD model gets its own set keyed by model number, and 3004 has two sets (P2 and
        // P4) that feed different models.
        var d1000 = PresetHelper.LoadDefaultPresets("DigiModDspD", "1000");
        var d1500 = PresetHelper.LoadDefaultPresets("DigiModDspD", "1500");
        var d2000 = PresetHelper.LoadDefaultPresets("DigiModDspD", "2000");
        var d2004 = PresetHelper.LoadDefaultPresets("DigiModDspD", "2004");
        var d3000 = PresetHelper.LoadDefaultPresets("DigiModDspD", "3000");
        var d3004P2 = PresetHelper.LoadDefaultPresets("DigiModDspD", "3004P2");
        var d3004P4 = PresetHelper.LoadDefaultPresets("DigiModDspD", "3004P4");

        var liteDsp = PresetHelper.LoadDefaultPresets("DspLite", "LiteMod_");
        var liteHighVoltageDsp = PresetHelper.LoadDefaultPresets("DspLite", "LiteModHv_");
        var lite4HighCurrentDsp = PresetHelper.LoadDefaultPresets("DspLite", "LiteMod4Hc_");
        var lite4HighVoltageDsp = PresetHelper.LoadDefaultPresets("DspLite", "LiteMod4Hv_");
        var liteMiniDsp = PresetHelper.LoadDefaultPresets("DspLite", "MiniMod4_");

        // dmPrfc2DspL holds 2004P2 and dmPrfc2dspL holds 3004P2, so the two names differ only in
        // letter case; swapping them hands a model the other unit's presets.
        var dmPrfc2DspL = PresetHelper.LoadDefaultPresets("DspLite", "2004P2");
        var dmPrfc4DspL = PresetHelper.LoadDefaultPresets("DspLite", "3004P4");
        var dmPrfc2dspL = PresetHelper.LoadDefaultPresets("DspLite", "3004P2");
        var dm3000DspL = PresetHelper.LoadDefaultPresets("DspLite", "3000");

        var mdriveDspL = PresetHelper.LoadDefaultPresets("DspLite", "MDrive_");
        var ipalDspL = PresetHelper.LoadDefaultPresets("DspLite", "Ipal_");

        // The 1000, 3000 and 3004Pfc4 models take the three-way array, and the 1500, 2000, 2004
        // and 3004 models take the two-way array.
        m_Models = new IEntityModel[]
        {
            new DigiMod1000Model(onePlusOnePlusTwoPlusThree), new DigiMod1500Model(onePlusOnePlusTwo),
            new DigiMod2000Model(onePlusOnePlusTwo), new DigiMod3000Model(onePlusOnePlusTwoPlusThree),
            new DigiMod2004Model(onePlusOnePlusTwo), new DigiMod3004Model(onePlusOnePlusTwo),
            new DigiMod3004Pfc4Model(onePlusOnePlusTwoPlusThree), new DigiMod1000DspDModel(d1000),
            new DigiMod1500DspDModel(d1500), new DigiMod2000DspDModel(d2000), new DigiMod2004DspDModel(d2004),
            new DigiMod3000DspDModel(d3000), new DigiMod3004DspDModel(d3004P2), new DigiMod3004Pfc4DspDModel(d3004P4),
            new LiteModDspL(liteDsp), new LiteModHvDspL(liteHighVoltageDsp), new LiteMod4HcDspL(lite4HighCurrentDsp),
            new LiteMod4HvDspL(lite4HighVoltageDsp), new MiniMod4DspL(liteMiniDsp), new MDriveDspL(mdriveDspL),
            new IpalDspL(ipalDspL), new DigiMod2004Pfc2DspLModel(dmPrfc2DspL), new DigiMod3004Pfc2DspLModel(dmPrfc2dspL),
            new DigiMod3004Pfc4DspLModel(dmPrfc4DspL), new DigiMod3000DspLModel(dm3000DspL)
        };
        // Each amplifier here reuses the DspL array variable of its counterpart in m_Models, so
        // both are built from the same loaded presets.
        m_customModelsBases = new IEntityModel[]
        {
            new LiteModDspLAmplifier(liteDsp), new LiteModHvDspLAmplifier(liteHighVoltageDsp),
            new LiteMod4HcDspLAmplifier(lite4HighCurrentDsp), new LiteMod4HvDspLAmplifier(lite4HighVoltageDsp),
            new MiniMod4DspLAmplifier(liteMiniDsp), new DigiMod2004Pfc2DspLAmplifierModel(dmPrfc2DspL),
            new DigiMod3004Pfc2DspLAmplifierModel(dmPrfc2dspL), new DigiMod3004Pfc4DspLAmplifierModel(dmPrfc4DspL),
            new DigiMod3000DspLAmplifierModel(dm3000DspL), new MDriveDspLAmplifier(mdriveDspL), new IpalDspLAmplifier(ipalDspL)
        };
    }

    /// <summary>
    /// Only passes the host to the base class, because all model state is static and already built.
    /// </summary>
    protected DigiModSeriesPlugin(IEntityModelPluginHost host)
        : base(host)
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The iterator hands out elements one by one instead of exposing the array, so callers cannot
    /// write into the static array through this property.
    /// </summary>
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

    /// <summary>
    /// Enumerated the same way as Models, over the amplifier array.
    /// </summary>
    public override IEnumerable<IEntityModel> CustomModelsBases
    {
        get
        {
            foreach (var model in m_customModelsBases)
            {
                yield return model;
            }
        }
    }

    #endregion
}

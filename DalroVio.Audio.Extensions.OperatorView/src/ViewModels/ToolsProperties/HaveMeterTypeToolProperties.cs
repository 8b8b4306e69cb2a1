using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;

/// <summary>
/// This class implement the <see cref="GenericToolProperties"/> class for the buttons
/// and exposes properties to implement.
/// </summary>
[Export]
public class HaveMeterTypeToolProperties : GenericToolProperties, IConfigure<IHaveMeterType>
{
    #region Public properties

    /// <summary>
    /// Get and set the meter types that can be selected
    /// </summary>
    public List<MeterTypes> AvailableMeterTypes { get; set; }

    /// <summary>
    /// A list of tool who implement the IHaveMeterType and are contained in the the <see cref="GenericToolProperties.SelectedTools"/>.
    /// </summary>
    public IEnumerable<IHaveMeterType> Tools => SelectedTools.Select(s => (IHaveMeterType)s);

    /// <summary>
    /// The <see cref="SelectedMeterType"/> property
    /// </summary>
    public MeterTypes SelectedMeterType
    {
        get => m_selectedMeterType;
        set
        {
            m_selectedMeterType = value;
            NotifyOfPropertyChange(() => SelectedMeterType);
        }
    }

    /// <summary>
    /// The <see cref="OpacityValue"/> property
    /// </summary>
    public double OpacityValue
    {
        get => m_opacityValue;
        set
        {
            m_opacityValue = value;
            NotifyOfPropertyChange(() => OpacityValue);
        }
    }

    /// <summary>
    /// Wraps a VuMeterType with a localized caption. The constructor is private, so only the two
    /// static instances exist, and a selection compares by reference against AvailableMeterTypes.
    /// </summary>
    public class MeterTypes : LocalizableChild
    {
        private static MeterTypes m_headroom;
        private static MeterTypes m_outputVoltage;
        public string Caption { get; set; }

        public VuMeterType Value { get; private set; }

        public static MeterTypes OutputVoltage
        {
            get
            {
                // Created lazily once and then reused, so the same instance is always returned and
                // SelectedMeterType matches an entry in AvailableMeterTypes.
                if (m_outputVoltage != null)
                    return m_outputVoltage;

                m_outputVoltage = new MeterTypes { Value = VuMeterType.OutputVoltage };
                m_outputVoltage.SetLocalized(x => x.Caption, TextKeysOperatorView.MeterTypeOutputVoltage);
                return m_outputVoltage;
            }
        }

        public static MeterTypes Headroom
        {
            get
            {
                if (m_headroom != null)
                    return m_headroom;

                m_headroom = new MeterTypes { Value = VuMeterType.Headroom };
                m_headroom.SetLocalized(x => x.Caption, TextKeysOperatorView.MeterTypeHeadroom);
                return m_headroom;
            }
        }

        private MeterTypes()
        {
        }
    }

    private double m_opacityValue;
    private MeterTypes m_selectedMeterType;

    #endregion

    [ImportingConstructor]
    public HaveMeterTypeToolProperties()
    {
        // Holds the same shared instances that Setup assigns to SelectedMeterType, so the selected
        // item is found in this list.
        AvailableMeterTypes = new List<MeterTypes>
        {
            MeterTypes.OutputVoltage,
            MeterTypes.Headroom
        };
    }

    #region Public methods

    /// <summary>
    /// This method is called when the meter type is changed, so it transfers the new value to the selected tools.
    /// </summary>
    public void ChangeMeterType()
    {
        // Writes the chosen type to every selected tool, so the selection becomes uniform and the
        // value is shown at full opacity.
        Tools.ForEach(f => f.MeterType = SelectedMeterType.Value);
        OpacityValue = 1;
    }

    /// <summary>
    /// This function is invoked by the base class every time a new selection is detected.
    /// </summary>
    public override void Setup()
    {
        // Any difference across the selection dims the value to 0.3, but the first tool's type is
        // still shown.
        var allTheSame = Tools.Select(s => s.MeterType).AllTheSame();

        OpacityValue = allTheSame ? 1 : 0.3;
        // First() throws on an empty selection. A meter type other than these two leaves
        // SelectedMeterType unchanged from the previous selection.
        switch (Tools.First().MeterType)
        {
            case VuMeterType.OutputVoltage:
                SelectedMeterType = MeterTypes.OutputVoltage;
                break;
            case VuMeterType.Headroom:
                SelectedMeterType = MeterTypes.Headroom;
                break;
        }
    }


    #endregion
}

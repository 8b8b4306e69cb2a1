using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public partial class DualRaisedCosineShelfFilter
    {
        /// <summary>
        /// The shelf pair's components: the state details given to the constructor come first, else
        /// those the filter or its parents hold (StateDetailsEnum); edits are sent through the invoke
        /// commands, and nothing while the filter initializes. Type and Flags are watched while they
        /// change, so the boundary ranges apply with the old value still readable; DisposeComponents
        /// detaches the handlers attached here.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            Type = new DualRaisedCosineType(this, m_sdType ?? GetStateDetails<DualRaisedCosineShelfType>(StateDetailsEnum.Type), TypeInvokeCommand, IsNotInitializing, nameof(Type));
            AddComponent(Type);
            Flags = new Flags(this, m_sdFlags ?? GetStateDetails<int>(StateDetailsEnum.Flags), FlagsInvokeCommand, IsNotInitializing, nameof(Flags));
            AddComponent(Flags);
            FrequencyA = new Frequency(this, m_sdFrequencyA ?? GetStateDetails<double>(StateDetailsEnum.FrequencyA), FrequencyAInvokeCommand, IsNotInitializing, nameof(FrequencyA));
            AddComponent(FrequencyA);
            GainA = new Gain(this, m_sdGainA ?? GetStateDetails<double>(StateDetailsEnum.GainA), GainAInvokeCommand, IsNotInitializing, nameof(GainA), false);
            GainA.ResetEncDecToDefault();
            AddComponent(GainA);
            SlopeA = new Slope(this, m_sdSlopeA ?? GetStateDetails<double>(StateDetailsEnum.SlopeA), SlopeAInvokeCommand, IsNotInitializing, nameof(SlopeA));
            AddComponent(SlopeA);
            FrequencyB = new Frequency(this, m_sdFrequencyB ?? GetStateDetails<double>(StateDetailsEnum.FrequencyB), FrequencyBInvokeCommand, IsNotInitializing, nameof(FrequencyB));
            AddComponent(FrequencyB);
            GainB = new Gain(this, m_sdGainB ?? GetStateDetails<double>(StateDetailsEnum.GainB), GainBInvokeCommand, IsNotInitializing, nameof(GainB), false);
            GainB.ResetEncDecToDefault();
            AddComponent(GainB);
            SlopeB = new Slope(this, m_sdSlopeB ?? GetStateDetails<double>(StateDetailsEnum.SlopeB), SlopeBInvokeCommand, IsNotInitializing, nameof(SlopeB));
            AddComponent(SlopeB);

            // Frequencies, gains, slopes and type change the response; flags and enable do not.
            foreach (var component in new Entities.Components.IComponent[] { FrequencyA, FrequencyB, GainA, GainB, SlopeA, SlopeB, Type })
                component.PropertyChanged += InvalidateOnParameterChanged;
            FrequencyA.PropertyChanged += OnPropertyChanged;
            FrequencyB.PropertyChanged += OnPropertyChanged;
            GainA.PropertyChanged += OnPropertyChanged;
            GainB.PropertyChanged += OnPropertyChanged;
            SlopeA.PropertyChanged += OnPropertyChanged;
            SlopeB.PropertyChanged += OnPropertyChanged;
            Type.PropertyChanging += OnTypePropertyChanging;
            Type.PropertyChanged += OnPropertyChanged;
            Flags.PropertyChanging += Flags_PropertyChanging;
        }
    }
}

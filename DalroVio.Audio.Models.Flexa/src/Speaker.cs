using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Windows.Status;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// A speaker of a Flexa amplifier: the ways (output channels) the internal routing gives it,
    /// the input processing line and the pre-output line with the same index, and what the loaded
    /// speaker preset says about the loudspeaker (brand, model, family, application, type...).
    /// </summary>
    public class Speaker : BlockBase
    {
        #region Constructors

        public Speaker(string blockId, IComponentContainer parent, int globalIndex)
            : base(blockId, null, parent, null, null, globalIndex)
        {
            Ways = new ObservableCollection<Way>();
            SpeakerSnapInfos = new List<SpeakerSnapInfo>();

            BrandName = AddText(nameof(BrandName));
            ModelName = AddText(nameof(ModelName));
            FamilyName = AddText(nameof(FamilyName));
            ApplicationName = AddText(nameof(ApplicationName));
            SpeakerDescription = AddText(nameof(SpeakerDescription));
            // A speaker with no preset type reads as official ("1"), as DalroVio.Audio.Entities's SpeakerV2Common reads a preset without one.
            PresetType = AddText(nameof(PresetType), "1");
            SpeakerNote = AddText(nameof(SpeakerNote));
            SpeakerNameUser = new StringComponent(this, new StateDetails<string>(string.Empty),
                value => InvokeCommand(new DalroVio.Audio.Common.Commands.SetStringValue(value, GetBlockPath() + ".SpeakerNameUser")), null, nameof(SpeakerNameUser));

            HiZCapable = AddFlag(nameof(HiZCapable));
            SupportsDynamicCutOff = AddFlag(nameof(SupportsDynamicCutOff));
            AllowOnGarsalin = AddFlag(nameof(AllowOnGarsalin));
            // The high-pass filter starts at the lowest frequency a routing layout allows (no filtering).
            HPFilter = AddFrequency(nameof(HPFilter));
            CutOffFrequency = AddFrequency(nameof(CutOffFrequency));

            SignalPresence = new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(SignalPresence));
            AddComponent(SignalPresence);

            SpeakerType = new EditableComponent<SpeakerModelType>(this, new StateDetails<SpeakerModelType>(default(SpeakerModelType)))
            {
                Name = nameof(SpeakerType)
            };
            AddComponent(SpeakerType);

            // Every speaker holds the manufacturer equalizer; on models without it the equalizer
            // keeps its categories empty.
            ManufacturerEqualizer = new Blocks.ManufacturerEq.ManufacturerEqualizer("Meq", this);
            AddBlock(ManufacturerEqualizer);

            // The custom picture the routing layout shows for the speaker.
            SpeakerImage = new SpeakerImage(nameof(SpeakerImage), this);
            AddBlock(SpeakerImage);

            // The pilot tone the device plays to make the speaker's indicator blink.
            PilotToneBlink = new SpeakerBlink(nameof(PilotToneBlink), this);
            AddBlock(PilotToneBlink);

            // The harmonics block follows this speaker's type (Blocks/Harmonics/Harmonics).
            Harmonics = new Blocks.Harmonics.Harmonics(nameof(Harmonics), this);
            AddBlock(Harmonics);

            // Models with the speaker raised-cosine equalizer give each speaker its own.
            if (RootEntity?.Model is IEntityModel model && FlexaPlugin.SupportsSpkRaisedCosine(model))
            {
                RaisedCosineEqualizer = new Blocks.SpkRaised.SpeakerRaisedCosineEqualizer("RaisedCosineEqualizer", this);
                AddBlock(RaisedCosineEqualizer);
            }
        }

        private EditableComponent<string> AddText(string name, string defaultValue = "")
        {
            var component = new EditableComponent<string>(this, new StateDetails<string>(defaultValue))
            {
                Name = name
            };
            AddComponent(component);
            return component;
        }

        private EditableComponent<bool> AddFlag(string name)
        {
            var component = new EditableComponent<bool>(this, new StateDetails<bool>(false))
            {
                Name = name
            };
            AddComponent(component);
            return component;
        }

        private EditableComponent<double> AddFrequency(string name)
        {
            var component = new EditableComponent<double>(this, new StateDetails<double>(DalroVio.Audio.Windows.RoutingLayout.SpeakerConfiguration.MIN_HPF))
            {
                Name = name
            };
            AddComponent(component);
            return component;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The ways of the speaker, in the order the internal routing assigned them.
        /// </summary>
        public ObservableCollection<Way> Ways { get; }

        public EditableComponent<string> BrandName { get; }

        public EditableComponent<string> ModelName { get; }

        public EditableComponent<string> FamilyName { get; }

        public EditableComponent<string> ApplicationName { get; }

        public EditableComponent<string> SpeakerDescription { get; }

        public EditableComponent<string> PresetType { get; }

        public EditableComponent<string> SpeakerNote { get; }

        public EditableComponent<SpeakerModelType> SpeakerType { get; }

        /// <summary>
        /// The brand, model, family and application of the speaker preset loaded on the speaker, as
        /// a routing layout names them (never null).
        /// </summary>
        public string SpeakerPresetBrand => BrandName.EditableState ?? string.Empty;

        public string SpeakerPresetModel => ModelName.EditableState ?? string.Empty;

        public string SpeakerPresetFamily => FamilyName.EditableState ?? string.Empty;

        public string SpeakerPresetApplication => ApplicationName.EditableState ?? string.Empty;

        /// <summary>
        /// Set when the speaker can be driven on a high-impedance (constant-voltage) line.
        /// </summary>
        public EditableComponent<bool> HiZCapable { get; }

        /// <summary>
        /// The high-pass filter frequency (Hz) the speaker preset asks for.
        /// </summary>
        public EditableComponent<double> HPFilter { get; }

        /// <summary>
        /// Set when the speaker (a sub) takes the dynamic cut-off crossover, at CutOffFrequency (Hz).
        /// </summary>
        public EditableComponent<bool> SupportsDynamicCutOff { get; }

        public EditableComponent<double> CutOffFrequency { get; }

        /// <summary>
        /// Set when the speaker preset may be used on the Garsalin platform.
        /// </summary>
        public EditableComponent<bool> AllowOnGarsalin { get; }

        /// <summary>
        /// The custom picture of the speaker and how it is shown.
        /// </summary>
        public SpeakerImage SpeakerImage { get; }

        /// <summary>
        /// The pilot-tone blink settings of the speaker.
        /// </summary>
        public SpeakerBlink PilotToneBlink { get; }

        /// <summary>
        /// The name the user gives the speaker (the title of its equalizer layers).
        /// </summary>
        public StringComponent SpeakerNameUser { get; }

        /// <summary>
        /// True while one of the ways of the speaker has signal (the meters set it).
        /// </summary>
        public RemoteComponent<bool> SignalPresence { get; }

        /// <summary>
        /// The speaker's raised-cosine equalizer; null on models without it.
        /// </summary>
        public Blocks.SpkRaised.SpeakerRaisedCosineEqualizer RaisedCosineEqualizer { get; }

        /// <summary>
        /// The manufacturer equalizer of the speaker (categories A, B and C).
        /// </summary>
        public Blocks.ManufacturerEq.ManufacturerEqualizer ManufacturerEqualizer { get; }

        /// <summary>
        /// The harmonics (sub-harmonic generator) block of the speaker.
        /// </summary>
        public Blocks.Harmonics.Harmonics Harmonics { get; }

        /// <summary>
        /// The snap information the loaded preset carries; replaced under its own lock.
        /// </summary>
        public List<SpeakerSnapInfo> SpeakerSnapInfos { get; }

        /// <summary>
        /// The names of the ways, as the wrappers of the speaker show them: "LF + HF".
        /// </summary>
        public string WaysNames
        {
            get { return string.Join(" + ", Ways.ToList().Select(x => x.Name?.EditableState)); }
        }

        public bool HasAssignedWays
        {
            get { return Ways.Count > 0; }
        }

        private FlexaWrapper AmplifierBlock
        {
            get { return (Parent as BlockBase)?.Parent as FlexaWrapper; }
        }

        /// <summary>
        /// The input processing line of the speaker (same index).
        /// </summary>
        public int Index
        {
            get { return GlobalIndex; }
        }

        /// <summary>
        /// The input processing line of the speaker (same index).
        /// </summary>
        public InputProcessingLine InputProcessingLine
        {
            get
            {
                var lines = AmplifierBlock?.InputProcessing?.ProcessingLines;
                return lines != null && GlobalIndex < lines.Count ? lines[GlobalIndex] as InputProcessingLine : null;
            }
        }

        /// <summary>
        /// The pre-output processing line of the speaker (same index).
        /// </summary>
        public PreOutputProcessingLine PreoutProcessing
        {
            get
            {
                var lines = AmplifierBlock?.PreOutputProcessing?.ProcessingLines;
                return lines != null && GlobalIndex < lines.Count ? lines[GlobalIndex] as PreOutputProcessingLine : null;
            }
        }

        /// <summary>
        /// What a group acts on for this speaker: its input line.
        /// </summary>
        public IEnumerable<IGroupable> Groupables
        {
            get
            {
                var line = InputProcessingLine;
                return line != null ? new IGroupable[] { line } : Enumerable.Empty<IGroupable>();
            }
        }

        #endregion

        #region Methods

        public void AddWay(Way way)
        {
            if (way == null || Ways.Contains(way))
                return;

            // Ways stay ordered by their channel.
            int position = Ways.TakeWhile(x => x.GlobalIndex < way.GlobalIndex).Count();
            Ways.Insert(position, way);
            way.Speaker = this;
            way.Name.PropertyChanged += WayName_PropertyChanged;
            OnWaysChanged();
        }

        public void RemoveWay(Way way)
        {
            if (way == null || !Ways.Remove(way))
                return;

            way.Name.PropertyChanged -= WayName_PropertyChanged;
            if (ReferenceEquals(way.Speaker, this))
                way.Speaker = null;
            OnWaysChanged();
        }

        /// <summary>
        /// The loudspeaker of the system design this speaker drives: the speaker of the first way
        /// linked to a speaker way; null while none is.
        /// </summary>
        public DalroVio.Audio.Windows.Speakers.ISpeaker GetLinkedSpeaker()
        {
            return Ways.ToList().SelectMany(x => x.LinkedSpeakerWays).Select(x => x.Parent).FirstOrDefault(x => x != null);
        }

        private void WayName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditableComponent<string>.EditableState))
                OnPropertyChanged(nameof(WaysNames));
        }

        private void OnWaysChanged()
        {
            OnPropertyChanged(nameof(Ways));
            OnPropertyChanged(nameof(WaysNames));
            OnPropertyChanged(nameof(HasAssignedWays));
        }

        protected override void DisposeReferences()
        {
            foreach (var way in Ways.ToList())
                way.Name.PropertyChanged -= WayName_PropertyChanged;
            Ways.Clear();
            base.DisposeReferences();
        }

        #endregion
    }
}

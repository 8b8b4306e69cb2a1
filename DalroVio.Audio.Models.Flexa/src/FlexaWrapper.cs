using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Blocks.Gpio;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The main block of a Flexa amplifier, the root of its block tree: the signal chain (input
    /// sources, input matrix, one input processing line per speaker, internal routing, one
    /// pre-output line per speaker, one way per output channel) and the device blocks (power
    /// supply, digital board, general settings, GPIs, Dante module, control network and
    /// accessory). The blocks are created when the block is initialized, sized on the numbers of
    /// input and output channels of the amplifier.
    /// </summary>
    public class FlexaWrapper : AmplifierWrapperProcessingBlock
    {
        #region Constructors

        public FlexaWrapper(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public FlexaWrapper(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, (IEntity)parent)
        {
            Ways = new ObservableCollection<Way>();
        }

        /// <summary>
        /// A speaker's pre-output line with its blocks: gain, delay, polarity, mute and the pre-output
        /// equalizer ("eq" under the line in the device paths), each named after the property that holds it.
        /// </summary>
        private PreOutputProcessingLine createPreOutputLine(int index)
        {
            var line = new PreOutputProcessingLine("lines." + index, null, PreOutputProcessing) { GlobalIndex = index };
            line.Gain = new GainProcessingBlock(nameof(line.Gain), line);
            line.AddBlock(line.Gain);
            line.Delay = new FlexaPreOutputDelayProcessingBlock(nameof(line.Delay), line);
            line.AddBlock(line.Delay);
            line.Polarity = new PolarityProcessingBlock(nameof(line.Polarity), line);
            line.AddBlock(line.Polarity);
            line.Mute = new MuteProcessingBlock(nameof(line.Mute), line);
            line.AddBlock(line.Mute);
            line.AddBlock(new PreoutEQ("eq", line, line.Gain.Gain, line.Delay.Delay, line.Delay.Enable, line.Polarity.Polarity, EqConstants.MAX_PREOUT_EQ_FILTERS));
            return line;
        }

        #endregion

        #region Blocks

        public InputSource InputSource { get; private set; }

        public InputMatrix InputMatrix { get; private set; }

        public InputProcessing InputProcessing { get; private set; }

        public InternalRouting InternalRouting { get; private set; }

        public PreOutputProcess PreOutputProcessing { get; private set; }

        /// <summary>
        /// The output channels, in channel order.
        /// </summary>
        public ObservableCollection<Way> Ways { get; }

        public PowerSupply PowerSupply { get; private set; }

        public Digi Digi { get; private set; }

        public General General { get; private set; }

        /// <summary>
        /// The GPI configuration (advanced on models that support it); null on models without GPIs.
        /// </summary>
        public GpiConfigBase GpisConfig { get; private set; }

        /// <summary>
        /// The GPO configuration; null on models without GPOs.
        /// </summary>
        public AdvancedGpoConfig GposConfig { get; private set; }

        /// <summary>
        /// Null on models without a Dante or AES67 module.
        /// </summary>
        public DanteConfiguration Dante { get; private set; }

        public Networking Networking { get; private set; }

        /// <summary>
        /// Null on models without the accessory.
        /// </summary>
        public HarmonicaBlock Harmonica { get; private set; }

        #endregion

        #region Components

        public RemoteComponent<bool> GenericHwFault { get; private set; }

        public RemoteComponent<double> CpuUsage { get; private set; }

        public RemoteComponent<double> DiskUsage { get; private set; }

        public RemoteComponent<double> MemoryUsage { get; private set; }

        public RemoteComponent<string> CurrentPresetName { get; private set; }

        public RemoteComponent<int> CurrentPresetNumber { get; private set; }

        public RemoteComponent<bool> PresetModified { get; private set; }

        /// <summary>
        /// The temperature protection and state of the amplifier, as the last readings gave them.
        /// </summary>
        public bool TempProtection { get; set; }

        public DalroVio.Audio.Common.Interfaces.TemperatureState TempState { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// The paths of the blocks and components start at this block ("flexa.ways.0.gain.gain"),
        /// the keys the protocol's translation table and the memory maps address them by: the
        /// entity above is no part of them.
        /// </summary>
        protected override bool IsValidContainerForPath(IComponentContainer container)
        {
            return !(container is IEntity);
        }

        /// <summary>
        /// Builds the block tree; the base initialization then initializes the blocks.
        /// </summary>
        protected override void InnerInitialize()
        {
            var flexa = (Flexa)Entity;
            var model = flexa.Model;
            int inputs = flexa.NumberOfInputChannels;
            int outputs = flexa.NumberOfOutputChannels;

            GenericHwFault = AddRemote(new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(GenericHwFault)));
            CpuUsage = AddRemote(new RemoteComponent<double>(this, new StateDetails<double>(0.0), nameof(CpuUsage)));
            DiskUsage = AddRemote(new RemoteComponent<double>(this, new StateDetails<double>(0.0), nameof(DiskUsage)));
            MemoryUsage = AddRemote(new RemoteComponent<double>(this, new StateDetails<double>(0.0), nameof(MemoryUsage)));
            CurrentPresetName = AddRemote(new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), nameof(CurrentPresetName)));
            CurrentPresetNumber = AddRemote(new RemoteComponent<int>(this, new StateDetails<int>(-1), nameof(CurrentPresetNumber)));
            PresetModified = AddRemote(new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(PresetModified)));

            InputSource = new InputSource("InputSource", this, inputs);
            AddBlock(InputSource);

            InputMatrix = new InputMatrix("InputMatrix", null, this, inputs, outputs);
            AddBlock(InputMatrix);

            bool withUserEq = model is ISupportUserEQ;
            InputProcessing = new InputProcessing("inputprocess", null, this) { ActiveInputLines = outputs };
            for (int i = 0; i < outputs; i++)
                InputProcessing.AddBlock(new InputProcessingLine("lines." + i, null, InputProcessing, i, EqConstants.MAX_INPUT_EQ_FILTERS_PER_LAYER, withUserEq));
            AddBlock(InputProcessing);

            PreOutputProcessing = new PreOutputProcess("preoutputprocess", null, this);
            for (int i = 0; i < outputs; i++)
                PreOutputProcessing.AddBlock(createPreOutputLine(i));
            AddBlock(PreOutputProcessing);

            for (int i = 0; i < outputs; i++)
            {
                var way = new Way("ways." + i, null, this) { GlobalIndex = i };
                if (model is ISupportDynamicEq)
                    way.SetDynamicEq(new DynamicEQ(nameof(Way.DynamicEq), way, EqConstants.MAX_DYNAMIC_EQ_FILTERS));
                Ways.Add(way);
                AddBlock(way);
            }

            // The routing generates its speakers from the pre-output lines and the ways above.
            InternalRouting = new InternalRouting("internalrouting", null, this);
            AddBlock(InternalRouting);

            PowerSupply = new PowerSupply("PowerSupply", null, this);
            AddBlock(PowerSupply);

            Digi = new Digi("Digi", this);
            AddBlock(Digi);

            General = new General("General", model.NumberOfEnergySaveModules, null, this);
            AddBlock(General);

            int gpiCount = (model as DalroVio.Audio.Entities.GPI.ISupportGpi)?.NumberOfGpi ?? 0;
            if (gpiCount > 0)
            {
                GpisConfig = model is ISupportAdvancedGpi
                    ? new AdvancedGpiConfig("GpisConfig", this, gpiCount)
                    : new BasicGpiConfig("GpisConfig", this, gpiCount);
                AddBlock(GpisConfig);
            }

            int gpoCount = (model as ISupportGPO)?.NumberOfGpo ?? 0;
            if (gpoCount > 0)
            {
                GposConfig = new AdvancedGpoConfig("GposConfig", this, gpoCount);
                AddBlock(GposConfig);
            }

            if (model is ISupportDanteSource || model is DalroVio.Entities.Interfaces.ISupportAes67Source)
            {
                Dante = new DanteConfiguration("Dante", this);
                AddBlock(Dante);
            }

            Networking = new Networking("Networking", this, model is ISupportWifi);
            AddBlock(Networking);

            if (model is ISupportHarmonica)
            {
                Harmonica = new HarmonicaBlock("Harmonica", this);
                AddBlock(Harmonica);
            }

            base.InnerInitialize();
        }

        private T AddRemote<T>(T component) where T : IComponent
        {
            AddComponent(component);
            return component;
        }

        #endregion
    }
}

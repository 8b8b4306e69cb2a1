using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Network;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa
    {
    /// <summary>
    /// Represents the Input Source module of the output SDK.
    /// EVERYTHING RELATED TO THE INPUT SOURCE AND PROCESSING UNTIL THE INTERNAL ROUTING
    /// </summary>
    public class InputSource : BlockBase, IProvideInputSources
        {
        /// <summary>
        /// Complete register of IStateDetails.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails> {
                // InputSource
                {BaseSignalInput.StateDetailsEnum.MinVal, new NumericalChangeableStateDetails(-60, -60, 26, 0.01, 5, UnitMeasure.DecibelUnspecified)},
                {BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(-60, -60, 26, 0.01, 5, UnitMeasure.DecibelUnspecified)},
                {BaseSignalOutput.StateDetailsEnum.Current, new NumericalStateDetails(0, 0, 100, 2, UnitMeasure.Ampere)},
                {BaseSignalOutput.StateDetailsEnum.Level, new NumericalChangeableStateDetails(-60, -60, 26, 0.01, 5, UnitMeasure.DecibelUnspecified)},
                {BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalStateDetails(0, 0, 100, 2, UnitMeasure.Volt)},
                {PriorityBlock.StateDetailsEnum.PriorityActive, new DiscreteStateDetails(0, 0, 3)},

                {StateDetailsEnum.AuxInputEnable, new BooleanStateDetails(false)},

                {StateDetailsEnum.CarrierCheckMinValAnalog, new NumericalChangeableStateDetails(0, 0, 2, 0.01, 0.5, UnitMeasure.Volt)},
                {StateDetailsEnum.CarrierCheckMinValNetStreamGroup0, new NumericalChangeableStateDetails(0, 0, 2, 0.01, 0.5, UnitMeasure.Volt)},
                {StateDetailsEnum.CarrierCheckMinValNetStreamGroup1, new NumericalChangeableStateDetails(0, 0, 2, 0.01, 0.5, UnitMeasure.Volt)},

                // AnalogGroup
                {Common.Components.StateDetailsEnum.RmsOutputLevel, new NumericalChangeableStateDetails(0, -60, 15, 0.1, 3, UnitMeasure.Decibel)},
                {Common.Components.StateDetailsEnum.LowShelvingFreq, new NumericalChangeableStateDetails(1000, 10, 24000, 1, 500, UnitMeasure.Hertz)},
                {Common.Components.StateDetailsEnum.Delay, new NumericalChangeableStateDetails(0, 0, 150, 0.01, 0.05, UnitMeasure.Second)},
            };

        /// <summary>
        /// Gets the signal source groups.
        /// </summary>
        /// <value>The signal source groups.</value>
        public IReadOnlyList<ISignalSourceGroup> SourceGroups { get; }

        /// <summary>
        /// Gets the signal sources.
        /// </summary>
        /// <value>The signal sources.</value>
        public IReadOnlyList<ISignalSource> Sources { get; }

        #region StateDetailsEnum


        /// <summary>
        /// Keys of the static register. Each value is looked up by GetStateDetailsInternal before
        /// falling back to the base class.
        /// </summary>
        public enum StateDetailsEnum
            {
            //InputSource
            CarrierCheckMinValAnalog,
            CarrierCheckMinValNetStreamGroup0,
            CarrierCheckMinValNetStreamGroup1,
            AuxInputEnable
            }

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets the AuxInputEnable
        /// </summary>
        /// <value>The AuxInputEnable.</value>
        public Enable AuxInputEnable { get; }
        /// <summary>
        /// Gets the AuxInputForced.
        /// </summary>
        /// <value>The AuxInputForced.</value>
        public RemoteComponent<bool> AuxInputForced { get; private set; }
        /// <summary>
        /// Gets the list of Dante outputs available in the system.
        /// </summary>
        public IReadOnlyList<DanteRoute> DanteOuts { get; private set; }
        /// <summary>
        /// Gets a value indicating if the current model supports Audio path configuration or is Analog only.
        /// </summary>
        /// <value><c>true</c> if this instance has digital sources; otherwise, <c>false</c>.</value>
        public bool HasDigitalSources { get; }
        /// <summary>
        /// Gets the number of channels based on the amount of hardware capabilities of the device on Input Stage
        /// </summary>
        public int NumberOfChannels { get; }

        /// <summary>
        /// Gets or sets the processing lines.
        /// </summary>
        public IReadOnlyList<ISignalProcessingLine> ProcessingLines { get; private set; }
        /// <summary>
        /// Gets the ShowDigitalMetersInDbu state.
        /// </summary>
        /// <value>The show digital meters in dBFS.</value>
        public EditableComponent<bool> ShowDigitalMetersInDbu { get; }
        #endregion


        #endregion

        #region Constructors

        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="InputSource"/> class.
        /// </summary>
        public InputSource(string blockId, IComponentContainer parent, int numberOfChannels) : base(blockId, parent)
            {
            // RootEntity is read once, because every source count below comes from its Model. A
            // block with no root entity cannot be built.
            var entity = RootEntity;
            if (entity == null)
                {
                throw new ArgumentException("Must have an entity parent");
                }
            NumberOfChannels = numberOfChannels;

            // Not added with AddComponent, unlike AuxInputEnable.
            AuxInputForced = new RemoteComponent<bool>(this, new StateDetails<bool>(false),nameof(AuxInputForced));
            // Setting the value sends a SetEnable command addressed by this block's path plus the
            // member name. The IsNotInitializing check is passed along with it.
            AuxInputEnable = new Enable(this, GetStateDetails<bool>(StateDetailsEnum.AuxInputEnable), x => InvokeCommand(new SetEnable(x, GetBlockPath() + "." + nameof(AuxInputEnable))), IsNotInitializing, nameof(AuxInputEnable));
            AddComponent(AuxInputEnable);


            // Without ILimitedAnalogSources, every channel gets an analog source. For example, 4
            // channels gives 4 analog sources.
            var analogSources = (entity.Model as ILimitedAnalogSources)?.AnalogAvailableSources ?? numberOfChannels;
            // AES3 sources exist only when the model implements ISupportAES3. The count falls back
            // to the channel count when no limit interface is present, and is 0 otherwise.
            var digitalSourcesClock = entity.Model is ISupportAES3 ? (entity.Model as ILimitedAES3Sources)?.AES3AvailableSources ?? numberOfChannels : 0;
            // USB sources are counted only when the model declares them, so the default is 0.
            var usbSourcesClock = (entity.Model as ISupportUSBSources)?.NumberOfUSBSources ?? 0;

            // Exclusive conditions
            // they can't coexist, because we use the same indexes 
            if (digitalSourcesClock > 0 && usbSourcesClock > 0) throw new NotSupportedException("USB Uses the same indexes as the aes3 so they can't coexists");

            // A Dante source count takes precedence over an AES67 one. The AES67 count is used
            // only when the model does not implement ISupportDanteSource.
            int numberDanteSources = (entity.Model as ISupportDanteSource)?.NumberOfDanteSources ?? (entity.Model as ISupportAes67Source)?.NumberOfAes67Sources ?? 0;

            // useBackup : I use it to decide if to use the backup inputs as input sources
            int nDanteBackupSources = (entity.Model as ISupportDanteBackupSource)?.NumberOfDanteBackupSources ?? 0;
            // Backup sources get their own group only when the model reports at least one.
            bool useBackup = nDanteBackupSources > 0;

            // Groups are added in order: Dante, backup, AES3 or USB, then analog. Sources are
            // re-sorted by AbsoluteId later, so this order does not decide the order of Sources.
            var sourceGroupsList = new List<ISignalSourceGroup>();

            // HasDigitalSources is set only inside the digital branches. It stays false on
            // analog-only models.
            if (numberDanteSources > 0)
                {
                var digitalSourceGroup = new DigitalSourceGroup
                (
                    "DigitalSignalSource1",
                    this,
                    numberDanteSources,
                    4,
                    2,
                    0
                );
                AddBlock(digitalSourceGroup);
                sourceGroupsList.Add(digitalSourceGroup);
                HasDigitalSources = true;
                }

            if (useBackup)
                {
                // Same layout as the primary digital group, but with a different fifth and sixth
                // constructor argument, 3 and 8 instead of 2 and 0.
                var backupSourceGroup = new DigitalSourceGroup
                (
                    "DigitalSignalSource2",
                    this,
                    nDanteBackupSources,
                    4,
                    3,
                    8
                );
                AddBlock(backupSourceGroup);
                sourceGroupsList.Add(backupSourceGroup);
                HasDigitalSources = true;
                }

            // AES3 and USB are mutually exclusive, which the check above enforces. The else-if
            // therefore never drops a configured USB group.
            if (digitalSourcesClock > 0)
                {
                var aes3SourceGroup = new AES3SourceGroup
                (
                    "Aes3SignalSource",
                    this,
                    digitalSourcesClock,
                    4,
                    1,
                    0
                );
                AddBlock(aes3SourceGroup);
                sourceGroupsList.Add(aes3SourceGroup);
                HasDigitalSources = true;
                }
            else if (usbSourcesClock > 0)
                {
                var usbSourceGroup = new USBSourceGroup
                (
                    "USBSignalSource",
                    this,
                    usbSourcesClock,
                    4,
                    1,
                    0

                );
                AddBlock(usbSourceGroup);
                sourceGroupsList.Add(usbSourceGroup);
                HasDigitalSources = true;
                }

            // A model can report 0 analog sources through ILimitedAnalogSources. In that case no
            // analog group is created.
            if (analogSources > 0)
                {
                var analogSourceGroup = new AnalogSourceGroup
                (
                    "AnalogSignalSource",
                    this,
                    analogSources,
                    4,
                    0,
                    0
                );
                AddBlock(analogSourceGroup);
                sourceGroupsList.Add(analogSourceGroup);
                }

            SourceGroups = sourceGroupsList.AsReadOnly();
            // With digital sources the flag is freely editable. Otherwise a coercer holds it at
            // true.
            var details = HasDigitalSources ? new StateDetails<bool>(true) : (IStateDetails<bool>)new BooleanStateDetails(true, new EnumerableValueCoercer<bool>(true));
            ShowDigitalMetersInDbu = new EditableComponent<bool>(this, details) { Name = nameof(ShowDigitalMetersInDbu) };
            AddComponent(ShowDigitalMetersInDbu);

            // Flattens every group's sources into one list ordered by AbsoluteId, whatever order
            // the groups were added in.
            Sources = SourceGroups.SelectMany(x => x.Sources).OrderBy(x => x.AbsoluteId).ToList().AsReadOnly();

            var processingLines = new List<ISignalProcessingLine>();
            // One source-selector line per channel. Each line's id and GlobalIndex equal the
            // channel index, 0 to NumberOfChannels-1.
            for (var i = 0; i < NumberOfChannels; i++)
                {
                ISignalProcessingLine pl;
                var analogPipeline = new SourceSelectorSignalProcessingLine(i.ToString(), this, 1, 1) { GlobalIndex = i };
                processingLines.Add(pl = analogPipeline);
                AddBlock(pl);
                }

            var audioPlayerSupport = entity.Model as ISupportAudioPlayer;
            if (audioPlayerSupport != null)
                {
                // Two player lines take consecutive ids. For example, a PlayerProcessingLineId of
                // 8 gives lines 8 and 9. These ids must not overlap the channel lines or the
                // generator line.
                var playerId = audioPlayerSupport.PlayerProcessingLineId;
                var playerId2 = playerId + 1;
                ISignalProcessingLine pl;
                var playerpipeLine = new AudioPlayerSignalProcessingLine(playerId.ToString(), this, 1, 0) { GlobalIndex = playerId };
                processingLines.Add(pl = playerpipeLine);

                AddBlock(pl);
                var playerpipeLine2 = new AudioPlayerSignalProcessingLine(playerId2.ToString(), this, 1, 0) { GlobalIndex = playerId2 };
                processingLines.Add(pl = playerpipeLine2);

                AddBlock(pl);
                }



            var internalGeneratorSupport = entity.Model as ISupportInternalSignalGenerator;

            if (internalGeneratorSupport != null)
                {
                // The generator line's id comes from the model, so it must stay clear of the
                // channel and player ids.
                int id = internalGeneratorSupport.InternalGeneratorProcessingLineId;
                ISignalProcessingLine pl;
                var generatorpipeLine = new SignalGeneratorSignalProcessingLine(id.ToString(), this, 1, 0) { GlobalIndex = id };
                processingLines.Add(pl = generatorpipeLine);
                AddBlock(pl);
                }

            ProcessingLines = processingLines;

            // also add the DanteRouting to the system this is used to do a part of the
            // routing that includes the output

            var danteOuts = new List<DanteRoute>();
            // Dante output routes take precedence over AES67 routes. One DanteRoute is created per
            // output, with ids "danterouting.0", "danterouting.1" and so on.
            int numberOfDanteRoutes = ((entity.Model as ISupportDanteRoute)?.NumberOfDanteOuts) ?? ((entity.Model as ISupportAes67Route)?.NumberOfAes67Outs) ?? 0;
            for (int i = 0; i < numberOfDanteRoutes; i++)
                {
                var dr = new DanteRoute("danterouting." + i, this, i);
                danteOuts.Add(dr);
                AddBlock(dr);
                }

            DanteOuts = danteOuts.AsReadOnly();
            }
        #endregion

        #endregion

        #region Methods
        #region  readonly "Setter" area 
        /// <summary>
        /// Return a IStateDetails for the given type and group identified by <paramref name="objectId"/>.
        /// Resolution value is specified here to return a new istance and not a reference to an other object.
        /// </summary>
        /// <typeparam name="T">Data (sub) type you want to use for the value(s).</typeparam>
        /// <param name="objectId">The enumeration value that identifies the group of state detail.</param>
        /// <returns>Related state details instance.</returns>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // Returns null when the registered entry is not an IStateDetails of the requested T.
            return m_stateDetailsRegister.ContainsKey(objectId) ? m_stateDetailsRegister[objectId] as IStateDetails<T> : base.GetStateDetailsInternal<T>(objectId);
        }
        #endregion


        /// <summary>
        /// Resolves a source by group AbsoluteId and then by the source's GlobalIndex. Returns null
        /// when either lookup finds nothing. A model implementing IOverrideDefaultSourceSelection
        /// replaces this lookup entirely.
        /// </summary>
        public ISignalSource GetSourceFromIndex(int sourceBlockIndex, int channelIndex)
        {
            var overrides = RootEntity?.Model as IOverrideDefaultSourceSelection;
            if (overrides != null)
            {
                return overrides.GetSourceFromIndex(this,sourceBlockIndex,channelIndex);
            }
            var sourceGroup = SourceGroups.FirstOrDefault(x => x.AbsoluteId == sourceBlockIndex);
            if (sourceGroup == null) return null;

             return sourceGroup.Sources.FirstOrDefault(x => x.GlobalIndex == channelIndex);
        }

        /// <summary>
        /// Sets the status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="operation">The operation.</param>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Set)
        {
            // The base status is applied first. The nested aux flag is then applied only when the
            // whole path 0 → sourceselector → auxinputenable is present. Any missing level leaves
            // AuxInputEnable unchanged.
            base.SetStatus(status, operation);
            // path: 0:sourceselector:auxinputenable
            if (!status.Registry.TryGetValue("0", out BaseStatus inputRoot)) return;
            if (!inputRoot.Registry.TryGetValue("sourceselector", out BaseStatus sourceSelector)) return;
            if (!sourceSelector.Registry.TryGetValue("auxinputenable", out bool auxEnable)) return;

            AuxInputEnable.EditableState = auxEnable;
        }

        #endregion
        }
    }

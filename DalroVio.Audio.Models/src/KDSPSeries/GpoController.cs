/*
 * Models one channel's IEC 60849 supervision block on a KDSP amplifier: sixteen writable tone,
 * load-impedance and averaging parameters, and eight read-only alarm and measurement readings.
 * Construction only prepares the CRC slot, so _Initialize must run next to bind the channel and
 * build every component. When a writable value is set, its callback builds a full parameter set
 * from all editable states and sends it to the amplifier as one SetParameters command. Device
 * reports come back through the _Update...Handler methods, which write remote states. A stored
 * parameter CRC is used to detect drift and to choose between realigning local state and
 * re-reading the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Audio;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using System.Collections.Concurrent;
using DalroVio.FastSerialization;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common;
using System.Net.Sockets;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Represent the amplifier general purpose output
    /// </summary>
    public sealed class GpoController : ComponentContainer
    {
        #region Members

        /// <summary>
        /// Last parameter CRC reported by the device, or null until the first UpdateParametersCRC
        /// operation is handled. It is read and written only through GetCRC and SetCRC, and
        /// _UpdateParametersCRCOperationHandler uses it to decide whether a report is new.
        /// </summary>
        private readonly ThreadSafe<ushort?> m_CRC;
        #endregion

        #region SWIP Components

        /// <summary>
        /// Gets whether the tone input alarm is enable
        /// </summary>
        public RemoteableComponent.WithCommand<bool> ToneInputAlarmEnable { get; private set; }
        /// <summary>
        /// Gets the tone input frequency [Hz]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneInputFrequency { get; private set; }
        /// <summary>
        /// Gets the tone input amplitude minimum [V]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneInputAmplitudeMinimum { get; private set; }
        /// <summary>
        /// Gets the tone input amplitude maximum [V]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneInputAmplitudeMaximum { get; private set; }
        /// <summary>
        /// Gets whether the tone output is enable
        /// </summary>
        public RemoteableComponent.WithCommand<bool> ToneOutputEnable { get; private set; }
        /// <summary>
        /// Gets the tone output amplitude [dBV]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneOutputAmplitude { get; private set; }
        /// <summary>
        /// Gets the tone output frequency [Hz]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneOutputFrequency { get; private set; }
        /// <summary>
        /// Gets whether the tone output alarm is enabled
        /// </summary>
        public RemoteableComponent.WithCommand<bool> ToneOutputAlarmEnable { get; private set; }
        /// <summary>
        /// Gets tone output amplitude minimum [V]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneOutputAmplitudeMinimum { get; private set; }
        /// <summary>
        /// Gets the tone output amplitude maximum [V]
        /// </summary>
        public RemoteableComponent.WithCommand<double> ToneOutputAmplitudeMaximum { get; private set; }
        /// <summary>
        /// Gets whether the load impedance alarm is enable
        /// </summary>
        public RemoteableComponent.WithCommand<bool> LoadImpedanceAlarmEnable { get; private set; }


        /// <summary>
        /// Gets the minimum load impedance [ohm]
        /// </summary>
        public RemoteableComponent.WithCommand<double> LoadImpedenceMinimum { get; private set; }
        /// <summary>
        /// Gets the averaging input speed [s]
        /// </summary>
        public RemoteableComponent.WithCommand<double> AveragingInputSpeed { get; private set; }
        /// <summary>
        /// Gets the averaging output speed [s]
        /// </summary>
        public RemoteableComponent.WithCommand<double> AveragingOutputSpeed { get; private set; }
        /// <summary>
        /// Gets the averaging impedence speed [s]
        /// </summary>
        public RemoteableComponent.WithCommand<double> AveragingImpedenceSpeed { get; private set; }
        /// <summary>
        /// Gets the maximum load impedance [ohm]
        /// </summary>
        public RemoteableComponent.WithCommand<double> LoadImpedenceMaximum { get; private set; }

        /// <summary>
        /// Owning channel, set once by _Initialize and null before it. Every component's state
        /// details, the DSP identifier used in commands, the initializing flag and the input gain
        /// and global delay are all reached through this reference, and GetParent returns it.
        /// </summary>
        public KDSPChannel Channel { get; private set; }
        #endregion

        #region Observers Components

        /// <summary>
        /// Gets whether the tone in input voltage is nominal
        /// </summary>
        public RemoteComponent<bool> ToneInVoltageAlarm { get; private set; }
        /// <summary>
        /// Gets whether the tone out output voltage is nominal
        /// </summary>
        public RemoteComponent<bool> ToneOutVoltageAlarm { get; private set; }
        /// <summary>
        /// Gets whether the tone out output current is nominal
        /// </summary>
        public RemoteComponent<bool> ToneOutCurrentAlarm { get; private set; }
        /// <summary>
        /// Gets whether the load impedance is nominal
        /// </summary>
        public RemoteComponent<bool> LoadImpedanceAlarm { get; private set; }
        /// <summary>
        /// Gets the tone input voltage
        /// </summary>
        public RemoteComponent<double> ToneInVoltage { get; private set; }
        /// <summary>
        /// Gets the tone output voltage
        /// </summary>
        public RemoteComponent<double> ToneOutVoltage { get; private set; }
        /// <summary>
        /// Gets the tone output current
        /// </summary>
        public RemoteComponent<double> ToneOutCurrent { get; private set; }
        /// <summary>
        /// Gets the load impedance
        /// </summary>
        public RemoteComponent<double> LoadImpedance { get; private set; }
        #endregion

        #region Constructors

        #region Constructor TCP

        /// <summary>
        /// Creates an empty controller. Every component property stays null until _Initialize runs,
        /// so GetStatus, SetStatus, GetComponents and the handlers must not be called before it.
        /// </summary>
        internal GpoController()
        {
            // Starts with no known CRC, so the first UpdateParametersCRC report takes the null
            // branch in _UpdateParametersCRCOperationHandler.
            m_CRC = new ThreadSafe<ushort?>(null);
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Snapshots the sixteen writable editable states, not the remote states, into one byte
        /// array stored under "data", with Id set from the container's full name. The readings are
        /// not saved, and the operation argument is not used. The write order here is the layout
        /// that SetStatus reads back, so both methods must change together.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus status = new BaseStatus()
            {
                Id = StatusHelper.GetContainerFullName(this)
            };

            using (SerializationWriter writer = new SerializationWriter())
            {
                // Layout version 0, written as an int. SetStatus reads it with ReadInt32 and
                // accepts only values up to 0, so a new layout needs a higher number here and a
                // matching branch there.
                writer.Write(0); //Version
                writer.Write(ToneInputAlarmEnable.EditableState);
                writer.Write(ToneInputFrequency.EditableState);
                writer.Write(ToneInputAmplitudeMinimum.EditableState);
                writer.Write(ToneInputAmplitudeMaximum.EditableState);
                writer.Write(ToneOutputEnable.EditableState);
                writer.Write(ToneOutputAmplitude.EditableState);
                writer.Write(ToneOutputFrequency.EditableState);
                writer.Write(ToneOutputAlarmEnable.EditableState);
                writer.Write(ToneOutputAmplitudeMinimum.EditableState);
                writer.Write(ToneOutputAmplitudeMaximum.EditableState);
                writer.Write(LoadImpedanceAlarmEnable.EditableState);
                // The load impedance minimum and maximum are written before the three averaging
                // speeds, which differs from the order the properties are declared in. SetStatus
                // mirrors this exact sequence.
                writer.Write(LoadImpedenceMinimum.EditableState);
                writer.Write(LoadImpedenceMaximum.EditableState);
                writer.Write(AveragingInputSpeed.EditableState);
                writer.Write(AveragingOutputSpeed.EditableState);
                writer.Write(AveragingImpedenceSpeed.EditableState);

                // The key "data" must match the key SetStatus looks up. Any other value in the
                // registry is left alone.
                status.Registry["data"] = writer.ToArray();
            }

            return status;
        }

        /// <summary>
        /// Restores editable states saved by GetStatus. It does nothing at all if "data" is
        /// missing, is not a byte array, or carries a version above 0. Remote states are not
        /// touched, and the operation argument is ignored.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            if (status.Registry.TryGetValue("data", out var info))
            {
                if (info is byte[] data)
                {
                    using (SerializationReader reader = new SerializationReader(data))
                    {
                        // Must be read first, because GetStatus wrote the version before any
                        // value.
                        int version = reader.ReadInt32();
                        // Accepts version 0 and any negative number. A blob from a newer layout,
                        // for example version 1, is skipped entirely rather than read partly.
                        if (version <= 0)
                        {
                            // Reads must follow GetStatus's write order and types exactly: a bool,
                            // three doubles, a bool, two doubles, a bool, then two doubles, a bool
                            // and five doubles. A shift would put values into the wrong
                            // parameters.
                            ToneInputAlarmEnable.EditableState = reader.ReadBoolean();
                            ToneInputFrequency.EditableState = reader.ReadDouble();
                            ToneInputAmplitudeMinimum.EditableState = reader.ReadDouble();
                            ToneInputAmplitudeMaximum.EditableState = reader.ReadDouble();
                            ToneOutputEnable.EditableState = reader.ReadBoolean();
                            ToneOutputAmplitude.EditableState = reader.ReadDouble();
                            ToneOutputFrequency.EditableState = reader.ReadDouble();
                            ToneOutputAlarmEnable.EditableState = reader.ReadBoolean();
                            ToneOutputAmplitudeMinimum.EditableState = reader.ReadDouble();
                            ToneOutputAmplitudeMaximum.EditableState = reader.ReadDouble();
                            LoadImpedanceAlarmEnable.EditableState = reader.ReadBoolean();
                            LoadImpedenceMinimum.EditableState = reader.ReadDouble();
                            LoadImpedenceMaximum.EditableState = reader.ReadDouble();
                            AveragingInputSpeed.EditableState = reader.ReadDouble();
                            AveragingOutputSpeed.EditableState = reader.ReadDouble();
                            AveragingImpedenceSpeed.EditableState = reader.ReadDouble();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Public disposal entry point. It runs Dispose(bool) with true for managed cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer below from also running Dispose(false) after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods/Operations

        /// <summary>
        /// Binds the controller to its channel and creates all components. It must be called
        /// exactly once after construction and before any other member.
        /// </summary>
        internal void _Initialize(KDSPChannel parent)
        {
            if (parent == null)
            {
                // Rejects a null channel before any state changes, so no component is built
                // half-initialized.
                throw new ArgumentNullException(nameof(parent));
            }
            // Must be assigned before InitializeComponents, which reads
            // Channel.Module.Amplifier.Model and creates callbacks that later use Channel for the
            // DSP identifier.
            Channel = parent;

            InitializeComponents();
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ~GpoController()
        {
            // Finalizer path: Dispose(false) signals that only unmanaged cleanup should happen.
            Dispose(false);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Nearest KDSPAmplifier ancestor found by walking the container parents. Callers treat a
        /// null result as "no amplifier" and then send nothing.
        /// </summary>
        private KDSPAmplifier GetAmplifier()
        {
            return this.ParentOrDefault<KDSPAmplifier>();
        }
        /// <summary>
        /// Metodo chiamato per inizializzare i componenti
        /// </summary>
        private void InitializeComponents()
        {
            // The amplifier model supplies the state details, such as defaults and numeric ranges,
            // for every component, each selected by its descriptor singleton. The model is cast to
            // IComponentAwareEntityModel here and to IProvideStateDetails for each component, so a
            // model lacking either interface throws InvalidCastException during _Initialize.
            IComponentAwareEntityModel component = (IComponentAwareEntityModel)Channel.Module.Amplifier.Model;

            //Stati Scrivibili
            ToneInputAlarmEnable = new RemoteableComponent.WithCommand<bool>
                                       (
                                           this,
                                           ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(ToneInputAlarmEnableStateDescriptor.Instance),
                                           (value) =>
                                           {
                                               // Every writable callback follows this pattern. It
                                               // builds the whole parameter set from current
                                               // editable states, replaces just its own field with
                                               // the value passed in, and sends the full set. The
                                               // device therefore always receives all parameters
                                               // together, never a single field.
                                               IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                               par.IsToneInputAlarmEnabled = value;
                                               KDSPAmplifier amp = GetAmplifier();
                                               if (amp != null)
                                               {
                                                   // The command is addressed to this channel's DSP and
                                                   // sent with m_InvokeDelay (200 ms). When
                                                   // GetAmplifier returns null, the value is dropped
                                                   // and no command is queued.
                                                   amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                               }
                                           }
                                       );

            // Numeric writable components receive the IsNotInitializing predicate and their own
            // name through the constructor. The boolean ones get the same predicate later, through
            // RequestSynchronizeOnEditableStateChanging at the end of this method.
            ToneInputFrequency = new RemoteableComponent.WithCommand<double>
                                 (
                                     this,
                                     ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneInputFrequencyStateDescriptor.Instance),
                                     (value) =>
                                     {
                                         IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                         par.ToneInputFrequency = value;
                                         KDSPAmplifier amp = GetAmplifier();
                                         if (amp != null)
                                         {
                                             amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                         }
                                     },
                                     IsNotInitializing,
                                     nameof(ToneInputFrequency)
                                 );

            ToneInputAmplitudeMinimum = new RemoteableComponent.WithCommand<double>
                                        (
                                            this,
                                            ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneInputAmplitudeMinimumStateDescriptor.Instance),
                                            (value) =>
                                            {
                                                IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                                par.ToneInputAmplitudeMinimum = value;
                                                KDSPAmplifier amp = GetAmplifier();
                                                if (amp != null)
                                                {
                                                    amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                                }
                                            },
                                            IsNotInitializing,
                                            nameof(ToneInputAmplitudeMinimum)
                                        );

            ToneInputAmplitudeMaximum = new RemoteableComponent.WithCommand<double>
                                        (
                                            this,
                                            ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneInputAmplitudeMaximumStateDescriptor.Instance),
                                            (value) =>
                                            {
                                                IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                                par.ToneInputAmplitudeMaximum = value;
                                                KDSPAmplifier amp = GetAmplifier();
                                                if (amp != null)
                                                {
                                                    amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                                }
                                            },
                                            IsNotInitializing,
                                            nameof(ToneInputAmplitudeMaximum)
                                        );

            // ToneOutputEnable maps to IsToneOutputGeneratorEnabled in the parameter set; the
            // names differ.
            ToneOutputEnable = new RemoteableComponent.WithCommand<bool>
                               (
                                   this,
                                   ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(ToneOutputEnableStateDescriptor.Instance),
                                   (value) =>
                                   {
                                       IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                       par.IsToneOutputGeneratorEnabled = value;
                                       KDSPAmplifier amp = GetAmplifier();
                                       if (amp != null)
                                       {
                                           amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                       }
                                   }
                               );

            ToneOutputAmplitude = new RemoteableComponent.WithCommand<double>
                                  (
                                      this,
                                      ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeStateDescriptor.Instance),
                                      (value) =>
                                      {
                                          IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                          par.ToneOutputAmplitude = value;
                                          KDSPAmplifier amp = GetAmplifier();
                                          if (amp != null)
                                          {
                                              amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                          }
                                      },
                                      IsNotInitializing,
                                      nameof(ToneOutputAmplitude)
                                  );

            ToneOutputFrequency = new RemoteableComponent.WithCommand<double>
                                  (
                                      this,
                                      ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneOutputFrequencyStateDescriptor.Instance),
                                      (value) =>
                                      {
                                          IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                          par.ToneOutputFrequency = value;
                                          KDSPAmplifier amp = GetAmplifier();
                                          if (amp != null)
                                          {
                                              amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                          }
                                      },
                                      IsNotInitializing,
                                      nameof(ToneOutputFrequency)
                                  );

            ToneOutputAlarmEnable = new RemoteableComponent.WithCommand<bool>
                                    (
                                        this,
                                        ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(ToneOutputAlarmEnableStateDescriptor.Instance),
                                        (value) =>
                                        {
                                            IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                            par.IsToneOutputAlarmEnabled = value;
                                            KDSPAmplifier amp = GetAmplifier();
                                            if (amp != null)
                                            {
                                                amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                            }
                                        }
                                    );

            ToneOutputAmplitudeMinimum = new RemoteableComponent.WithCommand<double>
                                         (
                                             this,
                                             ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeMinimumStateDescriptor.Instance),
                                             (value) =>
                                             {
                                                 IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                                 par.ToneOutputAmplitudeMinimum = value;
                                                 KDSPAmplifier amp = GetAmplifier();
                                                 if (amp != null)
                                                 {
                                                     amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                                 }
                                             },
                                             IsNotInitializing,
                                             nameof(ToneOutputAmplitudeMinimum)
                                         );

            ToneOutputAmplitudeMaximum = new RemoteableComponent.WithCommand<double>
                                         (
                                             this,
                                             ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeMaximumStateDescriptor.Instance),
                                             (value) =>
                                             {
                                                 IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                                 par.ToneOutputAmplitudeMaximum = value;
                                                 KDSPAmplifier amp = GetAmplifier();
                                                 if (amp != null)
                                                 {
                                                     amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                                 }
                                             },
                                             IsNotInitializing,
                                             nameof(ToneOutputAmplitudeMaximum)
                                         );

            // LoadImpedanceAlarmEnable maps to IsLoadAlarmEnabled in the parameter set.
            LoadImpedanceAlarmEnable = new RemoteableComponent.WithCommand<bool>
                                       (
                                           this,
                                           ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(LoadImpedanceAlarmEnableStateDescriptor.Instance),
                                           (value) =>
                                           {
                                               IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                               par.IsLoadAlarmEnabled = value;
                                               KDSPAmplifier amp = GetAmplifier();
                                               if (amp != null)
                                               {
                                                   amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                               }
                                           }
                                       );

            // Uses LoadMinimumImpedanceStateDescriptor, whose word order differs from the property
            // name. The maximum below uses LoadMaximumImpedanceStateDescriptor in the same way.
            LoadImpedenceMinimum = new RemoteableComponent.WithCommand<double>
                                   (
                                       this,
                                       ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(LoadMinimumImpedanceStateDescriptor.Instance),
                                       (value) =>
                                       {
                                           IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                           par.LoadImpedenceMinimum = value;
                                           KDSPAmplifier amp = GetAmplifier();
                                           if (amp != null)
                                           {
                                               amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                           }
                                       },
                                       IsNotInitializing,
                                       nameof(LoadImpedenceMinimum)
                                   );

            LoadImpedenceMaximum = new RemoteableComponent.WithCommand<double>
                                   (
                                       this,
                                       ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(LoadMaximumImpedanceStateDescriptor.Instance),
                                       (value) =>
                                       {
                                           IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                           par.LoadImpedenceMaximum = value;
                                           KDSPAmplifier amp = GetAmplifier();
                                           if (amp != null)
                                           {
                                               amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                           }
                                       },
                                       IsNotInitializing,
                                       nameof(LoadImpedenceMaximum)
                                   );

            // The three averaging speeds take their details from AveragingInput, AveragingOutput
            // and AveragingImpedence state descriptors, whose names drop the word Speed.
            AveragingInputSpeed = new RemoteableComponent.WithCommand<double>
                                  (
                                      this,
                                      ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(AveragingInputStateDescriptor.Instance),
                                      (value) =>
                                      {
                                          IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                          par.AveragingInputSpeed = value;
                                          KDSPAmplifier amp = GetAmplifier();
                                          if (amp != null)
                                          {
                                              amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                          }
                                      },
                                      IsNotInitializing,
                                      nameof(AveragingInputSpeed)
                                  );

            AveragingOutputSpeed = new RemoteableComponent.WithCommand<double>
                                   (
                                       this,
                                       ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(AveragingOutputStateDescriptor.Instance),
                                       (value) =>
                                       {
                                           IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                           par.AveragingOutputSpeed = value;
                                           KDSPAmplifier amp = GetAmplifier();
                                           if (amp != null)
                                           {
                                               amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                           }
                                       },
                                       IsNotInitializing,
                                       nameof(AveragingOutputSpeed)
                                   );

            AveragingImpedenceSpeed = new RemoteableComponent.WithCommand<double>
                                      (
                                          this,
                                          ((IProvideStateDetails)component).GetStateDetails<NumericalChangeableStateDetails>(AveragingImpedenceStateDescriptor.Instance),
                                          (value) =>
                                          {
                                              IEC60849ParametersCollection par = GetIEC60849ParametersCollection();
                                              par.AveragingImpedenceSpeed = value;
                                              KDSPAmplifier amp = GetAmplifier();
                                              if (amp != null)
                                              {
                                                  amp.InvokeCommand(new Common.Commands.IEC60849.SetParameters(Channel._GetDSPIdentifier(), par), m_InvokeDelay);
                                              }
                                          },
                                          IsNotInitializing,
                                          nameof(AveragingImpedenceSpeed)
                                      );

            // The eight readings have no command callback. Their values change only through
            // _UpdateReadingsOperationHandler and the defaults applied in _LinkDown.
            ToneInVoltageAlarm = new RemoteComponent<bool>
                                 (
                                     this,
                                     ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(ToneInputVoltageAlarmStateDescriptor.Instance)
                                 );

            ToneOutVoltageAlarm = new RemoteComponent<bool>
                                  (
                                      this,
                                      ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(ToneOutputVoltageAlarmStateDescriptor.Instance)
                                  );

            ToneOutCurrentAlarm = new RemoteComponent<bool>
                                  (
                                      this,
                                      ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(ToneOutputCurrentAlarmStateDescriptor.Instance)
                                  );

            LoadImpedanceAlarm = new RemoteComponent<bool>
                                 (
                                     this,
                                     ((IProvideStateDetails)component).GetStateDetails<BooleanStateDetails>(LoadImpedanceAlarmStateDescriptor.Instance)
                                 );

            // Numeric readings use NumericalStateDetails, while the writable numbers use
            // NumericalChangeableStateDetails.
            ToneInVoltage = new RemoteComponent<double>
                            (
                                this,
                                ((IProvideStateDetails)component).GetStateDetails<NumericalStateDetails>(ToneInputVoltageStateDescriptor.Instance)
                            );


            ToneOutVoltage = new RemoteComponent<double>
                             (
                                 this,
                                 ((IProvideStateDetails)component).GetStateDetails<NumericalStateDetails>(ToneOutputVoltageStateDescriptor.Instance)
                             );

            ToneOutCurrent = new RemoteComponent<double>
                             (
                                 this,
                                 ((IProvideStateDetails)component).GetStateDetails<NumericalStateDetails>(ToneOutputCurrentStateDescriptor.Instance)
                             );

            LoadImpedance = new RemoteComponent<double>
                            (
                                this,
                                ((IProvideStateDetails)component).GetStateDetails<NumericalStateDetails>(DetectedLoadImpedanceStateDescriptor.Instance)
                            );

            // Runs after all components exist and gives the four boolean writable components the
            // same IsNotInitializing predicate the numeric ones got in their constructors.
            ToneInputAlarmEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ToneOutputAlarmEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            LoadImpedanceAlarmEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Passed as a delegate rather than a value, so the amplifier's IsInitializing flag is
        /// checked each time the predicate runs, not once at creation. It dereferences
        /// Channel.Module.Amplifier and so needs _Initialize to have run.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !Channel.Module.Amplifier.IsInitializing;
        }


        /// <summary>
        /// Handles loss of the link. Every component's remote state is invalidated and the eight
        /// readings are then reset to their defaults. Editable states and the stored CRC are left
        /// as they were, and the writable components stay invalidated until new values arrive.
        /// </summary>
        internal void _LinkDown()
        {
            ToneInputAlarmEnable.InvalidateRemoteState();
            ToneInputFrequency.InvalidateRemoteState();
            ToneInputAmplitudeMinimum.InvalidateRemoteState();
            ToneInputAmplitudeMaximum.InvalidateRemoteState();
            ToneOutputEnable.InvalidateRemoteState();
            ToneOutputAmplitude.InvalidateRemoteState();
            ToneOutputFrequency.InvalidateRemoteState();
            ToneOutputAlarmEnable.InvalidateRemoteState();
            ToneOutputAmplitudeMinimum.InvalidateRemoteState();
            ToneOutputAmplitudeMaximum.InvalidateRemoteState();
            LoadImpedanceAlarmEnable.InvalidateRemoteState();
            LoadImpedenceMinimum.InvalidateRemoteState();
            LoadImpedenceMaximum.InvalidateRemoteState();
            AveragingInputSpeed.InvalidateRemoteState();
            AveragingOutputSpeed.InvalidateRemoteState();
            AveragingImpedenceSpeed.InvalidateRemoteState();


            ToneInVoltageAlarm.InvalidateRemoteState();
            ToneOutVoltageAlarm.InvalidateRemoteState();
            ToneOutCurrentAlarm.InvalidateRemoteState();
            LoadImpedanceAlarm.InvalidateRemoteState();
            ToneInVoltage.InvalidateRemoteState();
            ToneOutVoltage.InvalidateRemoteState();
            ToneOutCurrent.InvalidateRemoteState();
            LoadImpedance.InvalidateRemoteState();

            // Runs after the invalidation above, so each reading ends holding its StateDetails
            // default rather than an invalid state. Writable parameters get no default here.
            ToneInVoltageAlarm.UpdateRemoteState(ToneInVoltageAlarm.StateDetails.Default);
            ToneOutVoltageAlarm.UpdateRemoteState(ToneOutVoltageAlarm.StateDetails.Default);
            ToneOutCurrentAlarm.UpdateRemoteState(ToneOutCurrentAlarm.StateDetails.Default);
            LoadImpedanceAlarm.UpdateRemoteState(LoadImpedanceAlarm.StateDetails.Default);
            ToneInVoltage.UpdateRemoteState(ToneInVoltage.StateDetails.Default);
            ToneOutVoltage.UpdateRemoteState(ToneOutVoltage.StateDetails.Default);
            ToneOutCurrent.UpdateRemoteState(ToneOutCurrent.StateDetails.Default);
            LoadImpedance.UpdateRemoteState(LoadImpedance.StateDetails.Default);
        }

        /// <summary>
        /// Copies each editable value into its remote state without sending any command. It is used
        /// when the device's CRC shows it already holds exactly the editable parameter set.
        /// </summary>
        internal void _RealignRemoteStateFromEditableState()
        {
            ToneInputAlarmEnable.UpdateRemoteState(ToneInputAlarmEnable.EditableState);
            ToneInputFrequency.UpdateRemoteState(ToneInputFrequency.EditableState);
            ToneInputAmplitudeMinimum.UpdateRemoteState(ToneInputAmplitudeMinimum.EditableState);
            ToneInputAmplitudeMaximum.UpdateRemoteState(ToneInputAmplitudeMaximum.EditableState);
            ToneOutputEnable.UpdateRemoteState(ToneOutputEnable.EditableState);
            ToneOutputAmplitude.UpdateRemoteState(ToneOutputAmplitude.EditableState);
            ToneOutputFrequency.UpdateRemoteState(ToneOutputFrequency.EditableState);
            ToneOutputAlarmEnable.UpdateRemoteState(ToneOutputAlarmEnable.EditableState);
            ToneOutputAmplitudeMinimum.UpdateRemoteState(ToneOutputAmplitudeMinimum.EditableState);
            ToneOutputAmplitudeMaximum.UpdateRemoteState(ToneOutputAmplitudeMaximum.EditableState);
            LoadImpedanceAlarmEnable.UpdateRemoteState(LoadImpedanceAlarmEnable.EditableState);
            LoadImpedenceMinimum.UpdateRemoteState(LoadImpedenceMinimum.EditableState);
            LoadImpedenceMaximum.UpdateRemoteState(LoadImpedenceMaximum.EditableState);
            AveragingInputSpeed.UpdateRemoteState(AveragingInputSpeed.EditableState);
            AveragingOutputSpeed.UpdateRemoteState(AveragingOutputSpeed.EditableState);
            AveragingImpedenceSpeed.UpdateRemoteState(AveragingImpedenceSpeed.EditableState);
        }
        /// <summary>
        /// Applies a device-reported parameter set to the remote states of all sixteen writable
        /// components, field by field. Editable states are not changed. It always returns true.
        /// </summary>
        internal bool _UpdateGpoParametersOperationHandler(Common.Operations.IEC60849.UpdateParameters operation)
        {
            // Field names differ in three places: ToneOutputEnable takes
            // IsToneOutputGeneratorEnabled, LoadImpedanceAlarmEnable takes IsLoadAlarmEnabled, and
            // ToneInputAlarmEnable takes IsToneInputAlarmEnabled.
            ToneInputAlarmEnable.UpdateRemoteState(operation.Parameters.IsToneInputAlarmEnabled);
            ToneInputFrequency.UpdateRemoteState(operation.Parameters.ToneInputFrequency);
            ToneInputAmplitudeMinimum.UpdateRemoteState(operation.Parameters.ToneInputAmplitudeMinimum);
            ToneInputAmplitudeMaximum.UpdateRemoteState(operation.Parameters.ToneInputAmplitudeMaximum);
            ToneOutputEnable.UpdateRemoteState(operation.Parameters.IsToneOutputGeneratorEnabled);
            ToneOutputAmplitude.UpdateRemoteState(operation.Parameters.ToneOutputAmplitude);
            ToneOutputFrequency.UpdateRemoteState(operation.Parameters.ToneOutputFrequency);
            ToneOutputAlarmEnable.UpdateRemoteState(operation.Parameters.IsToneOutputAlarmEnabled);
            ToneOutputAmplitudeMinimum.UpdateRemoteState(operation.Parameters.ToneOutputAmplitudeMinimum);
            ToneOutputAmplitudeMaximum.UpdateRemoteState(operation.Parameters.ToneOutputAmplitudeMaximum);
            LoadImpedanceAlarmEnable.UpdateRemoteState(operation.Parameters.IsLoadAlarmEnabled);
            LoadImpedenceMinimum.UpdateRemoteState(operation.Parameters.LoadImpedenceMinimum);
            LoadImpedenceMaximum.UpdateRemoteState(operation.Parameters.LoadImpedenceMaximum);
            AveragingInputSpeed.UpdateRemoteState(operation.Parameters.AveragingInputSpeed);
            AveragingOutputSpeed.UpdateRemoteState(operation.Parameters.AveragingOutputSpeed);
            AveragingImpedenceSpeed.UpdateRemoteState(operation.Parameters.AveragingImpedenceSpeed);

            return true;
        }

        /// <summary>
        /// On a device status update, checks this channel's DSP alarm flag. The status is cast to
        /// AdvancedAudioDeviceStatus and indexed by Channel.Module.Index and Channel.Index, so a
        /// status of another type or with fewer modules or channels throws. The method returns
        /// false whether or not a request is sent.
        /// </summary>
        internal bool _UpdateStatusOperationHandler(Common.Operations.UpdateStatus operation)
        {
            AdvancedAudioDeviceStatus status = (AdvancedAudioDeviceStatus)operation.Status;
            if (status.Modules[Channel.Module.Index].Channels[Channel.Index].IsInAlarmDSP)
            {
                // Requests the readings with a 10 second value, much longer than the 200 ms
                // m_InvokeDelay used for parameter commands. Unlike GetParameters, this command
                // carries no DSP identifier.
                Channel.Module.Amplifier.InvokeCommand(new Common.Commands.IEC60849.GetReadings(), TimeSpan.FromSeconds(10.0));
            }
            return false;
        }

        /// <summary>
        /// Writes the four alarm flags and four measurements into the reading components. Only the
        /// tone input voltage is rescaled, and the method always returns true.
        /// </summary>
        internal bool _UpdateReadingsOperationHandler(Common.Operations.IEC60849.UpdateReadings operation)
        {
            ToneInVoltageAlarm.UpdateRemoteState(operation.IsToneInVoltageAlarmOn);
            ToneOutVoltageAlarm.UpdateRemoteState(operation.IsToneOutVoltageAlarmOn);
            ToneOutCurrentAlarm.UpdateRemoteState(operation.IsToneOutCurrentAlarmOn);
            LoadImpedanceAlarm.UpdateRemoteState(operation.IsLoadImpedanceAlarmOn);
            // The reported input voltage is multiplied by a factor derived from the channel's
            // input gain. See GetInToneVoltageScalingFactor for worked values.
            ToneInVoltage.UpdateRemoteState(operation.ToneInVoltage * GetInToneVoltageScalingFactor());
            ToneOutVoltage.UpdateRemoteState(operation.ToneOutVoltage);
            ToneOutCurrent.UpdateRemoteState(operation.ToneOutCurrent);
            LoadImpedance.UpdateRemoteState(operation.LoadImpedance);
            return true;
        }
        /// <summary>
        /// Computes 10^((32 − gain) / 20) from the channel's editable input gain, not its remote
        /// value. A gain of 32 gives 1, a gain of 12 gives 10, and a gain of 38 gives about 0.501,
        /// so a higher gain lowers the scaled reading.
        /// </summary>
        private double GetInToneVoltageScalingFactor()
        {
            double dBu = this.Channel.InputGain.EditableState;
            return Math.Pow(10, (32 - dBu) / 20);
        }

        /// <summary>
        /// Compares the device's parameter CRC with the stored one, with three outcomes. With no
        /// CRC stored yet, it records the report and may fetch parameters. When the values are
        /// equal, nothing happens. When they differ, it checks whether the editable parameters hash
        /// to the reported value, then records the report. It always returns true.
        /// </summary>
        internal bool _UpdateParametersCRCOperationHandler(Common.Operations.IEC60849.UpdateParametersCRC operation)
        {
            var currentCRC = GetCRC();
            var actual = operation.CRC;
            var amp = this.ParentOrDefault<KDSPAmplifier>();
            if (currentCRC == null)
            {
                // First point after a linkup/initialization
                if (amp.IsInitializing)
                {
                    // Only during amplifier initialization does the first CRC report trigger a
                    // parameter fetch. This call passes no delay argument, unlike the mismatch
                    // path below.
                    amp.InvokeCommand(new Common.Commands.IEC60849.GetParameters(Channel._GetDSPIdentifier()));
                }

                // Stored whether or not a fetch was sent, so an identical later report takes the
                // equal branch and does nothing.
                this.SetCRC(actual);
            }
            else if (currentCRC != actual)
            {
                // Requested by CENTERA or NOCE (DSP) but needs to be checked against the expected CRC
                currentCRC = this.GetIEC60849ParametersCollection().GetCRC();
                // The CRC of a freshly built parameter set from editable states is compared with
                // the device's value. For example, if stored is 100 and the device reports 200,
                // and the editable set also hashes to 200, the device already matches local edits
                // and only the remote states need realigning.
                if (currentCRC == actual)
                {
                    // No command is sent here, because the device already holds these values.
                    this.RealignRemoteStateFromEditableState();
                }
                else if (amp != null && this.CanInvokeSetCommand())
                {
                    // We cannot fix the editable state, try to get the remote state again
                    amp.InvokeCommand(new Common.Commands.IEC60849.GetParameters(Channel._GetDSPIdentifier()), m_InvokeDelay);
                }
                // Recorded even after requesting a re-read. For example, with stored 100 and a
                // report of 200 that the editable set does not match, a second report of 200 is
                // treated as equal and does not request another fetch.
                this.SetCRC(actual);
            }
            return true;
        }

        /// <summary>
        /// Private entry used by the CRC handler. The same work is exposed internally as
        /// _RealignRemoteStateFromEditableState.
        /// </summary>
        private void RealignRemoteStateFromEditableState()
        {
            _RealignRemoteStateFromEditableState();
        }

        private ushort? GetCRC()
        {
            return this.m_CRC.Value;
        }

        private void SetCRC(ushort? crc)
        {
            this.m_CRC.Value = crc;
        }

        /// <summary>
        /// True only when an amplifier ancestor exists, it is not initializing, and
        /// SynchronizeEditableFromRemote has a value that is false. A null flag, true, a missing
        /// amplifier, or initialization in progress each give false, which blocks the re-read on
        /// CRC mismatch.
        /// </summary>
        private bool CanInvokeSetCommand()
        {
            var amp = this.ParentOrDefault<KDSPAmplifier>();
            return amp != null && !amp.IsInitializing
                && amp.SynchronizeEditableFromRemote.HasValue
                && !amp.SynchronizeEditableFromRemote.Value;
        }

        /// <summary>
        /// Yields all twenty-four components in a fixed order: the sixteen writable ones first,
        /// then the four alarm flags and the four measurements. Before _Initialize, each yielded
        /// item is null.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return ToneInputAlarmEnable;
            yield return ToneInputFrequency;
            yield return ToneInputAmplitudeMinimum;
            yield return ToneInputAmplitudeMaximum;
            yield return ToneOutputEnable;
            yield return ToneOutputAmplitude;
            yield return ToneOutputFrequency;
            yield return ToneOutputAlarmEnable;
            yield return ToneOutputAmplitudeMinimum;
            yield return ToneOutputAmplitudeMaximum;
            yield return LoadImpedanceAlarmEnable;
            yield return LoadImpedenceMinimum;
            yield return LoadImpedenceMaximum;
            yield return AveragingInputSpeed;
            yield return AveragingOutputSpeed;
            yield return AveragingImpedenceSpeed;
            yield return ToneInVoltageAlarm;
            yield return ToneOutVoltageAlarm;
            yield return ToneOutCurrentAlarm;
            yield return LoadImpedanceAlarm;
            yield return ToneInVoltage;
            yield return ToneOutVoltage;
            yield return ToneOutCurrent;
            yield return LoadImpedance;
        }


        /// <summary>
        /// Internal access to the parameter set built from current editable states, for code
        /// outside this class.
        /// </summary>
        internal IEC60849ParametersCollection _GetIEC60849ParametersCollection()
        {
            return this.GetIEC60849ParametersCollection();
        }


        /// <summary>
        /// Returns a new collection on every call, so callers may change it without affecting any
        /// component. AuxDelay comes from the channel's GlobalDelay rather than from this class, so
        /// each command sent from here also carries the channel's current delay.
        /// </summary>
        private IEC60849ParametersCollection GetIEC60849ParametersCollection()
        {
            return new IEC60849ParametersCollection
            {
                IsToneInputAlarmEnabled = this.ToneInputAlarmEnable.EditableState,
                ToneInputFrequency = this.ToneInputFrequency.EditableState,
                ToneInputAmplitudeMinimum = this.ToneInputAmplitudeMinimum.EditableState,
                ToneInputAmplitudeMaximum = this.ToneInputAmplitudeMaximum.EditableState,

                IsToneOutputGeneratorEnabled = this.ToneOutputEnable.EditableState,
                ToneOutputAmplitude = this.ToneOutputAmplitude.EditableState,
                IsToneOutputAlarmEnabled = this.ToneOutputAlarmEnable.EditableState,
                ToneOutputFrequency = this.ToneOutputFrequency.EditableState,
                ToneOutputAmplitudeMinimum = this.ToneOutputAmplitudeMinimum.EditableState,
                ToneOutputAmplitudeMaximum = this.ToneOutputAmplitudeMaximum.EditableState,

                IsLoadAlarmEnabled = this.LoadImpedanceAlarmEnable.EditableState,
                LoadImpedenceMinimum = this.LoadImpedenceMinimum.EditableState,
                LoadImpedenceMaximum = this.LoadImpedenceMaximum.EditableState,
                AuxDelay = this.Channel.GlobalDelay.EditableState,
                AveragingInputSpeed = this.AveragingInputSpeed.EditableState,
                AveragingOutputSpeed = this.AveragingOutputSpeed.EditableState,
                AveragingImpedenceSpeed = this.AveragingImpedenceSpeed.EditableState,
            };
        }

        /// <summary>
        /// The channel is this container's parent, so this is null before _Initialize.
        /// </summary>
        protected override IComponentContainer GetParent()
        {
            return Channel;
        }

        /// <summary>
        /// Fixed container name for this block within its channel.
        /// </summary>
        protected override string GetContainerName()
        {
            return "Gpo";
        }
        protected override string GetContainerDescription()
        {
            return "The general purpose outputs controller";
        }
        #endregion

        // The invoke delay in ms to send a remote command!
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200);
        private const bool RESET_DEADLINE = false;
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    /// <summary>
    /// The input matrix of a Flexa amplifier: every input (source line) is linked to every output
    /// (speaker input line) by a signal link with its own weight and mute. In simple mode the
    /// device keeps the links on the matrix presets; advanced mode lets each weight be edited.
    /// The output levels after the matrix are kept in Peak and Rms, one meter per output.
    /// </summary>
    public class InputMatrix : LockableBlockBase
    {
        /// <summary>
        /// The restriction id of the advanced mode (value not given by the sources: the block id and
        /// the component name, as the general block's restriction ids are formed).
        /// </summary>
        public const string ADVANCED_MODE_RESTRICT_ID = "inputmatrix.advancedmodeenable";

        #region StateDetails register

        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            // Link weights and input gains: -inf (no signal) is the minimum of the range.
            { DalroVio.Audio.Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(double.NegativeInfinity, double.NegativeInfinity, 0.0, 0.1, 1.0, UnitMeasure.Decibel) },
            { DalroVio.Audio.Common.Components.StateDetailsEnum.Mute, new StateDetails<bool>(false) },
            { MatrixSignalInput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0.0, -60.0, 18.0, 0.1, 1.0, UnitMeasure.Decibel) },
            { StateDetailsEnum.Level, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 1.0, UnitMeasure.Volt) },
        };

        public enum StateDetailsEnum
        {
            Level
        }

        /// <summary>
        /// The routings the matrix can be reset to.
        /// </summary>
        public enum MatrixPresetEnum
        {
            /// <summary>Input n to output n.</summary>
            Identity,
            /// <summary>No input to any output.</summary>
            Empty,
            /// <summary>The first input to every output.</summary>
            FirstToAll,
            /// <summary>The second input to every output.</summary>
            SecondToAll,
            /// <summary>The first two inputs to every output.</summary>
            FirstAndSecondToAll,
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            return m_StateDetailsRegister.TryGetValue(objectId, out var details) ? details as IStateDetails<T> : base.GetStateDetailsInternal<T>(objectId);
        }

        #endregion

        #region Constructors

        public InputMatrix(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, int inputsNumber, int outputsNumber)
            : base(blockId, components, parent)
        {
            OutputsNumber = outputsNumber;

            var inputs = new List<ISignalInput>();
            for (int i = 0; i < inputsNumber; i++)
            {
                var input = new MatrixSignalInput("In" + i, new List<IComponent>(), this) { ID = i, GlobalIndex = i };
                inputs.Add(input);
                AddBlock(input);
            }
            Inputs = new ReadOnlyCollection<ISignalInput>(inputs);

            var outputs = new List<ISignalOutput>();
            for (int o = 0; o < outputsNumber; o++)
            {
                var output = new GenericSignalOutput("Out" + o, null, this) { ID = o, GlobalIndex = o };
                outputs.Add(output);
                AddBlock(output);
            }
            Outputs = new ReadOnlyCollection<ISignalOutput>(outputs);

            foreach (var input in inputs)
            {
                foreach (var output in outputs)
                {
                    AddBlock(new SignalLink($"Link{input.ID}_{output.ID}", input, output, this));
                }
            }

            var peak = new List<Meter>();
            var rms = new List<Meter>();
            for (int o = 0; o < outputsNumber; o++)
            {
                peak.Add(new Meter(this, GetStateDetails<double>(StateDetailsEnum.Level), "Peak" + o));
                rms.Add(new Meter(this, GetStateDetails<double>(StateDetailsEnum.Level), "Rms" + o));
            }
            Peak = new ObservableCollection<Meter>(peak);
            Rms = new ObservableCollection<Meter>(rms);

            // Restricted on devices whose restrictions hide the advanced matrix (its screen then shows only the plain matrix).
            AdvancedModeEnable = new RestrictedRemoteableComponent.WithCommand<bool>(this, new StateDetails<bool>(false), SendAdvancedMode, IsNotInitializing, ADVANCED_MODE_RESTRICT_ID, "AdvancedModeEnable");
            AddComponent(AdvancedModeEnable);
        }

        #endregion

        #region Properties

        public IReadOnlyList<ISignalInput> Inputs { get; }

        public IReadOnlyList<ISignalOutput> Outputs { get; }

        public int OutputsNumber { get; }

        /// <summary>
        /// The peak level after the matrix, one meter per output.
        /// </summary>
        public ObservableCollection<Meter> Peak { get; }

        /// <summary>
        /// The RMS level after the matrix, one meter per output.
        /// </summary>
        public ObservableCollection<Meter> Rms { get; }

        /// <summary>
        /// True when each link weight is edited by itself rather than by a preset.
        /// </summary>
        public RestrictedRemoteableComponent.WithCommand<bool> AdvancedModeEnable { get; }

        public IEnumerable<SignalLink> SignalLinks
        {
            get { return Blocks.OfType<SignalLink>(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The links leaving the input with the given id, in output order.
        /// </summary>
        public List<SignalLink> GetInputLinks(int inputId)
        {
            return SignalLinks.Where(x => x.Input.ID == inputId).OrderBy(x => x.Output.ID).ToList();
        }

        /// <summary>
        /// The links reaching the output of the given speaker, in input order.
        /// </summary>
        public List<SignalLink> GetSpeakerLinks(int speakerIndex)
        {
            return SignalLinks.Where(x => x.Output.ID == speakerIndex).OrderBy(x => x.Input.ID).ToList();
        }

        /// <summary>
        /// Leaves advanced mode and puts the weights, mutes and input gains back to the device's
        /// values.
        /// </summary>
        public void ResetAdvancedParameters()
        {
            AdvancedModeEnable.EditableState = false;
            foreach (var link in SignalLinks)
            {
                link.Weight.ResetEditableState();
                link.MuteState.ResetEditableState();
            }
            foreach (var input in Inputs.OfType<MatrixSignalInput>())
            {
                input.Gain?.ResetEditableState();
                input.Mute?.ResetEditableState();
            }
        }

        /// <summary>
        /// Sets every link weight as the preset routes the inputs: a routed link at 0 dB, any
        /// other at the minimum of its range.
        /// </summary>
        public void SetPreset(MatrixPresetEnum preset)
        {
            foreach (var link in SignalLinks)
            {
                int input = link.Input.ID;
                int output = link.Output.ID;
                bool routed;
                switch (preset)
                {
                    case MatrixPresetEnum.Identity:
                        routed = input == output;
                        break;
                    case MatrixPresetEnum.FirstToAll:
                        routed = input == 0;
                        break;
                    case MatrixPresetEnum.SecondToAll:
                        routed = input == 1;
                        break;
                    case MatrixPresetEnum.FirstAndSecondToAll:
                        routed = input == 0 || input == 1;
                        break;
                    default:
                        routed = false;
                        break;
                }

                link.Weight.EditableState = routed ? 0.0 : ((IRangedStateDetails<double>)link.Weight.StateDetails).Minimum;
            }
        }

        private void SendAdvancedMode(bool value)
        {
            InvokeCommand(new SetEnable(value, GetBlockPath() + ".AdvancedMode"));
        }

        #endregion
    }
}

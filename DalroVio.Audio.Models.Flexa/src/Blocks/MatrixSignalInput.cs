/*
 * Models one input row of a matrix block: a gain and a mute component, plus flags for zone
 * reservation, restriction and virtual-status behaviour, each raising a property-change
 * notification only when its value actually changes. Gain and mute edits become SetGain and
 * SetMute commands addressed by this block's path. These commands, like all commands invoked here,
 * are forwarded to the parent block instead of being executed by the input. Reserving the input
 * for a zone also changes the owning InputMatrix: it turns on advanced mode and drops every one of
 * this input's links to its lowest weight.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class MatrixSignalInput : GenericSignalInput, IMatrixSignalInput
    {
        #region Members
        private bool m_isReservedForZone = false;

        private bool m_restricted;
        private bool m_allowsDefaultCommandSend;
        private bool m_allowsVirtualStatusSet;
        #endregion

        #region Properties
        public Gain Gain { get; private set; }
        public Mute Mute { get; private set; }

        public enum StateDetailsEnum
        {
            Gain
        }

        public bool IsReservedForZone
        {
            get { return m_isReservedForZone; }
            set
            {
                if (m_isReservedForZone == value) return;

                m_isReservedForZone = value;
                if (m_isReservedForZone)
                {
                    // Reserving only touches the matrix when the parent really is an InputMatrix;
                    // otherwise just the flag and its notification change.
                    if (this.Parent is InputMatrix parent)
                    {
                        parent.AdvancedModeEnable.EditableState = true;

                        // Every link fed by this input is forced to the minimum of its numerical
                        // weight range, so a reserved input no longer contributes to any output.
                        // Clearing the reservation does not restore the old weights.
                        List<SignalLink> links = parent.GetInputLinks(ID);
                        foreach (SignalLink l in links)
                        {
                            l.Weight.EditableState = ((NumericalChangeableStateDetails)l.Weight.StateDetails).Minimum;
                        }
                    }
                }
                OnPropertyChanged(nameof(IsReservedForZone));
            }
        }
        #endregion

        #region CTors

        public MatrixSignalInput(string blockId, IList<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// The input's gain and mute are created with the meters of the base input; edits are sent
        /// through SendGain and SendMute.
        /// </summary>
        protected override void InnerInitialize()
        {
            // The base input must initialize first, because GetStateDetails and AddComponent rely
            // on the container it sets up.
            base.InnerInitialize();

            Gain = new Gain(this, GetStateDetails<double>(StateDetailsEnum.Gain), SendGain, IsNotInitializing, nameof(Gain));
            AddComponent(Gain);
            // Mute has no registered state details and always starts unmuted (false).
            Mute = new Mute(this, new DalroVio.Entities.Components.Base.StateDetails<bool>(false), SendMute, IsNotInitializing, nameof(Mute));
            AddComponent(Mute);
        }

        /// <summary>
        /// Commands raised by this input go to the parent block; with no IBlock parent they are
        /// silently dropped.
        /// </summary>
        public override void BlockOnInvokeCommandRequired(Command c)
        {
            if (Parent is IBlock block)
                block.InvokeCommand(c);
        }
        /// <summary>
        /// With no IBlock parent, nothing is sent and the operation result is null, so callers must
        /// handle a null operation.
        /// </summary>
        public override void BlockOnInvokeCommandSynchronousRequired(Command c, out Operation o, int timeout = 10000)
        {
            if (Parent is IBlock block)
                block.InvokeCommandSynchronous(c, out o, timeout);
            else
                o = null;
        }
        #region Private

        private void SendGain(double val)
        {
            // The target is the block path plus ".Gain", for example "Matrix.In1" becomes
            // "Matrix.In1.Gain".
            InvokeCommand(new SetGain(val, GetBlockPath() + ".Gain"));
        }

        private void SendMute(bool val)
        {
            InvokeCommand(new SetMute(val, GetBlockPath() + ".Mute"));
        }
        #endregion
        #endregion

        #region IRestricted

        public bool Restricted
        {
            get { return m_restricted; }
            set
            {
                if (m_restricted != value)
                {
                    m_restricted = value;
                    OnPropertyChanged(nameof(Restricted));
                }
            }
        }
        #endregion
        #region IVirtualStatusLinkedComponent

        public bool AllowsDefaultCommandSend
        {
            get { return m_allowsDefaultCommandSend; }
            set
            {
                if (m_allowsDefaultCommandSend != value)
                {
                    m_allowsDefaultCommandSend = value;
                    OnPropertyChanged(nameof(AllowsDefaultCommandSend));
                }
            }
        }
        #endregion
        #region IVirtualStatusRestrictedComponent

        public bool AllowsVirtualStatusSet
        {
            get { return m_allowsVirtualStatusSet; }
            set
            {
                if (m_allowsVirtualStatusSet != value)
                {
                    m_allowsVirtualStatusSet = value;
                    OnPropertyChanged(nameof(AllowsVirtualStatusSet));
                }
            }
        }

        /// <summary>
        /// Prefixes the input id with "Matrix", so an input with Id "3" is restricted under
        /// "Matrix3".
        /// </summary>
        public string RestrictId => "Matrix" + Id;
        #endregion
    }
}

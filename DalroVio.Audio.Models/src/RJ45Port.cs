using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.Operations.KAESOP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models
{
    /// <summary>
    /// Represents a RJ45 port on a <see cref="Kaesop"/> amplifier.
    /// </summary>
    public sealed class RJ45Port : ComponentContainer
    {
        #region Constants

        /// <summary>
        /// The name of the <see cref="ComponentContainer"/>.
        /// </summary>
        private const string NAME = "RJ45 port";

        /// <summary>
        /// The description of the <see cref="ComponentContainer"/>.
        /// </summary>
        private const string DESCRIPTION = "The state of an ethernet RJ45 port";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="Kaesop"/>.
        /// </summary>
        public Kaesop Kaesop
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="boolean"/> remote <see cref="IComponent"/> which tells
        /// whether the RJ45 port is physically present on the PCB.
        /// </summary>
        public RemoteComponent<bool> Presence
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets an enumerable remote <see cref="IComponent"/> used to know the port link state. 
        /// </summary>
        public RemoteComponent<RJ45LinkState> LinkState
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="boolean"/> remote <see cref="IComponent"/> which tells
        /// whether the port support AES3 audio.
        /// </summary>
        public RemoteComponent<bool> AES3Support
        {
            get;
            private set;
        }

        /// <summary>
        /// The 0-based index of the port.
        /// </summary>
        private int m_Index;

        #endregion

        #region Constructors

        /// <summary>
        /// Only _Initialize gives the port its parent and index; until it runs, every component
        /// property is null.
        /// </summary>
        internal RJ45Port()
        {
        }

        #endregion

        #region Methods

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            return null;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return AES3Support;
            yield return LinkState;
            yield return Presence;
        }

        /// <summary>
        /// Initializes the <see cref="RJ45Port"/> on the specified <paramref name="parent"/> <see cref="Kaesop"/>.
        /// </summary>
        /// <param name="parent">The <see cref="Kaesop"/> parent.</param>
        /// <param name="index">The 0-based index of the <see cref="RJ45Port"/> on it's parent.</param>
        internal void _Initialize(Kaesop parent, int index)
        {
            // A port may be bound to one parent only once; Kaesop being set is the marker that
            // initialization already ran.
            if (Kaesop != null)
            {
                throw new InvalidOperationException("The RJ45Port is already initialized");
            }

            // Kaesop must be set before InitializeComponents, which reads the amplifier model
            // through it.
            Kaesop = parent;
            m_Index = index;

            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Assumes the amplifier model implements IComponentAwareEntityModel; otherwise the
            // cast gives null and the next line throws.
            var model = Kaesop.Amplifier.Model as IComponentAwareEntityModel;

            AES3Support = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(AES3SupportStateDescriptor.Instance));
            LinkState = new RemoteComponent<RJ45LinkState>(this, model.GetStateDetails<EnumerableStateDetails<RJ45LinkState>>(RJ45LinkStateDescriptor.Instance));
            Presence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(RJ45PresenceStateDescriptor.Instance));
        }

        /// <summary>
        /// Invoked when the port's link goes down.
        /// </summary>
        internal void _OnLinkDown()
        {
            // Every state is invalidated, then the link state alone is set to Down, so a downed
            // port shows a known link state while presence and AES3 support stay unknown until the
            // next status update.
            AES3Support.InvalidateRemoteState();
            LinkState.InvalidateRemoteState();
            LinkState.UpdateRemoteState(RJ45LinkState.NoLink);
            Presence.InvalidateRemoteState();
        }

        /// <summary>
        /// Updates the RJ45 port escriptor properties with respect the specified UpdateStatus <see cref="KAESOP.UpdateStatus"/> KAESOP's operation.
        /// </summary>
        /// <param name="operation">The <see cref="UpdateStatus"/> operation used to update the port.</param>
        internal bool _UpdateKAESOPStatusOperationHandler(UpdateStatus operation)
        {
            // m_Index selects this port's entry in the reported status list, so the list must hold
            // at least m_Index + 1 entries or the indexer throws.
            var status = operation.Status.PortStatuses[m_Index];

            Presence.UpdateRemoteState(status.IsPresent);
            LinkState.UpdateRemoteState(status.LinkState);
            AES3Support.UpdateRemoteState(status.SupportsAES3);

            // The update always reports itself as handled.
            return true;
        }

        protected override IComponentContainer GetParent()
        {
            return Kaesop;
        }

        protected override string GetContainerName()
        {
            // The index is 0-based but the name is 1-based, so the port at index 0 is named "RJ45
            // port 1".
            return "RJ45 port " + (m_Index + 1).ToString();
        }

        protected override string GetContainerDescription()
        {
            return DESCRIPTION;
        }

        #endregion
    }
}

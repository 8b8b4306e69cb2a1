using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Implements an <see cref="IMainBlock"/>.
    /// </summary>
    public class AmplifierWrapperProcessingBlock : LockableBlockBase, IMainBlock, ICommandsGenerator
    {
        /// <summary>
        /// Raised for each command of the block when its entity listens; the entity sends it.
        /// </summary>
        public event CommandInvokeEventDelegate OnInvokeCommandRequired;

        public event CommandInvokeSynchEventDelegate OnInvokeCommandSynchronousRequired;

        /// <summary>
        /// Hands the command to the listening entity, or without one sends it through the root entity.
        /// </summary>
        public override void BlockOnInvokeCommandRequired(Command command)
        {
            var handler = OnInvokeCommandRequired;
            if (handler != null)
                handler(command);
            else
                base.BlockOnInvokeCommandRequired(command);
        }

        public override void BlockOnInvokeCommandSynchronousRequired(Command command, out Operation operation, int timeout = 10000)
        {
            var handler = OnInvokeCommandSynchronousRequired;
            if (handler != null)
                handler(command, out operation, timeout);
            else
                base.BlockOnInvokeCommandSynchronousRequired(command, out operation, timeout);
        }

        #region Fields

        /// <summary>
        /// Backing field for DspLoadLevel; written only through the property so change notification
        /// is not skipped.
        /// </summary>
        private AlarmSeverity m_dspLoadLevel;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the severity of the dsp load set by watchdog.
        /// </summary>
        /// <value>
        /// The severity of the dsp load.
        /// </value>
        public AlarmSeverity DspLoadLevel
        {
            get { return m_dspLoadLevel; }
            set
            {
                // Skipping equal values keeps listeners from being notified when the watchdog
                // reports the same severity again.
                if (value == m_dspLoadLevel)
                    return;

                m_dspLoadLevel = value;

                // Notify that the property changed.
                OnPropertyChanged(nameof(DspLoadLevel));
            }
        }

        /// <inheritdoc cref="IMainBlock.Model"/>
        public IProvideStateDetails Model { get; }

        /// <summary>
        /// Plain flag with no change notification; setting it raises no PropertyChanged.
        /// </summary>
        public bool IsPresetLoading { get; set; }

        /// <summary>
        /// Updating from remote client marker property
        /// </summary>
        public bool IsUpdatingFromRemoteClient { get; set; }

        /// <inheritdoc cref="IMainBlock.Entity"/>
        public new IEntity Entity { get; }

        /// <summary>
        /// Gets the name component.
        /// </summary>
        /// <value>The name component.</value>
        public NameComponent Name { get; private set; }

        /// <summary>
        /// Created in InnerInitialize, so it is null until initialization has run.
        /// </summary>
        public RemoteComponent<int> NumberOfChannels { get; private set; }

        public RemoteComponent<string> SerialNumber { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="AmplifierWrapperProcessingBlock"/> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="parent">The parent <see cref="IEntity"/>.</param>
        public AmplifierWrapperProcessingBlock(string blockId, IEntity parent)
            : this(blockId, null, parent)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmplifierWrapperProcessingBlock"/> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="components">The components.</param>
        /// <param name="parent">The parent <see cref="IEntity"/>.</param>
        public AmplifierWrapperProcessingBlock(string blockId, IEnumerable<IComponent> components, IEntity parent)
            : base(blockId, components, parent)
        {
            // Entity is redeclared with new, so this assignment sets only this class's Entity;
            // code typed as the base class still sees the base member.
            Entity = parent;
            // The cast throws if the parent's Model does not implement IProvideStateDetails, and
            // parent must not be null, so construction needs both.
            Model = (IProvideStateDetails)Entity.Model;
        }

        #endregion

        #region IBlock Implementation

        /// <summary>
        /// Sets the key-value parameters in the <see cref="GenericBlockBase.StateDetails" /> register.
        /// </summary>
        protected override void InnerInitialize()
        {
            // Name
            Name = new NameComponent(this, GetStateDetails<string>(StateDetailsEnum.Name), NameInvokeCommand, IsNotInitializing);
            // Name sends its edits through NameInvokeCommand and gets IsNotInitializing as a
            // second delegate.
            AddComponent(Name);

            // Serial Number
            SerialNumber = new RemoteComponent<string>(this, GetStateDetails<string>(StateDetailsEnum.SerialNumber));
            AddComponent(SerialNumber);

            // Channel count is read from the model's state details like the serial number and has
            // no invoke command of its own.
            NumberOfChannels = new RemoteComponent<int>(this, GetStateDetails<int>(StateDetailsEnum.NumberOfChannels));
            AddComponent(NumberOfChannels);

            // Base
            base.InnerInitialize();
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Name invokes the command.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void NameInvokeCommand(string value)
        {
            // The command path is this block's path plus ".Name", so the device addresses the name
            // under this block.
            InvokeCommand(new SetStringValue(value, $"{GetBlockPath()}.Name"));
        }

        /// <summary>
        /// Determines whether this instance is initializing.
        /// </summary>
        /// <returns><c>true</c> if this instance is initializing; otherwise, <c>false</c>.</returns>
        public override bool IsInitializing()
        {
            // Entities that are not IRemoteableEntity are never reported as initializing.
            return Entity is IRemoteableEntity entity && entity.IsInitializing;
        }

        /// <inheritdoc cref="GenericBlockBase{T}.GetStateDetails{T}(StateDescriptor)"/>
        public override T GetStateDetails<T>(StateDescriptor descriptor)
        {
            // Descriptor lookups go only to the model and bypass the block's own register.
            return Model.GetStateDetails<T>(descriptor);
        }

        /// <inheritdoc cref="GenericBlockBase{T}.GetStateDetails{T}(Enum)"/>
        public override IStateDetails<T> GetStateDetails<T>(System.Enum objectId)
        {
            // The block's own details win; the model (by its enum-keyed register) is asked only when
            // the base returns null (it throws when it lacks the entry), and a model without that
            // register yields null.
            return base.GetStateDetails<T>(objectId) ?? (Model as BaseEntityModel.ComponentAware)?.GetStateDetails<IStateDetails<T>>(objectId);
        }

        /// <inheritdoc cref="GenericBlockBase{T}.TryGetStateDetails{T}(StateDescriptor,out T)"/>
        public override bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details)
        {
            // Like the descriptor overload of GetStateDetails, this asks only the model.
            return Model.TryGetStateDetails(descriptor, out details);
        }

        #endregion
    }
}

using System;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using System.Collections;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Status;
using System.Linq;
using DalroVio.Audio.Common.Commands.KDSP.Channel;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The damping controller feature of an output channel
    /// </summary>
    public class DampingController : FeatureableComponentContainer
    {
        private const bool RESET_DEADLINE = false;

        #region Components

        /// <summary>
        /// The locking
        /// </summary>
        public LockableRemoteableComponent.WithCommand<LockingType> DampingControllerLocking
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the damping factor
        /// </summary>
        public RemoteableComponent<double> DampingFactor
        {
            get;
            private set;
        }

        public RemoteableComponent<bool> Enable
        {
            get;
            private set;
        }

        #endregion

        #region Parent

        /// <summary>
        /// Gets the parent of this component container
        /// </summary>
        public IComponentContainer Parent
        {
            get;
            private set;
        }

        private DSP4Channel Channel
        {
            get
            {
                // Parent must be a DSP4Channel; any other container type makes this cast throw
                // InvalidCastException.
                return (DSP4Channel)Parent;
            }
        }

        #endregion

        /// <summary>
        /// Initialize a new instance of this class
        /// </summary>
        /// <param name="parent">The parent of this component container</param>
        /// <exception cref="ArgumentNullException">Thrown if the given parent is null</exception>
        /// <exception cref="InvalidOperationException">Thrown if no parent entity is found or if the model doesn't support components</exception>
        public DampingController(IComponentContainer parent)
        {
            //
            // Checks
            //

            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            //
            // Fields inits
            //

            Parent = parent;

            //
            // Components inits
            //

            InitializeComponents();
        }                

        #region IComponentContainer implementation

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Enable;
            yield return DampingFactor;
            yield return DampingControllerLocking;
        }

        protected override string GetContainerDescription()
        {
            return "DampingController Board";
        }

        protected override string GetContainerName()
        {
            return "DampingController";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        #endregion

        private DSP4 DSP4Board
        {
            get
            {
                // Assumes the channel sits exactly three levels below the DSP4 board; a different
                // nesting makes this cast fail.
                return (DSP4)Parent.Parent.Parent;
            }
        }        
        
        #region Private methods
        /// <summary>
        /// Initializes the components
        /// </summary>
        private void InitializeComponents()
        {
            // Retrieve parent entity
            var entity = this.ParentOrDefault<IComponentContainer>(p => p is IEntity) as IEntity;
            if (entity == null)
            {
                throw new InvalidOperationException("The DampingController requires a parent entity");
            }

            // Retrieve entity's model
            var model = entity.Model as IComponentAwareEntityModel;
            if (model == null)
            {
                throw new InvalidOperationException("The model does not support components");
            }

                // Commands are sent only while the board is not initializing, so values loaded
                // during start-up are not echoed back to the device.
                Enable = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<BooleanStateDetails>(DampingControllerEnableStateDescriptor.Instance), (value) =>
                {
                    InvokeSetDampingMode(value);
                }, () => IsNotInitializing(), "enable");

                DampingFactor = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(DampingControllerDampingFactorStateDescriptor.Instance), (value) =>
                {
                    InvokeSetDampingFactor(value);
                }, () => IsNotInitializing(), "dampingFactor");
            

            // Both locking callbacks are empty, so changing the lock value sends no command; the
            // lock code is shared with the output EQ.
            DampingControllerLocking = new LockableRemoteableComponent.WithCommand<LockingType>(DSP4Board.OutputEqLockCode, this, model.GetStateDetails<EnumerableStateDetails<LockingType>>(DampingControllerLockingStateDescriptor.Instance),
                value =>
                {
                }, value =>
                {
                });

            // Requests synchronization when any component owned by this controller changes its editable state
            Enable.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            DampingFactor.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);


        }

        private bool IsNotInitializing()
        {
            return !DSP4Board.IsInitializing;
        }
        


        #endregion


        /// <summary>
        /// The handler for the 'UpdateOutputDampingValues' operation
        /// </summary>
        /// <param name="operation">The operation to process.</param>
        /// <returns><code>true</code> if the operation was processed, otherwise <code>false</code></returns>
        public bool UpdateOutputDampingValuesOperationHandler(Operation operation)
        {
            var dampingValues = (Common.DSP4.Operations.Output.Channel.UpdateOutputDampingValues)operation;
            // The operation is broadcast to every channel, so only the matching channel takes the
            // values; the handler still returns true either way.
            if (Channel.Index == (int)dampingValues.Channel)
            {
                // Factor is applied before the enable flag; both come from the same operation, so
                // they are updated together.
                DampingFactor.UpdateRemoteState(dampingValues.Value);
                Enable.UpdateRemoteState(dampingValues.IsEnabled);
            }
            return true;
        }

        /// <summary>
        /// Reset the remote state of all components of this component container
        /// </summary>
        public void ResetRemoteState()
        {
          
        }

        /// <summary>
        /// Called when the link goes down
        /// </summary>
        public void _OnLinkDown()
        {
            // Locking is invalidated as well, so after a reconnect none of the three values counts
            // as known until the device reports it again.
            Enable.InvalidateRemoteState();
            DampingFactor.InvalidateRemoteState();
            DampingControllerLocking.InvalidateRemoteState();
           
        }

        /// <summary>
        /// Retrieve the last AUX amp settings and outputs it in a byte[] object.
        /// </summary>
        /// <param name="status">Status containing the information storing.</param>
        /// <param name="modelId">Amplifier model Id</param>
        /// <returns>The damping enable flag followed by the damping factor, as bytes</returns>
        /// <exception cref="Exception">Thrown if a required entry is missing from the status</exception>
        public byte[] GetAuxPresetData(AudioSystemStatusEntity status, string modelId)
        {
            try
            {
                var result = new List<byte>();
                // A null status gives an empty array rather than an error.
                if (status != null)
                {
                    Dictionary<string, object> blockStatus;
                    try
                    {
                        // First looks up the block under the fixed "DSP4" suffix; if no child has
                        // that id, First throws and the model-specific id is tried instead.
                        blockStatus = status.ChildrenStatus.First(c => c.Id.Equals($"DampingControllerChannel{Channel.Index}Module{Channel.Module.Index}DSP4")).Registry;
                    }
                    catch
                    {
                        // If neither id exists this First throws InvalidOperationException, which
                        // leaves the method.
                        blockStatus = status.ChildrenStatus.First(c => c.Id.Equals($"DampingControllerChannel{Channel.Index}Module{Channel.Module.Index}{modelId}")).Registry;
                    }
                    object value;
                    var entryName = $"DampingController_DampingControllerenable";
                    if (blockStatus.TryGetValue(entryName, out value))
                    {
                        bool enable = (bool)value;
                        // The enable flag takes four bytes to keep the preset aligned: 1,0,0,0 for
                        // enabled and all zeros for disabled.
                        byte[] enableToBytes = new byte[4];
                        if (enable)
                            enableToBytes[0] = 1;
                        result.AddRange(enableToBytes);
                    }
                    else
                    {
                        throw new Exception($"TryGetValue {entryName} failed");
                    }

                    entryName = $"DampingController_DampingControllerDampingFactor";
                    if (blockStatus.TryGetValue(entryName, out value))
                    {
                        // The factor is stored as a 4-byte single in the host's byte order, so the
                        // whole result is always 8 bytes; for example 100.0 becomes 00 00 C8 42 on
                        // little-endian.
                        float dampingFactor = Convert.ToSingle((double)value);
                        result.AddRange(BitConverter.GetBytes(dampingFactor));
                    }
                    else
                    {
                        throw new Exception($"TryGetValue {entryName} failed");
                    }
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Delay to invoke the damping commands (to avoid to command locking contention)
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        private void InvokeSetDampingMode(bool value)
        {
            DSP4Board.InvokeCommand(new SetDampingMode((Common.KDSP.DSPChannelIdentifier)Channel.Index, value ? Common.KDSP.DampingMode.Enabled : Common.KDSP.DampingMode.Disabled), m_InvokeDelay, RESET_DEADLINE);
        }

        private void InvokeSetDampingFactor(double value)
        {
            DSP4Board.InvokeCommand(new SetDampingFactor((Common.KDSP.DSPChannelIdentifier)Channel.Index, value), m_InvokeDelay, RESET_DEADLINE);
        }
    }

}

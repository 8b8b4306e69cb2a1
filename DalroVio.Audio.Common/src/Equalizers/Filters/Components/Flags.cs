/*
 * Holds an int flags value that can be edited and sent as a command, along with a validity marker.
 * It changes two steps of remote handling: an update of zero onto an all-zero state still
 * notifies, and synchronizing from remote just marks the remote state valid.
 */
using System;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Mathematics;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    public class Flags : StandardComponentWithCommandBase<int>, IHaveValidity
    {
        #region Validity
        /// <summary>
        /// A plain auto-property, so setting it raises no change notification.
        /// </summary>
        public bool IsInvalid { get; set; }
        #endregion

        #region Constructors

        public Flags(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setSlopeCallback)
            : this(container, stateDetails, setSlopeCallback, null)
        { }

        public Flags(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, "Flags")
        { }

        public Flags(IComponentContainer container, IStateDetails<int> stateDetails, InvokeCommandCallback<int> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

        #endregion

        /// <summary>
        /// The forced notification goes out before the base update, with zero as both old and new
        /// value. The base result is returned in every case.
        /// </summary>
        public override bool UpdateRemoteState(int value)
        {
            // if remote state is equal to 0 we force the value change notification to make the newly created vms to refresh
            if (value == 0 && value == RemoteState && value == EditableState)
                OnPropertyChanged(nameof(RemoteState), RemoteState, value);
            
            return base.UpdateRemoteState(value);
        }

        /// <summary>
        /// Replaces the base behaviour completely and never calls it. The only effect is to set
        /// IsRemoteStateValid to true.
        /// </summary>
        public override void OnSynchronizingFromRemote()
        {
            IsRemoteStateValid = true;
            return;
        }
    }
}

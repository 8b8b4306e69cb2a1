/*
 * Command component whose value is a signal source, with a snapshot-string conversion. The shorter
 * constructors chain down to the full one, filling in no sync condition and the default name, and
 * the base constructor is always told to auto-add the component.
 */
using System;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class SourceComponent : StandardComponentWithCommandBase<ISignalSource>, IProvideStringConversionForFlexaSnapshot
    {
        public SourceComponent(IComponentContainer container, IStateDetails<ISignalSource> stateDetails, InvokeCommandCallback<ISignalSource> setValueCallback)
            : this(container, stateDetails, setValueCallback, null)
        { }

        /// <summary>
        /// Default component name when none is given.
        /// </summary>
        public SourceComponent(IComponentContainer container, IStateDetails<ISignalSource> stateDetails, InvokeCommandCallback<ISignalSource> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, "SourcePriority")
        { }

        public SourceComponent(IComponentContainer container, IStateDetails<ISignalSource> stateDetails, InvokeCommandCallback<ISignalSource> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

		/// <summary>
		/// A null state gives "-1"; a state that converts itself receives the format; otherwise its
		/// AbsoluteId is returned as text and format is ignored.
		/// </summary>
		public string ToFlexaSnapshotString(string format = "")
		{
			var state = this.EditableState;
			if (state == null) return "-1";
			var str = state as IProvideStringConversionForFlexaSnapshot;
			if (str == null) return state.AbsoluteId.ToString();
			return str.ToFlexaSnapshotString(format);
		}
    }
}

/*
 * Command component with a double value whose decoding maps the bottom of a range to negative
 * infinity when the state details ask for it, and whose null-value texts are looked up by
 * component name. Constructors chain to the full one with no sync condition and the name
 * "Threshold" by default.
 */
using System;
using DalroVio.Audio.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Attributes;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Multi;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common.Components
{
    public class Threshold : StandardComponentWithCommandBase<double>
    {
        public Threshold(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback)
            : this(container, stateDetails, setCommandCallback, null)
        { }

        public Threshold(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, "Threshold")
        { }

        public Threshold(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
        }
        #region Before

        protected override double BeforeDecoding(double encodedValue)
        {
            // Null when the details are not ranged, which the following cast then also turns into
            // null.
            var range = base.StateDetails as IRangedStateDetails<double>;
            var minimumIsNegativeInfinity = range as DalroVio.Audio.Components.Details.NumericalChangeableStateDetails;
            // Only NumericalChangeableStateDetails with MinimumIsNegativeInfinity set qualify, and
            // the value must equal the minimum exactly: with minimum -80, an encoded -80 becomes
            // negative infinity while -79.9 goes on to base decoding.
            if (minimumIsNegativeInfinity != null && minimumIsNegativeInfinity.MinimumIsNegativeInfinity &&
                range.Minimum == encodedValue)
                return double.NegativeInfinity;
            return base.BeforeDecoding(encodedValue);
        }
        #endregion
        #region Get Status Texts

        protected override string GetNullValueText(string property)
        {
            // Keyed by Name, not LocalizationId as in the command base.
            return Localization.Helper.GetLocalizedString<double>(this, this.Name, property);
        }

        #endregion
    }
}

/*
 * Holds a gain whose stored values are converted with DbToLinear when decoding and LinearToDB when
 * encoding. It can optionally treat the configured minimum as negative infinity, meaning a linear
 * value of zero. That option is copied into the state details and checked both after decoding and
 * when deciding whether to coerce.
 */
using System;
using System.Globalization;
using DalroVio.Mathematics;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class Gain : StandardComponentWithCommandBase<double>, IProvideStringConversionForFlexaSnapshot
    {
        /// <summary>
        /// Fixed at construction. It is true only when the six-argument constructor is given true,
        /// because the five-argument one passes false.
        /// </summary>
        public bool MinimumIsNegativeInfinity { get; }

        #region Constructors

        public Gain(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setGainCallback)
            : this(container, stateDetails, setGainCallback, null)
        { }

        public Gain(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setGainCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setGainCallback, conditionForSynchronizeOnEditableStateChanging, "Gain")
        { }

        public Gain(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setGainCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : this(container, stateDetails, setGainCallback, conditionForSynchronizeOnEditableStateChanging, name, false)
        { }

        /// <summary>
        /// stateDetails must be a NumericalChangeableStateDetails, since it is cast here without a
        /// check.
        /// </summary>
        public Gain(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool minimumIsNegativeInfinity = false)
            : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        {
            // These converters are installed after the base constructor has run, so only later
            // decoding and encoding use them.
            DecodeValue = ConversionHelper.DbToLinear;
            EncodeValue = ConversionHelper.LinearToDB;
            MinimumIsNegativeInfinity = minimumIsNegativeInfinity;

            ((NumericalChangeableStateDetails)stateDetails).MinimumIsNegativeInfinity = MinimumIsNegativeInfinity;
        }

        #endregion

        protected override double AfterDecoding(double encodedValue, double decodedValue)
        {
            // If the encoded value sits exactly on the minimum while the option is on, the decoded
            // result is forced to 0 instead of the converter's output.
            if(MinimumIsNegativeInfinity && encodedValue == ((NumericalChangeableStateDetails)StateDetails).Minimum)
                return 0;

            return base.AfterDecoding(encodedValue, decodedValue);
        }

        protected override bool evaluateCoerce(double value)
        {
            // Returns false, meaning no coercion, when the target is the
            // minimum-as-negative-infinity and the decoded remote value already equals 0 under
            // IsEqual with argument 1.
            if (MinimumIsNegativeInfinity && value == ((NumericalChangeableStateDetails)StateDetails).Minimum && DecodeValue(RawRemoteState).IsEqual(0, 1))
                return false;

            // Otherwise coerces only when the raw remote state differs from value under IsEqual
            // with argument 3.
            return !RawRemoteState.IsEqual(value, 3);
        }


        #region IProvideStringConversionForFlexaSnapshot

        /// <summary>
        /// The default format gives exactly six decimals. The value written is EditableState after
        /// DoDecode, printed with the invariant culture.
        /// </summary>
        public string ToFlexaSnapshotString(string format = "")
        {
            if (format == string.Empty)
                format = "0.000000";

            return DoDecode(EditableState).ToString(format, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}

/*
 * Numerical state details for a DSP4 load value that add one setting, an alarm threshold, to the
 * default, range, precision and unit handled by the base class. Each of the three constructors
 * passes its other arguments to a matching base constructor and then stores the threshold as
 * given.
 */
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.DSP4.Components.Details
{
     public class DSP4LoadStateDetails : Audio.Components.Details.NumericalStateDetails
    {
        #region Properties

        /// <summary>
        /// Assigned only in the constructors, so it stays fixed for the life of the object; it is
        /// not compared with the minimum, maximum or default here.
        /// </summary>
        public double AlarmThreshold { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Full form: descriptor, default, range, decimal digits and unit go to the base; only the
        /// threshold is kept in this class.
        /// </summary>
        public DSP4LoadStateDetails(Descriptors.DSP4LoadStateDescriptor descriptor, 
                                    double defaultValue, 
                                    double minimum, 
                                    double maximum, 
                                    int decimalDigits, 
                                    double alarmThreshold,
                                    UnitMeasure unitMeasure) : base(descriptor, 
                                                                    defaultValue, 
                                                                    minimum, 
                                                                    maximum, 
                                                                    decimalDigits,
                                                                    unitMeasure)
        {
            AlarmThreshold = alarmThreshold;
        }

        /// <summary>
        /// Same as the full form without decimalDigits, so the number of digits is whatever the
        /// matching base constructor sets.
        /// </summary>
        public DSP4LoadStateDetails(Descriptors.DSP4LoadStateDescriptor descriptor,
                                             double defaultValue,
                                             double minimum,
                                             double maximum,
                                             double alarmThreshold,
                                             UnitMeasure unitMeasure) : base(descriptor,
                                                                                                                         defaultValue,
                                                                                                                         minimum,
                                                                                                                         maximum,
                                                                                                                         unitMeasure)
        {
            AlarmThreshold = alarmThreshold;
        }

        /// <summary>
        /// Form without a descriptor; the base constructor it calls takes only default, range,
        /// digits and unit, so any descriptor the details end up with is decided there.
        /// </summary>
        public DSP4LoadStateDetails(
                            double defaultValue,
                            double minimum,
                            double maximum,
                            int decimalDigits,
                            double alarmThreshold,
                            UnitMeasure unitMeasure) : base(defaultValue,
                                                                                        minimum,
                                                                                        maximum,
                                                                                        decimalDigits,
                                                                                        unitMeasure)
        {
            AlarmThreshold = alarmThreshold;
        }
        #endregion
    }
}

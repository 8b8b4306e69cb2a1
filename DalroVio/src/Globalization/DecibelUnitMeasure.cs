namespace DalroVio.Globalization
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A <see cref="DecibelUnitMeasure"/> describes a standard unit of measure that is used as a logarithmic scale
    /// </summary>
    /// <remarks>
    /// The implementation is based on work from:
    /// https://en.wikipedia.org/wiki/Decibel
    /// </remarks>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="baseUnitMeasure"/> is null.</exception>
    public sealed class DecibelUnitMeasure : DecimalUnitMeasure
    {
        /// <summary>
        /// The unit whose values are put on the decibel scale. It is never null: the internal
        /// constructor uses UnitMeasure.None and the public one rejects null.
        /// </summary>
        private readonly UnitMeasure m_BaseUnitMeasure;

        #region Properties

        /// <summary>
        /// Gets the default symbol.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value representing the default symbol.
        /// </value>
        public override string DefaultSymbol
        {
            // The base symbol is added in parentheses only when it is not empty. A base symbol of
            // "V" gives "dB(V)", and an empty one gives just "dB".
            get { return $"{this.GetDefaultSymbol()}{(string.IsNullOrEmpty(this.m_BaseUnitMeasure.DefaultSymbol) ? "" : $"({this.m_BaseUnitMeasure.DefaultSymbol})")}"; }
        }

        /// <summary>
        /// Gets all the possible symbols.
        /// </summary>
        /// <value>
        /// The symbols.
        /// </value>
        public override IEnumerable<string> Symbols
        {
            get
            {
                // There is one decibel symbol for each base symbol, built lazily the same way as
                // DefaultSymbol.
                foreach (string baseSymbol in this.m_BaseUnitMeasure.Symbols)
                    yield return $"{this.GetDefaultSymbol()}{(string.IsNullOrEmpty(baseSymbol) ? "" : $"({baseSymbol})")}";
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DecibelUnitMeasure" /> class.
        /// </summary>
        internal DecibelUnitMeasure()
            : base(
                group: UnitMeasureGroup.Dimensionless,
                baseName: "Decibel",
                basePlural: "Decibels",
                description: $"The decibel unit measure",
                convertToSI: null,
                convertFromSI: null,
                defaultBaseSymbol: "dB")
        {
            // Uses UnitMeasure.None as a plain decibel with no underlying unit.
            this.m_BaseUnitMeasure = UnitMeasure.None;
        }

        /// <summary>
        /// Initializes a new instance of the DecibelUnitMeasure class.
        /// </summary>
        /// <param name="baseUnitMeasure">The unit of measure that is scaled logarithmically</param>
        public DecibelUnitMeasure(UnitMeasure baseUnitMeasure)
            : base(
                group: UnitMeasureGroup.Dimensionless,
                baseName: $"decibel ({(baseUnitMeasure is DecimalUnitMeasure nameUnit ? nameUnit.BasePlural : baseUnitMeasure?.Plural)})",
                basePlural: $"decibel ({(baseUnitMeasure is DecimalUnitMeasure pluralUnit ? pluralUnit.BasePlural : baseUnitMeasure?.Plural)})",
                description: $"The decibel unit measure for {(baseUnitMeasure is DecimalUnitMeasure descriptionUnit ? descriptionUnit.BasePlural : baseUnitMeasure?.Plural)}",
                convertToSI: null, convertFromSI: null,
                defaultBaseSymbol: "dB")
        {
            // The check runs after the base constructor, so a null argument ends up named "decibel
            // ()" in the strings built above before this throw.
            if (null == baseUnitMeasure)
                throw new ArgumentNullException(nameof(baseUnitMeasure));

            this.m_BaseUnitMeasure = baseUnitMeasure;
        }
        #endregion

        /// <summary>
        /// Converts the specified value to SI unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The value converted to the SI unit.</returns>
        public override double ConvertToSI(double value)
        {
            // value * 0.05 is value / 20, which turns decibels into an amplitude ratio. For
            // example, 20 dB gives 10 and 6 dB gives about 1.995.
            double commonValue = Math.Pow(10.0, value * 0.05);
            // The ratio is converted by the base unit and then taken back to decibels. A base
            // result of zero gives negative infinity, and a negative result gives NaN.
            return 20.0 * Math.Log10(this.m_BaseUnitMeasure.ConvertToSI(commonValue));
        }

        /// <summary>
        /// Converts the specified base unit of measure value to current decibel value.
        /// </summary>
        /// <remarks>
        /// Conversion is made by using default reference value (which is set at 1).
        /// </remarks>
        /// <param name="value">The value.</param>
        /// <returns>The value converted to the current decibel value.</returns>
        public double ConvertFromBaseValue(double value)
        {
            return this.ConvertFromBaseValue(value, 1.0);
        }

        /// <summary>
        /// Converts the specified base unit of measure value to current decibel value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="referenceValue">The reference value.</param>
        /// <returns>The value converted to the current decibel value.</returns>
        public double ConvertFromBaseValue(double value, double referenceValue)
        {
            // This uses the amplitude form, 20·log10. For example, a value of 10 with a reference
            // of 1 gives 20 dB. A value of 0 gives negative infinity, and a reference of 0 gives
            // infinity or NaN.
            return 20.0 * Math.Log10(value / referenceValue);
        }

        /// <summary>
        /// Converts the specified current decibel unit of measure value to base value.
        /// </summary>
        /// <remarks>
        /// Conversion is made by using default reference value (which is set at 1).
        /// </remarks>
        /// <param name="value">The value.</param>
        /// <returns>The value converted to the base unit of measure.</returns>
        public double ConvertToBaseValue(double value)
        {
            return this.ConvertToBaseValue(value, 1.0);
        }

        /// <summary>
        /// Converts the specified current decibel unit of measure value to base value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="referenceValue">The reference value.</param>
        /// <returns>The value converted to the base unit of measure.</returns>
        public double ConvertToBaseValue(double value, double referenceValue)
        {
            // This is the inverse of ConvertFromBaseValue. For example, 20 dB with a reference of
            // 2 gives 10^1·2 = 20.
            return Math.Pow(10.0, value * 0.05) * referenceValue;
        }

        /// <summary>
        /// Converts the specified value from SI unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The value converted from the SI unit.</returns>
        public override double ConvertFromSI(double value)
        {
            // This mirrors ConvertToSI. The value goes to the linear domain, through the base
            // unit's conversion from SI, and back to decibels.
            double commonValue = Math.Pow(10.0, value * 0.05);
            return 20.0 * Math.Log10(this.m_BaseUnitMeasure.ConvertFromSI(commonValue));
        }

        /// <summary>
        /// Determines whether the conversion is allowed to the specified unit of measure.
        /// </summary>
        /// <param name="unitMeasure">The unit measure.</param>
        /// <returns>True if the conversion is allowed, false otherwise.</returns>
        public override bool IsConversionAllowed(UnitMeasure unitMeasure)
        {
            DecibelUnitMeasure dum = unitMeasure as DecibelUnitMeasure;
            // Conversion is allowed only to another decibel unit whose base units may convert to
            // each other. A decibel unit and a plain unit are never convertible.
            return null != dum && this.m_BaseUnitMeasure.IsConversionAllowed(dum.m_BaseUnitMeasure);
        }

        /// <summary>
        /// Gives the overrides access to the bare "dB" base symbol without recursing into
        /// DefaultSymbol.
        /// </summary>
        private string GetDefaultSymbol()
        {
            return base.DefaultSymbol;
        }
    }
}

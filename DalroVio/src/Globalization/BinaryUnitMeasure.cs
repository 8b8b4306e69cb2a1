namespace DalroVio.Globalization
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// A <see cref="BinaryUnitMeasure"/> describes a standard unit of measure that is binary based (like <see cref="UnitMeasure.Byte"/> and <see cref="UnitMeasure.Bit"/>), combining prefixes and a unit to give a name and a symbol.
    /// </summary>
    public class BinaryUnitMeasure : UnitMeasure
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor. Every conversion that takes no explicit prefix reads or
        /// returns values at this prefix, and Name, Plural, DefaultSymbol and Symbols all show it.
        /// </summary>
        private readonly BinaryUnitMeasurePrefix m_DefaultPrefix;
        #endregion

        #region Members

        /// <summary>
        /// Converts the value from the unit to the specified one.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromUnitMeasure">From unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">To unit measure.</param>
        /// <returns>The converted value.</returns>
        public static double Convert(double value, UnitMeasure fromUnitMeasure, BinaryUnitMeasurePrefix toPrefix, BinaryUnitMeasure toUnitMeasure)
        {
            // Two steps. The value is first converted into toUnitMeasure as read at its default
            // prefix, and then rescaled to toPrefix. Swapping the order would apply the prefix to
            // a value that is still in the source unit.
            return toUnitMeasure.ConvertTo(fromUnitMeasure.ConvertTo(value, toUnitMeasure), toPrefix);
        }

        /// <summary>
        /// Converts the value from the unit to the specified one.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromUnitMeasure">From unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">To unit measure.</param>
        /// <returns>The converted value.</returns>
        public static double Convert(double value, UnitMeasure fromUnitMeasure, DecimalUnitMeasurePrefix toPrefix, BinaryUnitMeasure toUnitMeasure)
        {
            // Same two steps as the binary-prefix overload. Only the target prefix family differs,
            // so the final rescale goes through the mixed binary-to-decimal prefix conversion.
            return toUnitMeasure.ConvertTo(fromUnitMeasure.ConvertTo(value, toUnitMeasure), toPrefix);
        }

        /// <summary>
        /// Converts the value from the unit to the specified one.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">From unit measure.</param>
        /// <param name="toUnitMeasure">To unit measure.</param>
        /// <returns>The converted value. </returns>
        public static double Convert(double value, BinaryUnitMeasurePrefix fromPrefix, BinaryUnitMeasure fromUnitMeasure, UnitMeasure toUnitMeasure)
        {
            // The value is brought from fromPrefix to the default prefix of fromUnitMeasure before
            // the unit conversion. The unit conversion always expects a value at the default
            // prefix.
            return toUnitMeasure.ConvertFrom(fromUnitMeasure.ConvertFrom(value, fromPrefix), fromUnitMeasure);
        }

        /// <summary>
        /// Converts the value from the unit to the specified one.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">From unit measure.</param>
        /// <param name="toUnitMeasure">To unit measure.</param>
        /// <returns>The converted value. </returns>
        public static double Convert(double value, DecimalUnitMeasurePrefix fromPrefix, BinaryUnitMeasure fromUnitMeasure, UnitMeasure toUnitMeasure)
        {
            // Same as the binary-prefix overload. The decimal fromPrefix is first rescaled into
            // the unit's binary default prefix.
            return toUnitMeasure.ConvertFrom(fromUnitMeasure.ConvertFrom(value, fromPrefix), fromUnitMeasure);
        }

        /// <summary>
        /// Converts a value from <paramref name="fromPrefix"/> to <paramref name="toPrefix"/>
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public static double Convert(double value, BinaryUnitMeasurePrefix fromPrefix, BinaryUnitMeasurePrefix toPrefix)
        {
            // Equal prefixes return the input untouched. This skips a multiply and divide that
            // could add rounding error, for example when both multipliers are large powers of two.
            if (fromPrefix == toPrefix)
                return value;

            // The value is scaled by the ratio of the two multipliers. If the from multiplier were
            // 1024 and the to multiplier 1, then 3 would become 3072. Multiplying before dividing
            // keeps small multipliers exact, but very large values can overflow to infinity before
            // the division.
            return value * fromPrefix.GetMultiplier() / toPrefix.GetMultiplier();
        }

        /// <summary>
        /// Converts a value from <paramref name="fromPrefix"/> to <paramref name="toPrefix"/>
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public static double Convert(double value, DecimalUnitMeasurePrefix fromPrefix, DecimalUnitMeasurePrefix toPrefix)
        {
            // Equal decimal prefixes short-circuit for the same reason as the binary overload.
            if (fromPrefix == toPrefix)
                return value;

            // Same ratio rule. If the from multiplier were 1000 and the to multiplier 1, then 2.5
            // would become 2500.
            return value * fromPrefix.GetMultiplier() / toPrefix.GetMultiplier();
        }

        /// <summary>
        /// Converts the value from the prefix to the other.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public static double Convert(double value, BinaryUnitMeasurePrefix fromPrefix, DecimalUnitMeasurePrefix toPrefix)
        {
            // There is no equality shortcut here. A binary prefix and a decimal prefix are
            // different enum types, so they are compared only through their multipliers.
            return value * fromPrefix.GetMultiplier() / toPrefix.GetMultiplier();
        }

        /// <summary>
        /// Converts the value from the prefix to the other.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public static double Convert(double value, DecimalUnitMeasurePrefix fromPrefix, BinaryUnitMeasurePrefix toPrefix)
        {
            // Mixed-family ratio again. If the from multiplier were 1000 and the to multiplier
            // 1024, then 1 would become about 0.9766.
            return value * fromPrefix.GetMultiplier() / toPrefix.GetMultiplier();
        }

        /// <summary>
        /// Converts a value from <paramref name="fromUnitMeasure"/> to <paramref name="toUnitMeasure"/>
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public static double Convert(double value, BinaryUnitMeasure fromUnitMeasure, BinaryUnitMeasure toUnitMeasure)
        {
            // The value is read in the default prefix of fromUnitMeasure and returned in the
            // default prefix of toUnitMeasure. A prefix change between the two units is therefore
            // part of the result.
            return Convert(
                value,
                fromUnitMeasure.m_DefaultPrefix,
                fromUnitMeasure,
                toUnitMeasure.m_DefaultPrefix,
                toUnitMeasure);
        }
        
        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public static double Convert(
            double value,
            BinaryUnitMeasurePrefix fromPrefix,
            BinaryUnitMeasure fromUnitMeasure,
            BinaryUnitMeasurePrefix toPrefix,
            BinaryUnitMeasure toUnitMeasure)
        {
            // Order matters here. The value is first rescaled to the source default prefix,
            // because the SI conversion functions work on default-prefix values. Only then is it
            // converted into SI.
            var valueInSI = fromUnitMeasure.ConvertToSI(fromUnitMeasure.ConvertFrom(value, fromPrefix));

            // The SI value is turned into target units at the target default prefix. Only after
            // that is it rescaled to toPrefix.
            var valueInTargetUnits = toUnitMeasure.ConvertFromSI(valueInSI);
            var result = toUnitMeasure.ConvertTo(valueInTargetUnits, toPrefix);

            return result;
        }


        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public static double Convert(
            double value,
            DecimalUnitMeasurePrefix fromPrefix,
            BinaryUnitMeasure fromUnitMeasure,
            DecimalUnitMeasurePrefix toPrefix,
            BinaryUnitMeasure toUnitMeasure)
        {
            // Same pipeline as the all-binary overload: prefix to default, then to SI, then from
            // SI, then to the target prefix. Here the decimal prefixes are measured against the
            // units' binary default prefixes.
            var valueInSI = fromUnitMeasure.ConvertToSI(fromUnitMeasure.ConvertFrom(value, fromPrefix));

            // At this point the value is in toUnitMeasure at its default prefix.
            var valueInTargetUnits = toUnitMeasure.ConvertFromSI(valueInSI);
            var result = toUnitMeasure.ConvertTo(valueInTargetUnits, toPrefix);

            return result;
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public static double Convert(
            double value,
            BinaryUnitMeasurePrefix fromPrefix,
            BinaryUnitMeasure fromUnitMeasure,
            DecimalUnitMeasurePrefix toPrefix,
            BinaryUnitMeasure toUnitMeasure)
        {
            // Same four-step pipeline. This one has a binary source prefix and a decimal target
            // prefix.
            var valueInSI = fromUnitMeasure.ConvertToSI(fromUnitMeasure.ConvertFrom(value, fromPrefix));

            // At this point the value is in target units at the default prefix. The decimal
            // toPrefix is applied in the next step.
            var valueInTargetUnits = toUnitMeasure.ConvertFromSI(valueInSI);
            var result = toUnitMeasure.ConvertTo(valueInTargetUnits, toPrefix);

            return result;
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public static double Convert(
            double value,
            DecimalUnitMeasurePrefix fromPrefix,
            BinaryUnitMeasure fromUnitMeasure,
            BinaryUnitMeasurePrefix toPrefix,
            BinaryUnitMeasure toUnitMeasure)
        {
            // Same four-step pipeline. This one has a decimal source prefix and a binary target
            // prefix.
            var valueInSI = fromUnitMeasure.ConvertToSI(fromUnitMeasure.ConvertFrom(value, fromPrefix));

            // At this point the value is in target units at the default prefix. The binary
            // toPrefix is applied in the next step.
            var valueInTargetUnits = toUnitMeasure.ConvertFromSI(valueInSI);
            var result = toUnitMeasure.ConvertTo(valueInTargetUnits, toPrefix);

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the default prefix of the unit measure.
        /// </summary>
        public BinaryUnitMeasurePrefix DefaultPrefix => this.m_DefaultPrefix;

        /// <summary>
        /// Gets the name of the unit measure without prefix.
        /// </summary>
        /// <value>The base name.</value>
        public string BaseName
        {
            // Reads base.Name to get the unprefixed name. Using this.Name would return the
            // prefixed override.
            get { return base.Name; }
        }

        /// <summary>
        /// Gets the plural of the unit measure name without prefix.
        /// </summary>
        /// <value>The base plural.</value>
        public string BasePlural
        {
            // Reads base.Plural so the prefix is not included.
            get { return base.Plural; }
        }

        /// <summary>
        /// Gets the unit measure name including the prefix.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value representing unit measure name instance.
        /// </value>
        public override string Name
        {
            // The prefix name is joined directly to the base name with no separator or change of
            // case.
            get { return $"{this.m_DefaultPrefix.GetName()}{base.Name}"; }
        }

        /// <summary>
        /// Gets the plural of the unit measure name including the prefix.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value representing unit measure name plural instance.
        /// </value>
        public override string Plural
        {
            // Joins the same way as Name, but uses the base plural.
            get { return $"{this.m_DefaultPrefix.GetName()}{base.Plural}"; }
        }

        /// <summary>
        /// Gets the default symbol of the unit measure without the prefix.
        /// </summary>
        /// <value>The base symbol.</value>
        public string DefaultBaseSymbol
        {
            // Reads base.DefaultSymbol to skip the prefixed override.
            get { return base.DefaultSymbol; }
        }

        /// <summary>
        /// Gets the default symbol including the prefix.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value representing unit measure symbol instance.
        /// </value>
        public override string DefaultSymbol
        {
            // The prefix symbol is joined directly in front of the base symbol.
            get { return $"{this.m_DefaultPrefix.GetSymbol()}{base.DefaultSymbol}"; }
        }

        /// <summary>
        /// Gets the symbols of the unit measure without the prefix.
        /// </summary>
        /// <value>The base symbols.</value>
        public IEnumerable<string> BaseSymbols
        {
            // Returns the unprefixed base collection.
            get { return base.Symbols; }
        }

        /// <summary>
        /// Gets the symbols including the prefix.
        /// </summary>
        /// <value>
        /// An <see cref="IEnumerable{T}"/> value representing unit measure symbols instance.
        /// </value>
        public override IEnumerable<string> Symbols
        {
            get
            {
                // Goes through GetBaseSymbols because this.Symbols would recurse into this
                // override. The sequence is lazy, so the prefix is applied each time it is
                // enumerated.
                foreach (string baseSymbol in this.GetBaseSymbols())
                    yield return $"{this.m_DefaultPrefix.GetSymbol()}{baseSymbol}";
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="convertToSI">The conversion function to the SI unit measure.</param>
        /// <param name="convertFromSI">The conversion function from the SI unit measure.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string description,
            Func<double, double> convertToSI,
            Func<double, double> convertFromSI,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                BinaryUnitMeasurePrefix.None,
                baseName,
                basePlural: null,
                description,
                convertToSI,
                convertFromSI,
                defaultBaseSymbol,
                baseSymbols)
        {
        }

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="convertToSI">The conversion function to the SI unit measure.</param>
        /// <param name="convertFromSI">The conversion function from the SI unit measure.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string basePlural,
            string description,
            Func<double, double> convertToSI,
            Func<double, double> convertFromSI,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                BinaryUnitMeasurePrefix.None,
                baseName,
                basePlural,
                description,
                convertToSI,
                convertFromSI,
                defaultBaseSymbol,
                baseSymbols)
        {
        }

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="defaultPrefix">The default prefix.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            BinaryUnitMeasurePrefix defaultPrefix,
            string baseName,
            string basePlural,
            string description,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                defaultPrefix,
                baseName,
                basePlural,
                description,
                convertToSI: null,
                convertFromSI: null,
                defaultBaseSymbol,
                baseSymbols)
        {
        }

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="defaultPrefix">The default prefix.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            BinaryUnitMeasurePrefix defaultPrefix,
            string baseName,
            string description,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                defaultPrefix,
                baseName,
                basePlural: null,
                description,
                convertToSI: null,
                convertFromSI: null,
                defaultBaseSymbol,
                baseSymbols)
        {
        }

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string basePlural,
            string description,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                BinaryUnitMeasurePrefix.None,
                baseName,
                basePlural,
                description,
                convertToSI: null,
                convertFromSI: null,
                defaultBaseSymbol,
                baseSymbols)
        {
        }

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string description,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                BinaryUnitMeasurePrefix.None,
                baseName,
                basePlural: null,
                description,
                convertToSI: null,
                convertFromSI: null,
                defaultBaseSymbol,
                baseSymbols)
        {
        }

        /// <summary>
        /// Create a new <see cref="BinaryUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="defaultPrefix">The default prefix.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="convertToSI">The conversion function to the SI unit measure.</param>
        /// <param name="convertFromSI">The conversion function from the SI unit measure.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public BinaryUnitMeasure(
            UnitMeasureGroup group,
            BinaryUnitMeasurePrefix defaultPrefix,
            string baseName,
            string basePlural,
            string description,
            Func<double, double> convertToSI,
            Func<double, double> convertFromSI,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : base(
                group,
                baseName,
                basePlural,
                description,
                convertToSI,
                convertFromSI,
                defaultBaseSymbol,
                baseSymbols)
        {
            // This is the only place the default prefix is set. All other constructors chain here,
            // and they pass None when no prefix is given.
            this.m_DefaultPrefix = defaultPrefix;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives the iterator in Symbols access to the base implementation without recursing into
        /// the override.
        /// </summary>
        private IEnumerable<string> GetBaseSymbols()
        {
            return base.Symbols;
        }

        /// <summary>
        /// Converts a value from the current unit of measure, with the specified prefix, to the specified one.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromPrefix">The from prefix.</param>
        /// <param name="toUnitMeasure">To unit measure.</param>
        /// <returns>The converted value.</returns>
        public double ConvertTo(double value, BinaryUnitMeasurePrefix fromPrefix, UnitMeasure toUnitMeasure)
        {
            // Rescales to the default prefix first, then leaves the unit conversion to
            // toUnitMeasure.
            return Convert(value, fromPrefix, this, toUnitMeasure);
        }

        /// <summary>
        /// Converts a value from the specified decimal prefix to the specified unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">The decimal prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(double value, DecimalUnitMeasurePrefix fromPrefix, UnitMeasure toUnitMeasure)
        {
            // Same as the binary overload, but with a decimal fromPrefix.
            return Convert(value, fromPrefix, this, toUnitMeasure);
        }


        /// <summary>
        /// Convert a value from one unit of measure to the current one.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnitMeasure">From unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value.</returns>
        public double ConvertFrom(double value, UnitMeasure fromUnitMeasure, BinaryUnitMeasurePrefix toPrefix)
        {
            // Resolves to the static overload that converts into this unit and then rescales to
            // toPrefix.
            return Convert(value, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value from the specified unit measure to the specified decimal prefix
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">The to prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, UnitMeasure fromUnitMeasure, DecimalUnitMeasurePrefix toPrefix)
        {
            // Resolves to the static overload that converts into this unit and then rescales to
            // the decimal toPrefix.
            return Convert(value, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value from the current unit of measure to the specified one; you have to specify both the prefixes,
        /// from and to.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">To unit measure.</param>
        /// <returns>The converted value.</returns>
        public double ConvertTo(double value, BinaryUnitMeasurePrefix fromPrefix, BinaryUnitMeasurePrefix toPrefix, BinaryUnitMeasure toUnitMeasure)
        {
            // Goes through the SI pipeline, with this unit as the source.
            return Convert(value, fromPrefix, this, toPrefix, toUnitMeasure);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">The to prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(double value, DecimalUnitMeasurePrefix fromPrefix, DecimalUnitMeasurePrefix toPrefix, BinaryUnitMeasure toUnitMeasure)
        {
            // Goes through the SI pipeline, with both prefixes decimal.
            return Convert(value, fromPrefix, this, toPrefix, toUnitMeasure);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(
            double value,
            DecimalUnitMeasurePrefix fromPrefix,
            BinaryUnitMeasurePrefix toPrefix,
            BinaryUnitMeasure toUnitMeasure)
        {
            // Goes through the SI pipeline, from a decimal prefix to a binary prefix.
            return Convert(value, fromPrefix, this, toPrefix, toUnitMeasure);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(
            double value,
            BinaryUnitMeasurePrefix fromPrefix,
            DecimalUnitMeasurePrefix toPrefix,
            BinaryUnitMeasure toUnitMeasure)
        {
            // Goes through the SI pipeline, from a binary prefix to a decimal prefix.
            return Convert(value, fromPrefix, this, toPrefix, toUnitMeasure);
        }

        /// <summary>
        /// Convert a value from one unit of measure to the current one; you have to specify both the prefixes,
        /// from and to.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value.</returns>
        public double ConvertFrom(double value, BinaryUnitMeasurePrefix fromPrefix, BinaryUnitMeasure fromUnitMeasure, BinaryUnitMeasurePrefix toPrefix)
        {
            // Goes through the SI pipeline, with this unit as the target.
            return Convert(value, fromPrefix, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, DecimalUnitMeasurePrefix fromPrefix, BinaryUnitMeasure fromUnitMeasure, BinaryUnitMeasurePrefix toPrefix)
        {
            // Goes through the SI pipeline, with this unit as the target and a decimal source
            // prefix.
            return Convert(value, fromPrefix, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, BinaryUnitMeasurePrefix fromPrefix, BinaryUnitMeasure fromUnitMeasure, DecimalUnitMeasurePrefix toPrefix)
        {
            // Goes through the SI pipeline, with this unit as the target and a decimal target
            // prefix.
            return Convert(value, fromPrefix, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, DecimalUnitMeasurePrefix fromPrefix, BinaryUnitMeasure fromUnitMeasure, DecimalUnitMeasurePrefix toPrefix)
        {
            // Goes through the SI pipeline, with this unit as the target and decimal prefixes on
            // both sides.
            return Convert(value, fromPrefix, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value to the specified prefix
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="toPrefix">The <see cref="BinaryUnitMeasurePrefix"/> to which is converted.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(double value, BinaryUnitMeasurePrefix toPrefix)
        {
            // The input is taken as expressed at the default prefix. Only the prefix changes, not
            // the unit.
            return Convert(value, fromPrefix: this.m_DefaultPrefix, toPrefix);
        }

        /// <summary>
        /// Converts a value to the specified decimal prefix
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="toPrefix">The <see cref="DecimalUnitMeasurePrefix"/> to which following method converts the source value.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(
            double value,
            DecimalUnitMeasurePrefix toPrefix)
        {
            // The input is taken at the binary default prefix and rescaled by the mixed-family
            // ratio.
            return Convert(value, fromPrefix: this.m_DefaultPrefix, toPrefix);
        }

        /// <summary>
        /// Converts a value from specified prefix to this default one
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, BinaryUnitMeasurePrefix fromPrefix)
        {
            // This is the reverse of ConvertTo. The result is expressed at the default prefix.
            return Convert(value, fromPrefix, toPrefix: this.m_DefaultPrefix);
        }

        /// <summary>
        /// Converts a value from specified decimal prefix to this default one
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, DecimalUnitMeasurePrefix fromPrefix)
        {
            // The decimal fromPrefix is rescaled into the binary default prefix.
            return Convert(value, fromPrefix, toPrefix: this.m_DefaultPrefix);
        }

        /// <summary>
        /// Gets the name of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="BinaryUnitMeasurePrefix"/> to retrieve the name for.</param>
        /// <returns>A <see cref="string"/> value representing the name of the multiple of the unit measure.</returns>
        public string GetMultipleName(BinaryUnitMeasurePrefix prefix)
        {
            // ToLower() uses the current culture, so the result depends on the thread culture that
            // a CultureToken may have set.
            return $"{prefix.GetName()}{this.BaseName.ToLower()}";
        }

        /// <summary>
        /// Gets the name of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="DecimalUnitMeasurePrefix"/> to retrieve the name for.</param>
        /// <returns>A <see cref="string"/> value representing the name of the multiple of the unit measure.</returns>
        public string GetMultipleName(DecimalUnitMeasurePrefix prefix)
        {
            // The culture-sensitive lowercasing applies here as well.
            return $"{prefix.GetName()}{this.BaseName.ToLower()}";
        }

        /// <summary>
        /// Gets the plural of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The prefix to retrieve the plural for.</param>
        /// <returns>A <see cref="string"/> value representing the plural of the multiple of the unit measure.</returns>
        public string GetMultiplePlural(BinaryUnitMeasurePrefix prefix)
        {
            // Uses BasePlural, and lowercases it with the current culture.
            return $"{prefix.GetName()}{this.BasePlural.ToLower()}";
        }

        /// <summary>
        /// Gets the plural of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The prefix to retrieve the plural for.</param>
        /// <returns>A <see cref="string"/> value representing the plural of the multiple of the unit measure.</returns>
        public string GetMultiplePlural(DecimalUnitMeasurePrefix prefix)
        {
            // Uses BasePlural, and lowercases it with the current culture.
            return $"{prefix.GetName()}{this.BasePlural.ToLower()}";
        }

        /// <summary>
        /// Gets the symbol of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="BinaryUnitMeasurePrefix"/> to retrieve the symbol for.</param>
        /// <returns>A <see cref="string"/> value representing the symbol of the multiple of the unit measure.</returns>
        public string GetMultipleSymbol(BinaryUnitMeasurePrefix prefix)
        {
            // The prefix symbol is put in front of DefaultBaseSymbol, which does not include the
            // default prefix.
            return $"{prefix.GetSymbol()}{this.DefaultBaseSymbol}";
        }

        /// <summary>
        /// Gets the symbol of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="DecimalUnitMeasurePrefix"/> to retrieve the symbol for.</param>
        /// <returns>A <see cref="string"/> value representing the symbol of the multiple of the unit measure.</returns>
        public string GetMultipleSymbol(DecimalUnitMeasurePrefix prefix)
        {
            // The decimal prefix symbol is put in front of DefaultBaseSymbol, which does not
            // include the default prefix.
            return $"{prefix.GetSymbol()}{this.DefaultBaseSymbol}";
        }

        /// <summary>
        /// Gets the symbol of the multiple of the unit measure.
        /// </summary>
        /// <param name="baseSymbol">The base symbol.</param>
        /// <param name="prefix">The <see cref="BinaryUnitMeasurePrefix"/> to retrieve the symbol for.</param>
        /// <returns>A <see cref="string"/> value representing the symbol of the multiple of the unit measure.</returns>
        public string GetMultipleSymbol(string baseSymbol, BinaryUnitMeasurePrefix prefix)
        {
            // The symbol must match one of the unprefixed base symbols exactly, which is an
            // ordinal, case-sensitive match. If it doesn't, an InvalidOperationException is thrown
            // rather than returning a symbol the unit does not know.
            if (!this.BaseSymbols.Contains(baseSymbol))
                throw new InvalidOperationException($"The symbol '{baseSymbol}' is not valid for {this.BaseName} unit measure");

            // As in the single-argument overload, only the given prefix is used here. The default
            // prefix is not added.
            return $"{prefix.GetSymbol()}{baseSymbol}";
        }

        /// <summary>
        /// Gets the symbol of the multiple of the unit measure.
        /// </summary>
        /// <param name="baseSymbol">The base symbol.</param>
        /// <param name="prefix">The <see cref="DecimalUnitMeasurePrefix"/> to retrieve the symbol for.</param>
        /// <returns>A <see cref="string"/> value representing the symbol of the multiple of the unit measure.</returns>
        public string GetMultipleSymbol(string baseSymbol, DecimalUnitMeasurePrefix prefix)
        {
            // The same exact-match check on the base symbols applies.
            if (!this.BaseSymbols.Contains(baseSymbol))
                throw new InvalidOperationException($"The symbol '{baseSymbol}' is not valid for {this.BaseName} unit measure");

            // Only the given decimal prefix is used; the default prefix is not added.
            return $"{prefix.GetSymbol()}{baseSymbol}";
        }
        #endregion
    }
}

namespace DalroVio.Globalization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// A <see cref="DecimalUnitMeasure"/> describes a standard unit of measure that is decimal based, combining prefixes and a unit to give a name and a symbol.
    /// </summary>
    public class DecimalUnitMeasure : UnitMeasure
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor. Every conversion that takes no explicit prefix reads or
        /// returns values at this prefix.
        /// </summary>
        private readonly DecimalUnitMeasurePrefix m_DefaultPrefix;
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
        public static double Convert(double value, UnitMeasure fromUnitMeasure, DecimalUnitMeasurePrefix toPrefix, DecimalUnitMeasure toUnitMeasure)
        {
            // Two steps. The value is converted into toUnitMeasure at its default prefix, and then
            // rescaled to toPrefix. The prefix must be applied after the unit change.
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
        public static double Convert(double value, DecimalUnitMeasurePrefix fromPrefix, DecimalUnitMeasure fromUnitMeasure, UnitMeasure toUnitMeasure)
        {
            // The value is rescaled to the source default prefix before the unit conversion,
            // because the unit conversion expects default-prefix values.
            return toUnitMeasure.ConvertFrom(fromUnitMeasure.ConvertFrom(value, fromPrefix), fromUnitMeasure);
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
            // Equal prefixes return the input untouched, which avoids rounding error from a
            // multiply and divide.
            if (fromPrefix == toPrefix)
                return value;

            // The value is scaled by the ratio of the multipliers. If the from multiplier were
            // 1000 and the to multiplier 1, then 2.5 would become 2500. Very large values can
            // overflow before the division.
            return value * fromPrefix.GetMultiplier() / toPrefix.GetMultiplier();
        }

        /// <summary>
        /// Converts a value from <paramref name="fromUnitMeasure"/> to <paramref name="toUnitMeasure"/>
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public static double Convert(double value, DecimalUnitMeasure fromUnitMeasure, DecimalUnitMeasure toUnitMeasure)
        {
            // The value is read in the source default prefix and returned in the target default
            // prefix.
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
            DecimalUnitMeasurePrefix fromPrefix,
            DecimalUnitMeasure fromUnitMeasure,
            DecimalUnitMeasurePrefix toPrefix,
            DecimalUnitMeasure toUnitMeasure)
        {
            // Rescaling to the default prefix has to happen first, because the SI conversion
            // functions take default-prefix values.
            var valueInSI = fromUnitMeasure.ConvertToSI(fromUnitMeasure.ConvertFrom(value, fromPrefix));

            // At this point the value is in target units at the target default prefix. toPrefix is
            // applied in the next step.
            var valueInTargetUnits = toUnitMeasure.ConvertFromSI(valueInSI);
            var result = toUnitMeasure.ConvertTo(valueInTargetUnits, toPrefix);

            return result;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the default prefix of the unit measure.
        /// </summary>
        public DecimalUnitMeasurePrefix DefaultPrefix => this.m_DefaultPrefix;

        /// <summary>
        /// Gets the name of the unit measure without prefix.
        /// </summary>
        /// <value>The base name.</value>
        public string BaseName
        {
            // Reads base.Name to get the unprefixed name rather than the override.
            get { return base.Name; }
        }

        /// <summary>
        /// Gets the plural of the unit measure name without prefix.
        /// </summary>
        /// <value>The base plural.</value>
        public string BasePlural
        {
            // Reads base.Plural to get the plural without the prefix.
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
            // The prefix name is joined directly to the base name.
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
                // Goes through GetBaseSymbols to avoid recursing into this override. The sequence
                // is lazy, so it is evaluated on each enumeration.
                foreach (string baseSymbol in this.GetBaseSymbols())
                    yield return $"{this.m_DefaultPrefix.GetSymbol()}{baseSymbol}";
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="convertToSI">The conversion function to the SI unit measure.</param>
        /// <param name="convertFromSI">The conversion function from the SI unit measure.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public DecimalUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string description,
            Func<double, double> convertToSI,
            Func<double, double> convertFromSI,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                DecimalUnitMeasurePrefix.None,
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
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="convertToSI">The conversion function to the SI unit measure.</param>
        /// <param name="convertFromSI">The conversion function from the SI unit measure.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public DecimalUnitMeasure(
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
                DecimalUnitMeasurePrefix.None,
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
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="defaultPrefix">The default prefix.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public DecimalUnitMeasure(
            UnitMeasureGroup group,
            DecimalUnitMeasurePrefix defaultPrefix,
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
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="defaultPrefix">The default prefix.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public DecimalUnitMeasure(
            UnitMeasureGroup group,
            DecimalUnitMeasurePrefix defaultPrefix,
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
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="basePlural">The plural of the name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public DecimalUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string basePlural,
            string description,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                DecimalUnitMeasurePrefix.None,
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
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="baseName">The name without prefix.</param>
        /// <param name="description">The description.</param>
        /// <param name="defaultBaseSymbol">The default symbol without the prefix.</param>
        /// <param name="baseSymbols">The collection of all symbols without the prefix.</param>
        public DecimalUnitMeasure(
            UnitMeasureGroup group,
            string baseName,
            string description,
            string defaultBaseSymbol,
            params string[] baseSymbols)
            : this(
                group,
                DecimalUnitMeasurePrefix.None,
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
        /// Create a new <see cref="DecimalUnitMeasure"/> instance.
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
        public DecimalUnitMeasure(
            UnitMeasureGroup group,
            DecimalUnitMeasurePrefix defaultPrefix,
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
            // This is the only place the default prefix is set. Constructors without a prefix pass
            // None.
            this.m_DefaultPrefix = defaultPrefix;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives the Symbols iterator access to the base implementation.
        /// </summary>
        private IEnumerable<string> GetBaseSymbols()
        {
            return base.Symbols;
        }

        /// <summary>
        /// Converts the specified decimal prefix to the specified unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(double value, DecimalUnitMeasurePrefix fromPrefix, UnitMeasure toUnitMeasure)
        {
            // Rescales to the default prefix, then leaves the unit conversion to toUnitMeasure.
            return Convert(value, fromPrefix, this, toUnitMeasure);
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
            // Converts into this unit, then rescales to toPrefix.
            return Convert(value, fromUnitMeasure, toPrefix, this);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="toPrefix">The to prefix.</param>
        /// <param name="toUnitMeasure">The to unit measure.</param>
        /// <returns>The converted value</returns>
        public double ConvertTo(double value, DecimalUnitMeasurePrefix fromPrefix, DecimalUnitMeasurePrefix toPrefix, DecimalUnitMeasure toUnitMeasure)
        {
            // Goes through the SI pipeline, with this unit as the source.
            return Convert(value, fromPrefix, this, toPrefix, toUnitMeasure);
        }

        /// <summary>
        /// Converts a value from the specified prefix and unit measure to the specified prefix and unit measure
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <param name="fromUnitMeasure">The from unit measure.</param>
        /// <param name="toPrefix">To prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, DecimalUnitMeasurePrefix fromPrefix, DecimalUnitMeasure fromUnitMeasure, DecimalUnitMeasurePrefix toPrefix)
        {
            // Goes through the SI pipeline, with this unit as the target.
            return Convert(value, fromPrefix, fromUnitMeasure, toPrefix, this);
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
            // The input is taken at the default prefix. Only the prefix changes, not the unit.
            return Convert(value, fromPrefix: this.m_DefaultPrefix, toPrefix);
        }

        /// <summary>
        /// Converts a value from specified decimal prefix to this default one
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromPrefix">From prefix.</param>
        /// <returns>The converted value</returns>
        public double ConvertFrom(double value, DecimalUnitMeasurePrefix fromPrefix)
        {
            // The result is expressed at the default prefix.
            return Convert(value, fromPrefix, toPrefix: this.m_DefaultPrefix);
        }

        /// <summary>
        /// Gets the name of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="DecimalUnitMeasurePrefix"/> to retrieve the name for.</param>
        /// <returns>A <see cref="string"/> value representing the name of the multiple of the unit measure.</returns>
        public string GetMultipleName(DecimalUnitMeasurePrefix prefix)
        {
            // ToLower() is culture-sensitive, so the result follows the current thread culture.
            return $"{prefix.GetName()}{this.BaseName.ToLower()}";
        }

        /// <summary>
        /// Gets the plural of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="DecimalUnitMeasurePrefix"/> to retrieve the plural for.</param>
        /// <returns>A <see cref="string"/> value representing the plural of the multiple of the unit measure.</returns>
        public string GetMultiplePlural(DecimalUnitMeasurePrefix prefix)
        {
            // The base plural is lowercased with the current culture.
            return $"{prefix.GetName()}{this.BasePlural.ToLower()}";
        }

        /// <summary>
        /// Gets the symbol of the multiple of the unit measure.
        /// </summary>
        /// <param name="prefix">The <see cref="DecimalUnitMeasurePrefix"/> to retrieve the symbol for.</param>
        /// <returns>A <see cref="string"/> value representing the symbol of the multiple of the unit measure.</returns>
        public string GetMultipleSymbol(DecimalUnitMeasurePrefix prefix)
        {
            // The prefix symbol is put in front of the base symbol, without the default prefix.
            return $"{prefix.GetSymbol()}{this.DefaultBaseSymbol}";
        }

        /// <summary>
        /// Gets the symbol of the multiple of the unit measure.
        /// </summary>
        /// <param name="baseSymbol">The base symbol.</param>
        /// <param name="prefix">The unit measure prefix for base symbol.</param>
        /// <returns>A <see cref="string"/> value representing the symbol of the multiple of the unit measure.</returns>
        public string GetMultipleSymbol(string baseSymbol, DecimalUnitMeasurePrefix prefix)
        {
            // The symbol must exactly match one of the base symbols, or an
            // InvalidOperationException is thrown.
            if (!this.BaseSymbols.Contains(baseSymbol))
                throw new InvalidOperationException($"The symbol '{baseSymbol}' is not valid for {this.BaseName} unit measure");

            // Only the given prefix is used here; the default prefix is not added.
            return $"{prefix.GetSymbol()}{baseSymbol}";
        }

        #endregion
    }
}

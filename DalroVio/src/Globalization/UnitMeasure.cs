using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalroVio.Globalization
{
    /// <summary>
    /// Represents a unit of measure
    /// </summary>
    public class UnitMeasure
    {
        #region Statics
        /// <summary>
        /// Stores all the unit measures
        /// </summary>
        private static readonly Dictionary<string, UnitMeasure> m_unitMeasures = new Dictionary<string, UnitMeasure>();
        /// <summary>
        /// Gets Gain reduction unit measure
        /// </summary>
        public static DecimalUnitMeasure GainReduction { get; private set; }
        /// <summary>
        /// Gets the Meter unit measure.
        /// </summary>
        public static DecimalUnitMeasure Meter { get; private set; }
        /// <summary>
        /// Gets the Milimiter unit measure.
        /// </summary>
        public static DecimalUnitMeasure Millimiter { get; private set; }

        /// <summary>
        /// Gets the Second unit measure.
        /// </summary>
        public static DecimalUnitMeasure Second { get; private set; }

        /// <summary>
        /// Gets the Millisecond unit measure.
        /// </summary>
        public static UnitMeasure Millisecond { get; private set; }

        /// <summary>
        /// Gets the Kilogram unit measure.
        /// </summary>
        public static DecimalUnitMeasure Kilogram { get; private set; }

        /// <summary>
        /// Gets the Ampere unit measure.
        /// </summary>
        public static DecimalUnitMeasure Ampere { get; private set; }

        /// <summary>
        /// Gets the Kelvin unit measure.
        /// </summary>
        public static DecimalUnitMeasure Kelvin { get; private set; }

        /// <summary>
        /// Gets the Celsius unit measure.
        /// </summary>
        public static UnitMeasure Celsius { get; private set; }

        /// <summary>
        /// Gets the Fahrenheit unit measure.
        /// </summary>
        public static UnitMeasure Fahrenheit { get; private set; }

        /// <summary>
        /// Gets the Mole unit measure.
        /// </summary>
        public static DecimalUnitMeasure Mole { get; private set; }

        /// <summary>
        /// Gets the Candela unit measure.
        /// </summary>
        public static DecimalUnitMeasure Candela { get; private set; }

        /// <summary>
        /// Gets the Inch unit measure.
        /// </summary>
        public static UnitMeasure Inch { get; private set; }

        /// <summary>
        /// Gets the Foot unit measure.
        /// </summary>
        public static UnitMeasure Foot { get; private set; }

        /// <summary>
        /// Gets the MilliWatt unit measure.
        /// </summary>
        public static DecimalUnitMeasure MilliWatt { get; private set; }

        /// <summary>
        /// Gets the KiloWatt unit measure.
        /// </summary>
        public static DecimalUnitMeasure KiloWatt { get; private set; }
        /// <summary>
        /// Gets the Watt unit measure.
        /// </summary>
        public static DecimalUnitMeasure Watt { get; private set; }

        /// <summary>
        /// Gets the Volt unit measure.
        /// </summary>
        public static DecimalUnitMeasure Volt { get; private set; }

        /// <summary>
        /// Gets the Ohm unit measure.
        /// </summary>
        public static DecimalUnitMeasure Ohm { get; private set; }

        /// <summary>
        /// Gets the Farad unit measure.
        /// </summary>
        public static DecimalUnitMeasure Farad { get; private set; }

        /// <summary>
        /// Gets the Henry unit measure.
        /// </summary>
        public static DecimalUnitMeasure Henry { get; private set; }

        /// <summary>
        /// Gets the MicroHenry unit measure.
        /// </summary>
        public static DecimalUnitMeasure MicroHenry { get; private set; }

        /// <summary>
        /// Gets the Minute unit measure.
        /// </summary>
        public static UnitMeasure Minute { get; private set; }

        /// <summary>
        /// Gets the MetersPerSecond unit measure.
        /// </summary>
        public static DecimalUnitMeasure MetersPerSecond { get; private set; }
        /// <summary>
        /// Gets the Hertz unit measure.
        /// </summary>
        public static DecimalUnitMeasure Hertz { get; private set; }
        /// <summary>
        /// Gets the decibel per octave unit measure.
        /// </summary>
        public static UnitMeasure DecibelPerOctave { get; private set; }
        /// <summary>
        /// Gets the None unit measure.
        /// </summary>
        public static UnitMeasure None { get; private set; }

        /// <summary>
        /// Gets the Linear unit measure.
        /// </summary>
        public static UnitMeasure Linear { get; private set; }

        /// <summary>
        /// Gets the Decibel unit measure.
        /// </summary>
        public static DecibelUnitMeasure Decibel { get; private set; }

        /// <summary>
        /// Gets the Bit unit measure.
        /// </summary>
        public static BinaryUnitMeasure Bit { get; private set; }

        /// <summary>
        /// Gets the Byte unit measure.
        /// </summary>
        public static BinaryUnitMeasure Byte { get; private set; }

        /// <summary>
        /// Gets the SquaredMilimeter unit measure.
        /// </summary>
        public static UnitMeasure SquaredMillimiter { get; private set; }

        /// <summary>
        /// Gets the DecibelUnspecified unit measure.
        /// </summary>
        public static UnitMeasure DecibelUnspecified { get; private set; }

        /// <summary>
        /// Gets the available unit measures
        /// </summary>
        public static IEnumerable<UnitMeasure> UnitMeasures => m_unitMeasures.Values.AsEnumerable();

        /// <summary>
        /// Gets the Percentage unit measure.
        /// </summary>
        public static UnitMeasure Percentage { get; private set; }

        /// <summary>
        /// Gets the Ohm per centimeter unit measure.
        /// </summary>
        public static DecimalUnitMeasure OhmPerCentimeter { get; private set; }

        /// <summary>
        /// Gets the dB per centigrade unit measure.
        /// </summary>
        public static DecimalUnitMeasure DecibelPerCelsius { get; private set; }

        /// <summary>
        /// Gets the dB to FS unit measure.
        /// </summary>
        public static DecimalUnitMeasure DecibelToFS { get; private set; }

        /// <summary>
        /// Gets the radians unit measure.
        /// </summary>
        public static UnitMeasure Radians { get; private set; }

        /// <summary>
        /// Gets the Rayls unit measure.
        /// </summary>
        public static UnitMeasure Rayls { get; private set; }

        /// <summary>
        /// Gets the degrees unit measure.
        /// </summary>
        public static UnitMeasure Degrees { get; private set; }

        /// <summary>
        /// Gets the revolutions per minute unit measure.
        /// </summary>
        public static UnitMeasure Rpm { get; private set; }

        /// <summary>
        /// Gets the grams per square centimeter unit measure.
        /// </summary>
        public static UnitMeasure GramPerSquareCentimeters { get; private set; }
        /// <summary>
        /// Static constructor.
        /// </summary>
        static UnitMeasure()
        {
            // This must be assigned before any unit below is constructed, because the constructor
            // falls back to it when a conversion function is null. Moving it lower would store
            // null conversions for the earlier units.
            m_noConversionFunction = input => input;

            #region Length
            UnitMeasureGroup lengthGroup = UnitMeasureGroup.Length;

            // Every unit constructor in this block registers itself by lower-cased name and throws
            // on a repeat. One duplicate name here fails the static constructor with a
            // TypeInitializationException, and the whole class becomes unusable.
            SquaredMillimiter = new UnitMeasure(UnitMeasureGroup.Area,                          // Unit Group
                "Squared millimiter",                                                          // Name
                "Squared millimeters",                                                         // Discription
                input => input * 1e-06,                                                        // Square Conversion to SI function
                input => input * Math.Pow(1000, 2),                                            // Square Conversion from SI function
                "mm^2");    // DefaultSymbol
            #endregion

            #region InformationStorage
            // This uses the BinaryUnitMeasure constructor without conversion functions, so its
            // conversion comes from that type.
            Byte = new BinaryUnitMeasure(UnitMeasureGroup.InformationStorage,                    // Unit Group
                "Byte",                                                                        // Name
                "The byte unit measure",                                                                              // Discription
                "B");                                                                          // DefaultSymbol

            // In the information storage group, a byte-based value is the base here. For example,
            // 8 bits convert to 1, and 1 converts back to 8 bits.
            Bit = new BinaryUnitMeasure(UnitMeasureGroup.InformationStorage,                     // Unit Group
                "Bit",                                                                         // Name
                "The bit unit measure",                                                                               // Discription
                input => input * (1d / 8),                                                     // Conversion to SI function
                input => input * 8d,                                                           // Conversion from SI function
                "b",                                                                           // DefaultSymbol
                "bit");                                                                        // Symbols
            #endregion Information storage measures

            #region Dimmensionless
            // The empty default symbol means ToString prints nothing for this unit.
            None = new UnitMeasure(UnitMeasureGroup.Dimensionless,                           // Unit Group
                "Dimensionless",                                                             // Name
                String.Empty,                                                                // Discription
                input => input,                                                              // Conversion to SI function
                input => input,                                                              // Conversion from SI function
                String.Empty);                                                               // DefaultSymbol
            #endregion Dimmensionless measures

            #region GainSlope
            // Identity in both directions, so this unit is its own base within its group.
            DecibelPerOctave = new UnitMeasure(UnitMeasureGroup.GainPerOctave,                        // Unit Group
                "Decibel per octave",                                                       // Name
                "The decibel per octave unit measure",                                               // Discription
                input => input,                                                           // Conversion to SI function
                input => input,                                                           // Conversion from SI function
                "dB/oct");                                                                // DefaultSymbol
            #endregion GainSlope measures

            #region Frequency
            Hertz = new DecimalUnitMeasure(UnitMeasureGroup.Frequency,                         // Unit Group
                "Hertz",                                                                       // Name
                "The hertz unit measure",                                                                          // Discription
                "Hz");                                                                         // DefaultSymbol
            #endregion Frequency measures

            #region Velocity
            MetersPerSecond = new DecimalUnitMeasure(UnitMeasureGroup.Velocity,                // Unit Group
                "Meters per second",                                                           // Name
                "The meters per second unit measure",                                                                 // Discription
                "m/s");                                                                      // DefaultSymbol
            #endregion

            #region Time
            // A value is scaled by 60 to reach the Time group's base. For example, 2 min gives
            // 120, and 120 gives back 2 min.
            Minute = new UnitMeasure(UnitMeasureGroup.Time,                         // Unit Group
                "Minute",                                                                      // Name
                "Minutes",                                                                     // Plural
                "The minute unit measure",                                                              // Description
                input => input * 60,                                                       // Conversion to SI function
                input => input / 60,                                                       // Conversion from SI function
                "min");                                                                       // DefaultSymbol
            #endregion Time measures

            #region Electrical Resistance units
            Ohm = new DecimalUnitMeasure(UnitMeasureGroup.ElectricalResistance,                  // Unit Group
                DecimalUnitMeasurePrefix.None,                                                       // Prefix
                "Ohm",                                                                         // Name
                "The electrical resistance unit measure",                                             // Description
                "Ω");                                                                        // DefaultSymbol

            // Uses the overload that takes a prefix and a plural; the prefix here is None.
            Volt = new DecimalUnitMeasure(UnitMeasureGroup.ElectricalPotentialDifference,      // Unit Group
                DecimalUnitMeasurePrefix.None,                                                       // Prefix
                "Volt",                                                                        // Name
                "Volts",                                                                       // Plural
                "The electrical potential difference unit measure",                                   // Description
                "V");                                                                        // DefaultSymbol

            Farad = new DecimalUnitMeasure(UnitMeasureGroup.ElectricalCapacitance,             // Unit Group
                DecimalUnitMeasurePrefix.None,                                                       // Prefix
                "Farad",                                                                       // Name
                "The electrical capacitance unit measure",                                            // Description
                "F");                                                                        // DefaultSymbol

            Henry = new DecimalUnitMeasure(UnitMeasureGroup.ElectricalInductance,              // Unit Group
                DecimalUnitMeasurePrefix.None,                                                       // Prefix
                "Henry",                                                                       // Name
                "The electrical inductance unit measure",                                             // Description
                "H");                                                                        // DefaultSymbol

            // Shares the ElectricalInductance group with Henry, so the two convert into each
            // other. Its default symbol is the same as Henry's, so ToString alone does not tell
            // them apart.
            MicroHenry = new DecimalUnitMeasure(UnitMeasureGroup.ElectricalInductance,              // Unit Group
                DecimalUnitMeasurePrefix.Micro,                                                       // Prefix
                "MicroHenry",                                                                       // Name
                "The electrical inductance unit measure in microhenry",                                             // Description
                "H");                                                                        // DefaultSymbol
            #endregion
            #region Power
            Watt = new DecimalUnitMeasure(UnitMeasureGroup.Power,                              // Unit Group
                DecimalUnitMeasurePrefix.None,                                                       // Prefix
                "Watt",                                                                        // Name
                "Watts",                                                                       // Plural
                "The power unit measure",                                                             // Description
                "W");                                                                        // DefaultSymbol
            #endregion Power measures

            #region Imperial Measure
            // Foot and Inch share the Length group with Meter and Millimiter, so any pair of them
            // converts through metres.
            Foot = new UnitMeasure(UnitMeasureGroup.Length,                                      // Length group
                 "Foot",                                                                        // Name
                 "Feet",                                                                        // Plural
                "The imperial foot unit measure",                                                     // Description
                input => input * 0.3048,                                                       // Conversion to SI function
                input => input / 0.3048,                                                       // Conversion from SI function
                "ft");                                                                      // Default symbol

            Inch = new UnitMeasure(UnitMeasureGroup.Length,                                      // Length group
                "Inch",                                                                        // Name
                "Inches",                                                                      // Plural
                "The imperial inch unit measure",                                                     // Description
                input => input * 0.0254,                                                       // Conversion to SI function
                input => input / 0.0254,                                                       // Conversion from SI function
                "in");                                                                          // Default symbol
            #endregion Imperial units of measure

            #region Photometry and citometry
            // Built with the Kilo prefix, so any scaling comes from DecimalUnitMeasure rather than
            // from functions given here.
            Candela = new DecimalUnitMeasure(UnitMeasureGroup.LuminousIntensity,               // Group
                DecimalUnitMeasurePrefix.Kilo,                                                       // Prefix
                "Candela",                                                                     // Name
                "Candelas",                                                                    // Plural
                "The SI luminous quantity unit measure",                                              // Description
                "cd");                                                                       // DefaultSymbol
            #endregion Photometry

            Mole = new DecimalUnitMeasure(UnitMeasureGroup.AmountOfSubstance,                  // Group
                "Mole",                                                                        // Name
                "Moles",                                                                       // Plural
                "The SI amount of substance unit measure",                                            // Description
                "mol");                                                                      // DefaultSymbol

            #region Thermodynamic
            // 32 °F maps to 273.15 in the thermodynamic group's base and back to 32. The offset of
            // 459.67 makes these functions affine, so differences in temperature do not convert
            // the same way as absolute values.
            Fahrenheit = new UnitMeasure(UnitMeasureGroup.ThermodynamicTemperature,            // Unit group
                "Fahrenheit",                                                                  // Name
                "The fahrenheit temperature unit measure",                                            // Description
                input => (input + 459.67) * 5d / 9d,                                               // Conversion to SI function
                input => input * 9d / 5d - 459.67,                                                 // Conversion from SI function
                "°F");                                                                       // Default symbol

            // For example, 25 °C gives 298.15 and back to 25. Like Fahrenheit, this shifts the
            // value rather than scaling it.
            Celsius = new UnitMeasure(UnitMeasureGroup.ThermodynamicTemperature,               // Unit group
                "Celsius",                                                                     // Name
                "The celsius temperature unit measure",                                               // Description
                input => input + 273.15,                                                           // Conversion to SI function
                input => input - 273.15,                                                           // Conversion from SI function
                "°C");                                                                       // Default symbol

            Kelvin = new DecimalUnitMeasure(UnitMeasureGroup.ThermodynamicTemperature,         // Unit group
                "Kelvin",                                                                      // Name
                "The SI temperature unit measure",                                                   // Description
                "°K");                                                                       // Default symbol
            #endregion Thermodynamic

            #region Electric Current
            // The registered name is "Amp", so a lookup must use "amp" rather than "ampere".
            Ampere = new DecimalUnitMeasure(UnitMeasureGroup.ElectricCurrent,                  // Group
                "Amp",                                                                         // Name
                "Amps",                                                                        // Plural
                "The SI electric current unit measure",                                               // Description
                "A");                                                                        // DefaultSymbol
            #endregion Electric Current

            #region Time and mass
            // The name registered for lookup is "Gram", not "Kilogram", so
            // TryGetUnitMeasure("kilogram") does not find it.
            Kilogram = new DecimalUnitMeasure(UnitMeasureGroup.Mass,                           // Group
                DecimalUnitMeasurePrefix.Kilo,                                                       // Prefix
                "Gram",                                                                        // Name
                "Grams",                                                                       // Plural
                "The SI mass unit measure",                                                           // Description
                "g");                                                                        // Default symbol

            // "sec" is kept as an extra symbol after the default "s".
            Second = new DecimalUnitMeasure(UnitMeasureGroup.Time,                             // Group
                "Second",                                                                      // Name
                "Seconds",                                                                     // Plural
                "The SI time unit measure",                                                           // Description
                "s",                                                                         // DefaultSymbol
                "sec");                                                                      // Symbols       

            // For example, 1500 ms gives 1.5 in the Time group's base, and 1.5 gives back 1500.
            Millisecond = new UnitMeasure(UnitMeasureGroup.Time,                               // Group
                "Millisecond",                                                                 // Name
                "Milliseconds",                                                                // Plural
                "The millisecond unit measure",                                                       // Description
                input => input / 1000d,                                                       // Conversion to SI function
                input => input * 1000,                                                        // Conversion from SI function
                "ms");                                                                       // DefaultSymbol
            #endregion Cronometry

            #region Length measures
            Meter = new DecimalUnitMeasure(UnitMeasureGroup.Length,                            // Length group
                "Meter",                                                                       // Name
                "Meters",                                                                      // Plural
                "The SI length unit measure",                                                         // Description
                "m");                                                                       // DefaultSymbol
            #endregion Length measures
            #region Linear
            // Null functions become the identity and the null symbol becomes empty, so this unit
            // converts one to one with None and Percentage, which share its group.
            Linear = new UnitMeasure(UnitMeasureGroup.Dimensionless,                                 // Unit Group
                "Linear",                                                                    // Name
                "The linear dB unit measure",                                                              // Discription
                default(Func<double, double>),                                                  // Conversion to SI function
                default(Func<double, double>),                                                  // Conversion from SI function
                default(string));                                                            // DefaultSymbol

            // Its name, group and conversions come from DecibelUnitMeasure, and construction still
            // registers it, so its name must not clash with any name registered here.
            Decibel = new DecibelUnitMeasure();                                               // Decibels

            // Null functions give identity conversion within the Dimensionless group.
            DecibelUnspecified = new UnitMeasure(UnitMeasureGroup.Dimensionless,                                 // Unit Group
                "Decibel Unspecified",                                                               // Name
                "Decibels Unspecified",                                                              // Plural
                "The decibel unspecified unit measure",                                                    // Discription
                default(Func<double, double>),                                                  // Conversion to SI function
                default(Func<double, double>),                                                  // Conversion from SI function
                "dBu");                                                                      // DefaultSymbol
            #endregion Linear
            #region Planar angle measures
            // For example, 180° gives π rad, and π gives back 180°.
            Degrees = new UnitMeasure(UnitMeasureGroup.PlanarAngle,                              // Unit group
                "Degree",                                                                       // Name
                "Degrees",                                                                      // Plural
                "The degrees unit measure",                                                         // Description
                x => x / 180 * Math.PI,                                             // Conversion to SI function
                x => x / Math.PI * 180,                                             // Conversion from SI function
                "°");                                                                        // DefaultSymbol

            // Identity in both directions, so radians serve as the base of the PlanarAngle group.
            Radians = new UnitMeasure(UnitMeasureGroup.PlanarAngle,                              // Unit group
                "Radian",                                                                       // Name
                "Radians",                                                                      // Plural
                "The radians unit measure",                                                         // Description
                x => x,                                             // Conversion to SI function
                x => x,                                             // Conversion from SI function
                "rad");                                                                        // DefaultSymbol
            #endregion Planar angle measures
            #region Gain Reduction
            // Uses a constructor that takes name, description and symbol only, with no plural, so
            // the plural falls back to the name.
            GainReduction = new DecimalUnitMeasure(UnitMeasureGroup.Dimensionless,
                            "GainReduction",                                                                // Name
                            "Gain reduction",                                                              // Description
                            "GR");
            #endregion  Gain Reduction
            #region Rpm
            // Identity conversion in the Velocity group, so converting between Rpm and
            // MetersPerSecond leaves the number unchanged.
            Rpm = new UnitMeasure(UnitMeasureGroup.Velocity,                               // Unit group
                            "Rpm",                                                         // Name
                            "Rpm",                                                         // Plural
                            "The rounds per minute unit measure",                          // Description
                            x => x,                                                     // Conversion to SI function
                            x => x,                                                     // Conversion from SI function
                            "rpm");                                                        // DefaultSymbol
            #endregion Rpm
            #region GramPerSquareCentimeters
            // Identity conversion, so this unit acts as the base of the Pressure group.
            GramPerSquareCentimeters = new UnitMeasure(UnitMeasureGroup.Pressure,                               // Unit group
                            "Gram per square centimeters",                                                         // Name
                            "Grams per square centimeters",                                                         // Plural
                            "Pressure express in grams per square centimeters",                          // Description
                            x => x,                                                     // Conversion to SI function
                            x => x,                                                     // Conversion from SI function
                            "g/cm2");                                                        // DefaultSymbol
            #endregion GramPerSquareCentimeters
            #region Millimiter
            // For example, 2500 mm gives 2.5 m, and 2.5 m gives back 2500 mm. Because it shares
            // the Length group, it converts to Foot and Inch through metres.
            Millimiter = new DecimalUnitMeasure(UnitMeasureGroup.Length,                        // Length group
                "Millimiter",                                                                  // Name
                "Millimiters",                                                                 // Plural
                "The SI length unit measure / 1000",                                           // Description
                input => input / 1000d,                                                        // Conversion to SI function
                input => input * 1000,                                                        // Conversion from SI function
                "mm");                                                                       // DefaultSymbol
            #endregion Millimiter
            #region Acoustic impedance measures

            // Identity conversion in the ElectricalImpedance group.
            Rayls = new UnitMeasure(UnitMeasureGroup.ElectricalImpedance,                              // Unit group
                            "Rayl",                                                                       // Name
                            "Rayls",                                                                      // Plural
                            "The acoustic impedance",                                                         // Description
                            x => x,                                             // Conversion to SI function
                            x => x,                                             // Conversion from SI function
                            "Rayl");                                                                        // DefaultSymbol
            #endregion Acoustic impedance measures

            #region Percentage measures
            // Identity conversion, so 50 stays 50 when converted to None or Linear.
            Percentage = new UnitMeasure(UnitMeasureGroup.Dimensionless,                              // Unit group
                            "Percentage",                                                                       // Name
                            "Percentage",                                                                      // Plural
                            "The percent value",                                                         // Description
                            x => x,                                             // Conversion to SI function
                            x => x,                                             // Conversion from SI function
                            "%");                                                                        // DefaultSymbol
            #endregion Percentage measures
            #region Ohm per centimeter
            // Shares the ElectricalResistance group with Ohm, so the two convert into each other.
            OhmPerCentimeter = new DecimalUnitMeasure(UnitMeasureGroup.ElectricalResistance,
                            "Ohm per centimeter",                                                                // Name
                            "Ohm per centimeter",                                                              // Description
                            "Ω/cm");
            #endregion Ohm per centimeter
            #region dB per centigrade
            // This is in the Dimensionless group, so it converts into None, Linear and Percentage.
            DecibelPerCelsius = new DecimalUnitMeasure(UnitMeasureGroup.Dimensionless,
                            "Decibel per grade celsius",                                                                // Name
                            "Decibel per grade celsius",                                                              // Description
                            "dB/°C");
            #endregion dB per centigrade
            #region dB to FS
            DecibelToFS = new DecimalUnitMeasure(UnitMeasureGroup.Dimensionless,
                            "Decibel to FS",                                                                // Name
                            "Decibel to FS",                                                              // Description
                            "dB to FS");
            #endregion dB to FS
            #region Watt
            // Both MilliWatt and KiloWatt share the "W" symbol with Watt. Their prefix, not their
            // symbol, tells them apart.
            MilliWatt = new DecimalUnitMeasure(UnitMeasureGroup.Power,                         // Unit Group
                            DecimalUnitMeasurePrefix.Milli,                                  // Prefix
                            "MilliWatt",                                                     // Name
                            "MilliWatts",                                                    // Plural
                            "The power unit measure in milliwatt",                             // Description
                            "W");                                                            // DefaultSymbol

            // Registered after Watt, so only the names must differ. The repeated "W" symbol is
            // accepted, because symbols are not checked for duplicates.
            KiloWatt = new DecimalUnitMeasure(UnitMeasureGroup.Power,                         // Unit Group
                            DecimalUnitMeasurePrefix.Kilo,                                  // Prefix
                            "KiloWatt",                                                     // Name
                            "KiloWatts",                                                    // Plural
                            "The power unit measure in kilowatt",                             // Description
                            "W");                                                            // DefaultSymbol
            #endregion Watt
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Checks the availability of a unit measure, by name.
        /// </summary>
        /// <param name="name">The unit measure name.</param>
        /// <param name="unitMeasure">The unit measure instance if the method returns true.</param>
        /// <returns>True if the specified unit measure is available; false otherwise.</returns>
        public static bool TryGetUnitMeasure(string name, [MaybeNullWhen(false)] out UnitMeasure unitMeasure)
        {
            // Lookup uses the registered name, not a symbol. For example, "meter" or "METER" finds
            // Meter, but "m" does not. A null name throws from ToLower before the dictionary is
            // consulted.
            return m_unitMeasures.TryGetValue(name.ToLower(), out unitMeasure);
        }

        /// <summary>
        /// Converts a value between specified unit measures.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="fromUnit">The unit measure to convert from.</param>
        /// <param name="toUnit">The unit measure to convert to.</param>
        /// <returns>The value asjusted for the specified parameters.</returns>
        public static double Convert(double value, UnitMeasure fromUnit, UnitMeasure toUnit)
        {
            // The cast to object forces a reference comparison, so any equality operator defined
            // on a subtype is bypassed. The same instance returns the value untouched, with no
            // round trip through SI.
            if (fromUnit != toUnit)
            {
                // Any rejection of a cross-group pair is left to ConvertTo, which throws
                // InvalidOperationException.
                return fromUnit.ConvertTo(value, toUnit);
            }
            return value;
        }
        #endregion

        #region Private fields
        private readonly Func<double, double>? m_convertFromSiFunction;
        private readonly Func<double, double>? m_convertToSiFunction;
        /// <summary>
        /// This is static and shared by every instance. It holds the identity function used in
        /// place of a null conversion.
        /// </summary>
        private readonly static Func<double, double> m_noConversionFunction;
        private readonly UnitMeasureGroup m_group;
        /// <summary>
        /// This always has at least one element, and element 0 is the default symbol.
        /// </summary>
        private readonly string[] m_symbols;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the name of the unit measure.
        /// </summary>
        public virtual string Name { get; }
        /// <summary>
        /// Gets the plural name of the unit measure.
        /// </summary>
        public virtual string Plural { get; }
        /// <summary>
        /// Gets the description of the unit measure.
        /// </summary>
        public string Description { get; }
        /// <summary>
        /// Gets the default unit of measure's symbol.
        /// </summary>
        public virtual string DefaultSymbol
        {
            get
            {
                // Index 0 always exists, because the array is created with at least one slot.
                return this.m_symbols[0];
            }
        }
        /// <summary>
        /// Gets all the symbols available for the unit measure.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<string> Symbols => m_symbols;
        /// <summary>
        /// Gets the unit measure group in which this unit measure belongs to.
        /// </summary>
        public UnitMeasureGroup Group { get { return m_group; } }
        #endregion

        #region .ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitMeasure"/> class.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="name">The unit measure name.</param>
        /// <param name="description">The unit measure description.</param>
        /// <param name="convertToSI">The function that converts the unit measure value to the SI value.</param>
        /// <param name="convertFromSI">The function that converts the SI value to the unit measure value.</param>
        /// <param name="defaultSymbol">The unit measure default symbol.</param>
        /// <param name="symbols">The unit measure symbol alternatives.</param>
        public UnitMeasure(UnitMeasureGroup group, string name, string description, Func<double, double>? convertToSI, Func<double, double>? convertFromSI, string defaultSymbol, params string[] symbols)
            : this(group, name, null, description, convertToSI, convertFromSI, defaultSymbol, symbols)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitMeasure"/> class.
        /// </summary>
        /// <param name="group">The unit measure group.</param>
        /// <param name="name">The unit measure name.</param>
        /// <param name="plural">The unit measure plural name.</param>
        /// <param name="description">The unit measure description.</param>
        /// <param name="convertToSI">The function that converts the unit measure value to the SI value.</param>
        /// <param name="convertFromSI">The function that converts the SI value to the unit measure value.</param>
        /// <param name="defaultSymbol">The unit measure default symbol.</param>
        /// <param name="symbols">The unit measure symbol alternatives.</param>
        public UnitMeasure(UnitMeasureGroup group, string name, string plural, string description, Func<double, double>? convertToSI, Func<double, double>? convertFromSI, string defaultSymbol, params string[] symbols)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name cannot be null or empty", "name");
            }
            // Names are unique regardless of case, so "Meter" and "meter" collide. The check runs
            // before any field is set, so a rejected duplicate is never added to the catalogue.
            if (m_unitMeasures.ContainsKey(name.ToLower()))
            {
                throw new InvalidOperationException("The unit measure '" + name + "' already exists");
            }
            // A null default symbol is stored as an empty string, so DefaultSymbol and ToString
            // never return null. Linear passes default(string) and relies on this.
            if(defaultSymbol == null)
            {
                defaultSymbol = String.Empty;
            }
            // The group is checked only after the duplicate-name check, so a null group with a
            // repeated name reports the duplicate instead.
            m_group = group ?? throw new ArgumentNullException("group");
            this.Name = name;
            // When the plural is null or empty, it falls back to the name. Fahrenheit, which gives
            // no plural, therefore has a plural of "Fahrenheit".
            this.Plural = String.IsNullOrEmpty(plural) ? name : plural;
            this.Description = description;
            // Missing functions become the identity, so a null conversion behaves like an SI unit
            // of its group.
            this.m_convertFromSiFunction = convertFromSI ?? m_noConversionFunction;
            this.m_convertToSiFunction = convertToSI ?? m_noConversionFunction;

            // Slot 0 is always the default symbol, followed by the alternatives. For example, Bit
            // with "bit" stores ["b", "bit"], and Byte with none stores ["B"].
            int symbolsCount = (symbols != null) ? symbols.Length + 1 : 1;

            this.m_symbols = new string[symbolsCount];
            this.m_symbols[0] = defaultSymbol;
            // Copying starts at index 1 so that the default symbol in slot 0 is not overwritten.
            if ((symbols != null) && (symbolsCount > 1))
            {
                symbols.CopyTo(this.m_symbols, 1);
            }
            // Registration happens only after every argument check has passed. The key is
            // lower-cased so TryGetUnitMeasure can match any casing of the name.
            m_unitMeasures.Add(name.ToLower(), this);
            // The group keeps its own list of members, and this adds the unit to it after the name
            // registration.
            m_group.AddUnitMeasure(this);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Converts a value for the current unit measure to another unit specified.
        /// </summary>
        /// <param name="value">The value in the current unit measure.</param>
        /// <param name="toUnitMeasure">The unit measure to convert from this unit measure.</param>
        /// <returns>Returns the value converted to the unt measure.</returns>
        public double ConvertTo(double value, UnitMeasure toUnitMeasure)
        {
            // When both ends are the same instance, the value is returned unchanged. This keeps a
            // conversion to itself from picking up rounding, for example 0.1 ft passing through
            // 0.3048.
            if (toUnitMeasure == this)
            {
                return value;  // No conversion needed
            }
            // The rule is decided by the source unit's IsConversionAllowed, so a subtype that
            // overrides it controls conversions out of that subtype.
            if (this.IsConversionAllowed(toUnitMeasure))
            {
                // Conversion always passes through the group's SI unit. For example, 1 ft becomes
                // 0.3048 m, and 0.3048 / 0.0254 gives 12 in.
                return toUnitMeasure.ConvertFromSI(this.ConvertToSI(value));
            }
            // Cannot convert from the current to the newUnitMeasure
            else
            {
                // This is reached for pairs such as Meter to Second, whose groups differ.
                throw new InvalidOperationException("Conversion between unit measures of different groups are not permitted");
            }
        }
        /// <summary>
        /// Converts a value from another unit measure to the current unit measure.
        /// </summary>
        /// <param name="value">The value in the unit measure.</param>
        /// <param name="fromUnitMeasure">The unit measure to convert to this unit measure.</param>
        /// <returns>Returns the converted value.</returns>
        public double ConvertFrom(double value, UnitMeasure fromUnitMeasure)
        {
            // This mirrors ConvertTo. An identical instance skips the SI round trip.
            if (fromUnitMeasure == this)
            {
                return value;  // No conversion needed
            }
            // Convert currentUnitMeasure to the newUnitMeasure
            if (this.IsConversionAllowed(fromUnitMeasure))
            {
                // For example, ConvertFrom(32, Fahrenheit) on Celsius computes (32 + 459.67) * 5 /
                // 9 = 273.15 K, then 273.15 - 273.15 = 0.
                return this.ConvertFromSI(fromUnitMeasure.ConvertToSI(value));
            }
            // Cannot convert from the current to the newUnitMeasure
            else
            {
                throw new InvalidOperationException("Conversion between unit measures of different groups are not permitted");
            }
        }
        /// <summary>
        /// Determine whether a conversion is allowed or not between the unit measures.
        /// </summary>
        /// <param name="unitMeasure">The unit measure to check for conversion between the current unit measure and itself.</param>
        /// <returns>True if conversion is allowed, false otherwise.</returns>
        public virtual bool IsConversionAllowed(UnitMeasure unitMeasure)
        {
            // The default conversion rule, only allows conversions between unit measures of the same group
            return this.m_group == unitMeasure.m_group;
        }
        /// <summary>
        /// Converts a value specified in the current unit measure to the SI unit measure for that unit.
        /// </summary>
        /// <param name="value">The value in the current unit measure.</param>
        /// <returns>The value of the unit in the SI unit measure.</returns>
        public virtual double ConvertToSI(double value)
        {
            // The conversion functions are never null, because the constructor substitutes the
            // identity function. Units built with null functions, such as Linear, therefore
            // convert one to one.
            return this.m_convertToSiFunction.Invoke(value);
        }
        /// <summary>
        /// Converts a value specified in the SI to the current unit measure.
        /// </summary>
        /// <param name="value">The value in the SI unit measure.</param>
        /// <returns>The value of the unit in the current unit measure.</returns>
        public virtual double ConvertFromSI(double value)
        {
            // This returns the value in this unit from a value in the group's SI unit.
            return this.m_convertFromSiFunction.Invoke(value);
        }
        /// <summary>
        /// Retrieves the unit measure default symbol.
        /// </summary>
        /// <returns>Returns the symbol of the default unit measure.</returns>
        public override string ToString()
        {
            return this.DefaultSymbol;
        }
        #endregion
    }
}

using System.Collections.Generic;

namespace DalroVio.Globalization;

/// <summary>
/// The physical quantity a unit measure belongs to; only units of the same group convert into
/// each other. Each unit adds itself to its group when it is created.
/// </summary>
public sealed class UnitMeasureGroup
{
    private readonly List<UnitMeasure> m_unitMeasures = new();

    public static UnitMeasureGroup AmountOfSubstance { get; } = new("Amount of substance");
    public static UnitMeasureGroup Area { get; } = new("Area");
    public static UnitMeasureGroup Dimensionless { get; } = new("Dimensionless");
    public static UnitMeasureGroup ElectricCurrent { get; } = new("Electric current");
    public static UnitMeasureGroup ElectricalCapacitance { get; } = new("Electrical capacitance");
    public static UnitMeasureGroup ElectricalImpedance { get; } = new("Electrical impedance");
    public static UnitMeasureGroup ElectricalInductance { get; } = new("Electrical inductance");
    public static UnitMeasureGroup ElectricalPotentialDifference { get; } = new("Electrical potential difference");
    public static UnitMeasureGroup ElectricalResistance { get; } = new("Electrical resistance");
    public static UnitMeasureGroup Frequency { get; } = new("Frequency");
    public static UnitMeasureGroup GainPerOctave { get; } = new("Gain per octave");
    public static UnitMeasureGroup InformationStorage { get; } = new("Information storage");
    public static UnitMeasureGroup Length { get; } = new("Length");
    public static UnitMeasureGroup LuminousIntensity { get; } = new("Luminous intensity");
    public static UnitMeasureGroup Mass { get; } = new("Mass");
    public static UnitMeasureGroup PlanarAngle { get; } = new("Planar angle");
    public static UnitMeasureGroup Power { get; } = new("Power");
    public static UnitMeasureGroup Pressure { get; } = new("Pressure");
    public static UnitMeasureGroup ThermodynamicTemperature { get; } = new("Thermodynamic temperature");
    public static UnitMeasureGroup Time { get; } = new("Time");
    public static UnitMeasureGroup Velocity { get; } = new("Velocity");

    public string Name { get; }

    /// <summary>
    /// Gets the units created in this group, in creation order.
    /// </summary>
    public IEnumerable<UnitMeasure> UnitMeasures => m_unitMeasures.AsReadOnly();

    private UnitMeasureGroup(string name)
    {
        Name = name;
    }

    internal void AddUnitMeasure(UnitMeasure unitMeasure) => m_unitMeasures.Add(unitMeasure);

    public override string ToString() => Name;
}

using DalroVio.Globalization;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Generic;

namespace DalroVio.Audio.Components.Details;

/// <summary>
/// Represents a changeable state of a numerical audio component, which is compatible with being converted to a float lossless manner.
/// <para>The value is strictly bounded by a minimum and a maximum (inclusively), with a by-step change mechanism, and is by default always coerced within those bounds.</para>
/// </summary>
public class FloatCompatibleNumericalChangeableStateDetails : NumericalChangeableStateDetails
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// </summary>
    /// <param name="descriptor">The descriptor of this state.</param>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="minimum">The minimum assignable value represented by this changeable state details.</param>
    /// <param name="maximum">The maximum assignable value represented by this changeable state details.</param>
    /// <param name="smallChange">The minimum assignable step value, when doing small changes to this changeable state details value (such as pressing an arrow key).</param>
    /// <param name="largeChange">The minimum assignable step value, when doing large changes to this changeable state details value (such as a mouse wheel turn, or scrolling).</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, double minimum, double maximum, double smallChange, double largeChange, UnitMeasure unitMeasure)
        : base(descriptor, (float)defaultValue, new FloatCompatibleDoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// </summary>
    /// <param name="descriptor">The descriptor of this state.</param>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="minimum">The minimum assignable value represented by this changeable state details.</param>
    /// <param name="maximum">The maximum assignable value represented by this changeable state details.</param>
    /// <param name="smallChange">The minimum assignable step value, when doing small changes to this changeable state details value (such as pressing an arrow key).</param>
    /// <param name="largeChange">The minimum assignable step value, when doing large changes to this changeable state details value (such as a mouse wheel turn, or scrolling).</param>
    /// <param name="changer">The <seealso cref="ValueChanger{T}"/> applied to this changeable state details.</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, double minimum, double maximum, double smallChange, double largeChange, ValueChanger<double> changer, UnitMeasure unitMeasure)
        : base(descriptor, (float)defaultValue, new FloatCompatibleDoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), changer, unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// </summary>
    /// <param name="descriptor">The descriptor of this state.</param>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="coercer">The <seealso cref="DoubleChangeableValueCoercer"/> which will provide the coercion mechanisms.</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, FloatCompatibleDoubleChangeableValueCoercer coercer, UnitMeasure unitMeasure)
        : base(descriptor, (float)defaultValue, coercer, unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// </summary>
    /// <param name="descriptor">The descriptor of this state.</param>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="coercer">The <seealso cref="DoubleChangeableValueCoercer"/> which will provide the coercion mechanisms.</param>
    /// <param name="changer">The <seealso cref="ValueChanger{T}"/> applied to this changeable state details.</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(NumericalStateDescriptor descriptor, double defaultValue, FloatCompatibleDoubleChangeableValueCoercer coercer, ValueChanger<double> changer, UnitMeasure unitMeasure)
        : base(descriptor, (float)defaultValue, coercer, changer, unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// <para>The <seealso cref="StateDetails{T}.DescriptionDetails"/> are not included in this constructor, and must be assigned afterwards, before the state details get pushed to the shared state pool.</para>
    /// </summary>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="minimum">The minimum assignable value represented by this changeable state details.</param>
    /// <param name="maximum">The maximum assignable value represented by this changeable state details.</param>
    /// <param name="smallChange">The minimum assignable step value, when doing small changes to this changeable state details value (such as pressing an arrow key).</param>
    /// <param name="largeChange">The minimum assignable step value, when doing large changes to this changeable state details value (such as a mouse wheel turn, or scrolling).</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(double defaultValue, double minimum, double maximum, double smallChange, double largeChange, UnitMeasure unitMeasure)
        : base((float)defaultValue, new FloatCompatibleDoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// <para>The <seealso cref="StateDetails{T}.DescriptionDetails"/> are not included in this constructor, and must be assigned afterwards, before the state details get pushed to the shared state pool.</para>
    /// </summary>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="minimum">The minimum assignable value represented by this changeable state details.</param>
    /// <param name="maximum">The maximum assignable value represented by this changeable state details.</param>
    /// <param name="smallChange">The minimum assignable step value, when doing small changes to this changeable state details value (such as pressing an arrow key).</param>
    /// <param name="largeChange">The minimum assignable step value, when doing large changes to this changeable state details value (such as a mouse wheel turn, or scrolling).</param>
    /// <param name="changer">The <seealso cref="ValueChanger{T}"/> applied to this changeable state details.</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(double defaultValue, double minimum, double maximum, double smallChange, double largeChange, ValueChanger<double> changer, UnitMeasure unitMeasure)
        : base((float)defaultValue, new FloatCompatibleDoubleChangeableValueCoercer(minimum, maximum, smallChange, largeChange), changer, unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// <para>The <seealso cref="StateDetails{T}.DescriptionDetails"/> are not included in this constructor, and must be assigned afterwards, before the state details get pushed to the shared state pool.</para>
    /// </summary>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="coercer">The <seealso cref="DoubleChangeableValueCoercer"/> which will provide the coercion mechanisms.</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(double defaultValue, FloatCompatibleDoubleChangeableValueCoercer coercer, UnitMeasure unitMeasure)
        : base((float)defaultValue, coercer, unitMeasure) { }

    /// <summary>
    /// Initializes a new instance of a changeable numerical state, which will use the f2f property programming pattern internally.
    /// <para>The <seealso cref="StateDetails{T}.DescriptionDetails"/> are not included in this constructor, and must be assigned afterwards, before the state details get pushed to the shared state pool.</para>
    /// </summary>
    /// <param name="defaultValue">The default value represented by this changeable state details.</param>
    /// <param name="coercer">The <seealso cref="DoubleChangeableValueCoercer"/> which will provide the coercion mechanisms.</param>
    /// <param name="changer">The <seealso cref="ValueChanger{T}"/> applied to this changeable state details.</param>
    /// <param name="unitMeasure">The <seealso cref="UnitMeasure"/> represented by this changeable state details.</param>
    public FloatCompatibleNumericalChangeableStateDetails(double defaultValue, FloatCompatibleDoubleChangeableValueCoercer coercer, ValueChanger<double> changer, UnitMeasure unitMeasure)
        : base((float)defaultValue, coercer, changer, unitMeasure) { }

    #endregion
}

using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Windows.Markup;

/// <summary>
/// A binding. You may need this because the <see cref="Binding.Mode"/>
/// property cannot be edited in a markup extension
/// </summary>
public class OneWayExtension : Binding
{

    /// <inheritdoc />
    public new BindingMode Mode => base.Mode;

    /// <summary>
    /// Source is set after the parameterless constructor has already fixed Mode to OneWay.
    /// </summary>
    public OneWayExtension(object source) : this() => Source = source;
    /// <summary>
    /// The hiding read-only Mode stops markup from changing the mode.
    /// </summary>
    public OneWayExtension() : base() => base.Mode = BindingMode.OneWay;


}

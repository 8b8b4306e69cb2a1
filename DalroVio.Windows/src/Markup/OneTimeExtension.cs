using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Windows.Markup;

/// <summary>
/// A binding that is evaluated once
/// </summary>
public class OneTimeExtension : Binding
{
    /// <summary>
    /// Read only property exposing the <see cref="Binding.Mode"/> is OneTime.
    /// </summary>
    public new BindingMode Mode => base.Mode;

    /// <summary>
    /// inherits from <see cref="Binding"/>
    /// </summary>
    /// <param name="source">The constant value of the binding</param>
    public OneTimeExtension(object source) : this() => Source = source;

    /// <inheritdoc />
    public OneTimeExtension() : base() => base.Mode = BindingMode.OneTime;

}

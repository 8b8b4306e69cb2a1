using System;
using System.Windows.Markup;

namespace DalroVio.Windows.Markup;

/// <summary>
/// An extension to use among supported platforms: Windows/macOS/Linux.
/// Use <paramref name="Default"/> property to set the default value to fall back to if the
/// platform is not blatantly set through the other properties
/// </summary>
public class SystemDependant : MarkupExtension
{
    /// <summary>The default value: make explicit if you use the property or the string constructor</summary>
    public object? Default { get; set; }

    /// <summary>Whether the app runs or not on Windows: <seealso cref="OperatingSystem.IsWindows"/></summary>
    public static bool IsWindows => OperatingSystem.IsWindows();
    /// <summary>Whether the app runs or not on Mac OS: <seealso cref="OperatingSystem.IsMacOS"/></summary>
    public static bool IsMacOS => OperatingSystem.IsMacOS();
    /// <summary>Whether the app runs or not on Linux: <seealso cref="OperatingSystem.IsLinux"/></summary>
    public static bool IsLinux => OperatingSystem.IsLinux();

    /// <summary>Value to return when the app runs on Linx</summary>
    public object? Linux { get; set; }
    /// <summary>Value to return when the app runs on Mac OS</summary>
    public object? MacOS { get; set; }
    /// <summary>Value to return when the app runs on Windows</summary>
    public object? Windows { get; set; }

    /// <summary>
    /// Needed by the markup parser when only named properties are set.
    /// </summary>
    public SystemDependant()
    {
    }

    /// <summary>
    /// Lets markup give the fallback positionally, as in {SystemDependant SomeValue}.
    /// </summary>
    public SystemDependant(object defaultValue)
    {
        Default = defaultValue;
    }

    /// <summary>
    /// The first matching platform wins; an unset value for that platform falls back to Default,
    /// and an unlisted platform always gets Default.
    /// </summary>
    public override object? ProvideValue(IServiceProvider serviceProvider) =>
        IsWindows ? Windows ?? Default :
        IsMacOS ? MacOS ?? Default :
        IsLinux ? Linux ?? Default :
        Default;
}

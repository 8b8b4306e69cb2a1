/*
 * Declares a factory delegate that returns IProjectProperties, with nullable annotations enabled.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.Windows;
using Caliburn.Micro;

namespace Armonia.UI
{
    /// <summary>
    /// Takes no arguments, and the nullable context marks its result as non-nullable.
    /// </summary>
    public delegate IProjectProperties CreateProjectProperties();
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Armonia.Workspace.Common.Extensions;
using Caliburn.Micro;

namespace DalroVio.Audio.Extensions.OperatorView.Commands
{
    /// <summary>
    /// Routed commands of the operator view, owned by UIElement so that any element in the tree can
    /// bind handlers.
    /// </summary>
    public static class UICommands
    {
        /// <summary>
        /// Adds a tool to the operator view; the parameter is the tool's view model type.
        /// </summary>
        public static readonly RoutedCommand AddCustomTool = new RoutedCommand("AddCustomTool", typeof(UIElement));

        /// <summary>
        /// True when the view model behind the element is the active screen, so only the operator
        /// view in use takes the tools added from the toolbox.
        /// </summary>
        public static bool IsCurrentlyActive(FrameworkElement element)
        {
            return element?.DataContext is IActivate activate && activate.IsActive;
        }

        /// <summary>
        /// Returns the first type implementing the generic interface closed over closureType, or null.
        /// </summary>
        public static Type FindTypeImplementingAGenericInterfaceClosure(IEnumerable<Type> typeList, Type genericInterfaceType, Type closureType)
        {
            return typeList.FindTypeImplementingAGenericInterfaceClosure(genericInterfaceType, closureType);
        }
    }
}

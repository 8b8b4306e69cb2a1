/*
 * Builds one properties panel for a set of selected tools, showing only the property interfaces
 * that every selected tool implements. When the type is first used, it scans the executing
 * assembly and maps each type assignable to GenericTool, other than GenericTool itself, to a
 * function that returns the IAmToolProperty-derived interfaces that type implements.
 * PrepareToolProperties intersects those lists across the tools and orders the remaining
 * interfaces by PriorityAttribute. For each one it resolves a configuration object and a display
 * element through IoC, links them through DataContext, and adds the display to the ToolProperties
 * view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Commands;
using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using ToolPropertiesVm = DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties.ToolProperties;
// ReSharper disable MemberCanBePrivate.Global


namespace DalroVio.Audio.Extensions.OperatorView
{
    public static class CommonToolsPropertiesFactory
    {
        /// <summary>
        /// Keyed by the runtime tool type. Each function ignores its GenericTool argument, so every
        /// instance of a type gets the same list. A tool whose type is not a key makes the lookups
        /// in PrepareToolProperties throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Type, Func<GenericTool, IList<Type>>> _toolPropertiesDictionary;

        static CommonToolsPropertiesFactory()
        {
            _toolPropertiesDictionary = new Dictionary<Type, Func<GenericTool, IList<Type>>>();
            var types = Assembly.GetExecutingAssembly().GetTypes();
            var toolTypes = types.Where(t => t != typeof(GenericTool) && typeof(GenericTool).IsAssignableFrom(t));
            // Only interfaces derived from IAmToolProperty count, not the marker interface itself.
            // The query is deferred, so it is re-run over the type array each time a function is
            // called.
            var allProps = types.Where(t =>
                t.IsInterface && t != typeof(IAmToolProperty) && typeof(IAmToolProperty).IsAssignableFrom(t));
            foreach (var tool in toolTypes)
            {
                // The lambda captures the loop variable tool. A C# foreach gives each iteration
                // its own variable, so each entry tests its own type.
                _toolPropertiesDictionary[tool] = genericTool =>
                {
                    var properties = new List<Type>();
                    foreach (var p in allProps)
                    {
                        if (p.IsAssignableFrom(tool)) properties.Add(p);
                    }
                    return properties;
                };
            }
        }

        public static UIElement PrepareToolProperties(IEnumerable<GenericTool> tools)
        {
            // Materializes the input once, because it is enumerated several times and later handed
            // to SelectedTools. ToDictionary throws if the same tool instance appears twice.
            var toolsList = tools as IList<GenericTool> ?? tools.ToList();
            //Find commonProperties
            var properties =
                   toolsList.ToDictionary(
                           genericTool => genericTool,
                           genericTool => _toolPropertiesDictionary[genericTool.GetType()](genericTool))
                       .SelectMany(s => s.Value)
                       .Distinct().ToList();

            //Remove not present everywhere
            var propToremove = new List<Type>();
            // Keeps the intersection by dropping any property that some tool lacks. For example,
            // tools with {P1,P2} and {P2,P3} give the union {P1,P2,P3}, and only P2 survives. An
            // empty tool list gives an empty union and an empty panel.
            foreach (var type in properties)
            {
                var remove = false;
                foreach (var tool in toolsList)
                {
                    if (!_toolPropertiesDictionary[tool.GetType()](tool).Contains(type))
                    {
                        remove = true;
                    }
                }
                if(remove)
                    propToremove.Add(type);
                
            }
            properties.RemoveAll(r=> propToremove.Contains(r));

            var propertiesView = IoC.Get<ToolProperties>();
            var propertiesViewModel = IoC.Get<ToolPropertiesVm>();
            // Clears entries left on this view model by an earlier call before it is refilled.
            propertiesViewModel.Properties.Clear();
            propertiesView.DataContext = propertiesViewModel;

            var assembly = Assembly.GetExecutingAssembly();
            var assemblyTypes = assembly.GetTypes();
            // Sorts by ascending Priority. First() requires every surviving interface to carry
            // PriorityAttribute, otherwise it throws InvalidOperationException.
            foreach (var pType in properties.OrderBy(o=> TypeDescriptor.GetAttributes(o).OfType<PriorityAttribute>().First().Priority).ToList())
            {
                // A property interface with no IConfigure<> or IDisplayConfiguration<>
                // implementation in the assembly is skipped without notice.
                var configType = UICommands.FindTypeImplementingAGenericInterfaceClosure(assemblyTypes, typeof(IConfigure<>), pType);
                if (configType == null)
                    continue;
                var displayType = UICommands.FindTypeImplementingAGenericInterfaceClosure(assemblyTypes, typeof(IDisplayConfiguration<>), pType);
                if (displayType == null)
                    continue;
                var configInstance = IoC.GetInstance(configType, null);
                var displayInstance = IoC.GetInstance(displayType, null);
                // Setting SelectedTools runs Setup, so the configuration object starts from the
                // full selection before it is bound to its display.
                if (typeof(GenericToolProperties).IsAssignableFrom(configType))
                    ((GenericToolProperties)configInstance).SelectedTools = toolsList;
                // A display type that is not a FrameworkElement is resolved but never added to the
                // panel.
                if (typeof(FrameworkElement).IsAssignableFrom(displayType))
                {
                    ((FrameworkElement)displayInstance).DataContext = configInstance;
                    propertiesViewModel.Properties.Add((FrameworkElement)displayInstance);
                }
            }
            return propertiesView;
        }
    }
}

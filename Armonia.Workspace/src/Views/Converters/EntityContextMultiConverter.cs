/*
 * Pairs an entity with workspace state in an EntityContext for binding. When the second value is
 * one BaseWorkspaceState the result is a single context. When it is a collection of states the
 * result is a list with one context per state. ConvertBack splits a single context back into its
 * entity and state, in the same order as the inputs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class EntityContextMultiConverter : IMultiValueConverter
    {
        public static EntityContextMultiConverter Default { get { return Instancer._Instance; } }

        private EntityContextMultiConverter()
        {
        }

        /// <summary>
        /// Entity Context ConverterToMulti
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the entity and the state source are needed; any other count leaves the target
            // unchanged.
            if (values == null || values.Length != 2) return Binding.DoNothing;

            var entityObject = values[0]; if (entityObject == null) return Binding.DoNothing;

            // contextualize object on a specific workspace state
            if (values[1] is BaseWorkspaceState) return new EntityContext(entityObject, values[1] as BaseWorkspaceState);

            // or retrieve all workspace state of the current workspace
            IEnumerable<BaseWorkspaceState> workspaceStates = values[1] as IEnumerable<BaseWorkspaceState>; if (workspaceStates == null) return Binding.DoNothing;

            // ToList creates every context at once, in the order of the states; an empty state
            // collection gives an empty list.
            return workspaceStates.Select(x => new EntityContext(entityObject, x)).ToList();
        }

        /// <summary>
        /// Entity Context ConvertBack
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            EntityContext entityContext = value as EntityContext;
            // Element order matches the MultiBinding inputs: entity first, workspace state second.
            if (entityContext != null) return new object[] { entityContext.Entity, entityContext.WorkspaceState };

            // Any value that is not an EntityContext gives null.
            return null;
        }

        /// <summary>
        /// Used to prepared object for XAML markup
        /// </summary>
        private static class Instancer
        {
            internal static readonly EntityContextMultiConverter _Instance = new EntityContextMultiConverter();
        }
    }
}

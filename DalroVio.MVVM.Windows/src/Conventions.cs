/*
 * Registers a Caliburn.Micro convention for ListBox that binds ItemsSource, then wires selection
 * according to the selection mode. Single selection binds SelectedItem through the standard
 * helper. Other modes get a SelectionChanged trigger that keeps a matching view-model property in
 * sync.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caliburn.Micro;
using Microsoft.Xaml.Behaviors;

namespace DalroVio.MVVM.Windows
{
    public static class Conventions
    {
        public static void Apply()
        {
            ConventionManager
                .AddElementConvention<ListBox>
                (ItemsControl.ItemsSourceProperty, "DataContext", "Loaded")
                .ApplyBinding = (viewModelType, path, property, element, convention) =>
                {
                    // Selection and the item template are configured only when the items binding
                    // was set; otherwise the convention returns false and leaves the element
                    // untouched.
                    if (ConventionManager.SetBinding(viewModelType, path, property, element, convention))
                    {
                        if (((ListBox) element).SelectionMode == SelectionMode.Single)
                        {
                            ConventionManager.ConfigureSelectedItem(element, Selector.SelectedItemProperty, viewModelType, path);
                        }
                        else
                        {
                            ConfigureSelectedItems(element, viewModelType, path);
                        }
                        
                        ConventionManager.ApplyItemTemplate((ItemsControl)element, property);
            
                        return true;
                    }

                    return false;
                };
        }

        public static void ConfigureSelectedItems(FrameworkElement element, Type viewModelType, string path)
        {
            // Uses the last path segment, or the whole path if there is no dot. For Order.Lines it
            // tries ActiveLines, SelectedLines, then CurrentLines on the view-model type, taking
            // the first whose type SynchronizeSelection supports.
            var lastDot = path.LastIndexOf('.') + 1;
            var itemsName = path.Substring(lastDot);

            foreach (var potentialName in DerivePotentialSelectionNames(itemsName))
            {
                var property = viewModelType.GetPropertyCaseInsensitive(potentialName);
                if (property == null || !SynchronizeSelection.IsSupported(property.PropertyType))
                {
                    continue;
                }

                // Replace swaps every occurrence of the item name, so Order.Lines becomes
                // Order.SelectedLines; the trigger path is then prefixed with DataContext.
                var selectionPath = path.Replace(itemsName, potentialName);

                Microsoft.Xaml.Behaviors.TriggerCollection triggers = Interaction.GetTriggers(element);
                Microsoft.Xaml.Behaviors.EventTrigger trigger = new Microsoft.Xaml.Behaviors.EventTrigger("SelectionChanged");
                trigger.Actions.Add(new SynchronizeSelection
                    {
                        Path = new PropertyPath(string.Format("DataContext.{0}", selectionPath))
                    });

                triggers.Add(trigger);

                LogManager.GetLog(typeof(Conventions)).Info("SelectedItems convention applied to {0}.", element.Name);

                // Stopping at the first match means at most one trigger is added per element.
                break;
            }
        }

        private static IEnumerable<string> DerivePotentialSelectionNames(string name)
        {
            return new[] { "Active" + name, "Selected" + name, "Current" + name };
        }
    }
}

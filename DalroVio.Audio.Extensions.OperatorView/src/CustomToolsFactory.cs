/*
 * Keeps a static map from a tool view-model type to a factory that builds its view; Register fills
 * it, and CreateNew runs the factory on the UI thread and returns the view with its DataContext as
 * GenericTool.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;

namespace DalroVio.Audio.Extensions.OperatorView
{
    public class CustomToolsFactory
    {
        private static readonly Dictionary<Type, Func<FrameworkElement>> _ditc = new Dictionary<Type, Func<FrameworkElement>>();

        public static (FrameworkElement, GenericTool) CreateNew(Type type)
        {
            FrameworkElement element = null;
            GenericTool tool = null;

            Execute.OnUIThread(() => 
            {
                // An unregistered type makes the dictionary indexer throw KeyNotFoundException.
                element = _ditc[type]();
                // tool is null when the DataContext is not a GenericTool.
                tool = element.DataContext as GenericTool;
            });

            return (element, tool);
        }

        public static void Register<T>(Func<FrameworkElement> func)
        {
            // A second registration for the same type replaces the first factory.
            _ditc[typeof(T)] = func;
        }

        public static void RegisterGenericTool<TV, TVM>()
            where TV : FrameworkElement
            where TVM : GenericTool
        {
            Register<TVM>(() =>
            {
                TV view = IoC.Get<TV>();
                // Each call resolves both the view and the view model from the IoC container.
                view.DataContext = IoC.Get<TVM>();

                return view;
            });
        }
    }
}

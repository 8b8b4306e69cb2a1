// Stand-in for Caliburn.Micro's ViewLocator (old synchronous API): finds the view of a view model by
// name ("...ViewModel" -> "...View", "...View.Context" with a context) in the AssemblySource.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    public static class ViewLocator
    {
        public static Func<Type, DependencyObject, object, Type> LocateTypeForModelType = (modelType, displayLocation, context) =>
        {
            var viewTypeName = modelType.FullName ?? modelType.Name;
            var tick = viewTypeName.IndexOf('`');
            if (tick >= 0)
                viewTypeName = viewTypeName.Substring(0, tick);
            viewTypeName = viewTypeName.Replace("ViewModel", "View");
            if (context != null)
            {
                if (viewTypeName.EndsWith("View"))
                    viewTypeName = viewTypeName.Substring(0, viewTypeName.Length - 4);
                viewTypeName = viewTypeName + "." + context;
            }

            return AssemblySource.Instance
                .SelectMany(assembly => assembly.GetExportedTypes())
                .FirstOrDefault(type => type.FullName == viewTypeName);
        };

        public static Func<Type, DependencyObject, object, UIElement> LocateForModelType = (modelType, displayLocation, context) =>
        {
            var viewType = LocateTypeForModelType(modelType, displayLocation, context);
            if (viewType == null)
                return new TextBlock { Text = string.Format("Cannot find view for {0}.", modelType) };

            var view = (UIElement)Activator.CreateInstance(viewType);
            // As Caliburn does: the view's markup is loaded here for views whose constructor does not call
            // InitializeComponent (the generated method returns at once when the markup is already loaded).
            viewType.GetMethod("InitializeComponent", Type.EmptyTypes)?.Invoke(view, null);
            return view;
        };

        /// <summary>
        /// A view model that already has a view for the context (and that view is not shown in a
        /// window) gets the same view back.
        /// </summary>
        public static Func<object, DependencyObject, object, UIElement> LocateForModel = (model, displayLocation, context) =>
        {
            if (model is IViewAware viewAware && viewAware.GetView(context) is UIElement view)
            {
                if (!(view is Window) && !(view is FrameworkElement element && element.Parent != null))
                    return view;
            }

            return LocateForModelType(model.GetType(), displayLocation, context);
        };
    }
}

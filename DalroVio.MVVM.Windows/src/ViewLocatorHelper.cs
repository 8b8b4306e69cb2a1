/*
 * Replaces Caliburn.Micro's view lookup with one that finds view types by full name in a table of
 * exported types, and falls back to the locator that was in place before. InitializeViewLocator
 * fills the table from AssemblySource.Instance and subscribes to its changes. Later additions
 * extend the table, while removals or resets rebuild it. It then installs the new lookup, which
 * walks the model type's base chain until a candidate name or the previous locator yields a view.
 */
using Caliburn.Micro;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace DalroVio.MVVM.Windows;

public static class ViewLocatorHelper
{
    private static readonly object m_locker = new object();
    private static bool m_initialized = false;
    /// <summary>
    /// Maps each exported type's full name to the type; it stays null until InitializeViewLocator
    /// runs, and addViewTypes adds nothing while it is null.
    /// </summary>
    private static Dictionary<string, Type> m_viewTypesInstances;
    static void Instance_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
        switch (e.Action) {
            case NotifyCollectionChangedAction.Replace:
            case NotifyCollectionChangedAction.Move:
                return;
            case NotifyCollectionChangedAction.Add:
                if (e.NewItems == null) return;
                var assemblies = e.NewItems.OfType<Assembly>();
                addViewTypes(getTypes(assemblies));
                return;
            case NotifyCollectionChangedAction.Remove:
            case NotifyCollectionChangedAction.Reset:
                // A removal event cannot tell which types left, so the table is rebuilt from
                // whatever assemblies the source holds now.
                m_viewTypesInstances = new Dictionary<string, Type>();
                addViewDefaultTypes();
                return;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private static void addViewDefaultTypes()
    {
        addViewTypes(getTypes(AssemblySource.Instance));
    }
    private static void addViewTypes(IEnumerable<Type> types)
    {
        if (m_viewTypesInstances == null) 
            return;
        foreach (var type in types)
        {
            var name = type.FullName;
            // Types without a full name are skipped, and on a duplicate name the type added first
            // is kept.
            if (name != null && !m_viewTypesInstances.ContainsKey(name))
                m_viewTypesInstances.Add(name, type);
        }
    }
    private static IEnumerable<Type> getTypes(IEnumerable<Assembly> assemblyList) => assemblyList
        .SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => type);

    public static void InitializeViewLocator() {
        lock (m_locker) 
        { 
            if (m_initialized) 
                return;
            m_initialized = true;
        }

        // Captured before replacement so the new lookup can still defer to the earlier locator.
        var suggestLocation = ViewLocator.LocateTypeForModelType;
        m_viewTypesInstances = new Dictionary<string, Type>();
        addViewDefaultTypes();

        AssemblySource.Instance.CollectionChanged += Instance_CollectionChanged;
        ViewLocator.LocateTypeForModelType = (modelType, displayLocation, context) => {
            Type viewType;

            Type currentModelTypeToTest = modelType;
            do
            {
                // Every occurrence is replaced, so App.ViewModels.MainViewModel becomes
                // App.Views.MainView; text from the first backtick on, as in generic names, is
                // then cut off.
                var viewNameSuffix = (currentModelTypeToTest.FullName ?? string.Empty).Replace("ViewModel", "View");
                var indexOf1 = viewNameSuffix.IndexOf('`');
                var viewTypeName = viewNameSuffix.Substring(0, indexOf1 < 0 ? viewNameSuffix.Length : indexOf1);
                var contextViewTypeName = viewTypeName;

                if (context != null)
                {
                    var indexOf = contextViewTypeName.LastIndexOf('.');
                    if (indexOf < 0)
                        indexOf = 0;
                    // The context becomes a namespace segment before the simple name:
                    // App.Views.MainView with context Edit gives App.Views.Edit.MainView.
                    contextViewTypeName = contextViewTypeName[..indexOf] + $".{context}" + contextViewTypeName[indexOf..];
                }
                var locatorResult = m_viewTypesInstances.TryGetValue(contextViewTypeName, out viewType);
                if (!locatorResult) {
                    // Next the context is tried as a trailing segment (App.Views.MainView.Edit),
                    // then the previous locator for this exact type.
                    if (context == null || m_viewTypesInstances.TryGetValue(viewTypeName + $".{context}", out viewType) == false) {
                        viewType = suggestLocation(currentModelTypeToTest, displayLocation, context);
                    }
                }
                // Moving to the base type lets a view named after a parent view model serve a
                // derived one.
                currentModelTypeToTest = currentModelTypeToTest.BaseType;
            }
            while (viewType == null && currentModelTypeToTest != null);

            return viewType;
        };
    }
}

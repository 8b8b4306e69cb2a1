/*
 * Keeps a grid column's header in step with its Title. Setting the attached PropagateTitleChanges
 * flag to true installs a generated TitleTemplate and subscribes to Title changes, so each change
 * rebuilds that template. Setting it back to false unsubscribes and clears the template. The
 * shared descriptor is the only state and serves every column.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls;

namespace DalroVio.XceedEx
{
    public static class ColumnEx
    {
        public static readonly DependencyProperty PropagateTitleChangesProperty
            = DependencyProperty.RegisterAttached("PropagateTitleChanges", typeof(bool), typeof(ColumnEx),
            new FrameworkPropertyMetadata(false, OnPropagateTitleChangesChanged));

        /// <summary>
        /// One descriptor watches Title on any ColumnBase and keeps the handlers per column
        /// instance.
        /// </summary>
        private static readonly DependencyPropertyDescriptor m_Descriptor
            = DependencyPropertyDescriptor.FromProperty(Xceed.Wpf.DataGrid.ColumnBase.TitleProperty, typeof(Xceed.Wpf.DataGrid.ColumnBase));// "Title"
        
        [AttachedPropertyBrowsableForType(typeof(ColumnBase))]
        public static bool GetPropagateTitleChanges(ColumnBase obj)
        {
            return (bool)obj.GetValue(PropagateTitleChangesProperty);
        }

        public static void SetPropagateTitleChanges(ColumnBase obj, bool value)
        {
            obj.SetValue(PropagateTitleChangesProperty, value);
        }

        private static void OnPropagateTitleChangesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var column = (ColumnBase)obj;
            // The callback runs only when the value changes, so setting true twice adds one
            // handler. The template is built first so the header is right even if Title never
            // changes.
            if ((bool)e.NewValue)
            {
                ApplyTitleTemplate(column);
                m_Descriptor.AddValueChanged(column, OnTitlePropertyChanged);
            }
            else
            {
                m_Descriptor.RemoveValueChanged(column, OnTitlePropertyChanged);
                obj.ClearValue(Xceed.Wpf.DataGrid.ColumnBase.TitleTemplateProperty);
            }
        }

        private static void OnTitlePropertyChanged(object sender, EventArgs e)
        {
            ApplyTitleTemplate((ColumnBase)sender);
        }
        
        private static void ApplyTitleTemplate(ColumnBase column)
        {
            var template = new DataTemplate();
            var tb = new FrameworkElementFactory(typeof(ContentControl));
            // If Title is set through a binding, the header's ContentControl reuses that same
            // binding. GetBindingBase returns null otherwise, and the fallback binds one way to
            // the column's Title with the column as source.
            tb.SetBinding(ContentControl.ContentProperty,
                BindingOperations.GetBindingBase(column, Xceed.Wpf.DataGrid.ColumnBase.TitleProperty) ??
                   new Binding() { Path = new PropertyPath(Xceed.Wpf.DataGrid.ColumnBase.TitleProperty), Source = column, Mode = BindingMode.OneWay });
            template.VisualTree = tb;

            column.TitleTemplate = template;
        }
    }
}

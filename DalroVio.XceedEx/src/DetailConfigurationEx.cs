/*
 * Does the same as ColumnEx, but for a DetailConfiguration's Title. Turning the attached
 * PropagateTitleChanges flag on builds a TitleTemplate whose ContentControl shows the Title, then
 * rebuilds it whenever Title changes. Turning the flag off stops listening and removes that local
 * template. Per-instance handler bookkeeping lives in the single static descriptor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Xceed.Wpf.DataGrid;

namespace DalroVio.XceedEx
{
    public static class DetailConfigurationEx
    {
        public static readonly DependencyProperty PropagateTitleChangesProperty
            = DependencyProperty.RegisterAttached("PropagateTitleChanges", typeof(bool), typeof(DetailConfigurationEx),
            new FrameworkPropertyMetadata(false, OnPropagateTitleChangesChanged));

        /// <summary>
        /// Tracks Title on every DetailConfiguration that turns the flag on, until the flag is
        /// turned off again.
        /// </summary>
        private static readonly DependencyPropertyDescriptor m_Descriptor
            = DependencyPropertyDescriptor.FromProperty(Xceed.Wpf.DataGrid.DetailConfiguration.TitleProperty, typeof(Xceed.Wpf.DataGrid.DetailConfiguration));// "Title"
        
        [AttachedPropertyBrowsableForType(typeof(DetailConfiguration))]
        public static bool GetPropagateTitleChanges(DetailConfiguration obj)
        {
            return (bool)obj.GetValue(PropagateTitleChangesProperty);
        }

        public static void SetPropagateTitleChanges(DetailConfiguration obj, bool value)
        {
            obj.SetValue(PropagateTitleChangesProperty, value);
        }

        private static void OnPropagateTitleChangesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var column = (DetailConfiguration)obj;
            // Property metadata calls this only on a real change, so no handler is added twice.
            // The template is applied before subscribing so the initial Title shows at once.
            if ((bool)e.NewValue)
            {
                ApplyTitleTemplate(column);
                m_Descriptor.AddValueChanged(column, OnTitlePropertyChanged);
            }
            else
            {
                m_Descriptor.RemoveValueChanged(column, OnTitlePropertyChanged);
                // ClearValue drops only the local TitleTemplate set by ApplyTitleTemplate, so a
                // template coming from a style takes effect again.
                obj.ClearValue(Xceed.Wpf.DataGrid.DetailConfiguration.TitleTemplateProperty);
            }
        }

        private static void OnTitlePropertyChanged(object sender, EventArgs e)
        {
            ApplyTitleTemplate((DetailConfiguration)sender);
        }
        
        private static void ApplyTitleTemplate(DetailConfiguration column)
        {
            var template = new DataTemplate();
            var tb = new FrameworkElementFactory(typeof(ContentControl));
            // A bound Title has its binding copied onto the ContentControl's Content. Otherwise
            // GetBindingBase yields null and a one-way binding to this configuration's Title is
            // used, with the configuration as source.
            tb.SetBinding(ContentControl.ContentProperty,
                BindingOperations.GetBindingBase(column, Xceed.Wpf.DataGrid.DetailConfiguration.TitleProperty) ??
                   new Binding() { Path = new PropertyPath(Xceed.Wpf.DataGrid.DetailConfiguration.TitleProperty), Source = column, Mode = BindingMode.OneWay });
            template.VisualTree = tb;

            column.TitleTemplate = template;
        }
    }
}

/*
 * Watches one property of a DependencyObject by binding it one-way onto this object's own Value
 * dependency property, and raises ValueChanged whenever that bound value changes. A string path or
 * a DependencyProperty is only converted to a PropertyPath, and disposing removes the binding.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Events
{
    public sealed class PropertyChangeNotifier : DependencyObject, IDisposable
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(PropertyChangeNotifier),
                new FrameworkPropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Read through PropertySource, which returns null once the referenced object is gone or if
        /// reading the reference throws.
        /// </summary>
        private readonly WeakReference _propertySource;

        public event EventHandler ValueChanged;

        [System.ComponentModel.Description("Returns/sets the value of the property")]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Bindable(true)]
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public DependencyObject PropertySource
        {
            get
            {
                try
                {
                    return _propertySource.IsAlive ? _propertySource.Target as DependencyObject : null;
                }
                catch
                {
                    return null;
                }
            }
        }

        public PropertyChangeNotifier(DependencyObject propertySource, string path)
            : this(propertySource, new PropertyPath(path))
        {
        }

        public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property)
            : this(propertySource, new PropertyPath(property))
        {
        }

        public PropertyChangeNotifier(DependencyObject propertySource, PropertyPath property)
        {
            if (propertySource == null)
                throw new ArgumentNullException("propertySource");

            if (property == null)
                throw new ArgumentNullException("property");

            _propertySource = new WeakReference(propertySource);

            // No handler can be attached yet, so the value pulled in by this first binding raises
            // no event for subscribers.
            var binding = new Binding { Path = property, Mode = BindingMode.OneWay, Source = propertySource };
            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        /// <summary>
        /// Called by the property metadata when Value changes. It forwards to ValueChanged with
        /// empty args, so handlers read the new value from Value.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var notifier = (PropertyChangeNotifier)d;
            if (notifier.ValueChanged != null)
                notifier.ValueChanged(notifier, EventArgs.Empty);
        }

        public void Dispose()
        {
            // Value then reverts to its default of null, which can raise ValueChanged one last
            // time if it was not null.
            BindingOperations.ClearBinding(this, ValueProperty);
        }
    }
}

using System.Windows;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// One sub-view of <see cref="View.SubViewsProperty"/>: the view of <see cref="Model"/> (located
    /// and bound with <see cref="Context"/>) is put into the view's property at <see cref="Property"/>;
    /// <see cref="FallbackValue"/> goes there when there is no model or no view, and
    /// <see cref="UnInjectValue"/> when the sub-view is removed.
    /// </summary>
    public class SubView : Freezable
    {
        public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register("Property", typeof(PropertyPath), typeof(SubView), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(object), typeof(SubView), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ContextProperty = DependencyProperty.Register("Context", typeof(object), typeof(SubView), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty FallbackValueProperty = DependencyProperty.Register("FallbackValue", typeof(object), typeof(SubView), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty UnInjectValueProperty = DependencyProperty.Register("UnInjectValue", typeof(object), typeof(SubView), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Raised when one of the sub-view's own properties changes, so the view injects again.
        /// </summary>
        internal event DependencyPropertyChangedEventHandler ChangedInternal;

        public PropertyPath Property
        {
            get => (PropertyPath)GetValue(PropertyProperty);
            set => SetValue(PropertyProperty, value);
        }

        public object Model
        {
            get => GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public object Context
        {
            get => GetValue(ContextProperty);
            set => SetValue(ContextProperty, value);
        }

        public object FallbackValue
        {
            get => GetValue(FallbackValueProperty);
            set => SetValue(FallbackValueProperty, value);
        }

        public object UnInjectValue
        {
            get => GetValue(UnInjectValueProperty);
            set => SetValue(UnInjectValueProperty, value);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == PropertyProperty || e.Property == ModelProperty || e.Property == ContextProperty
                || e.Property == FallbackValueProperty || e.Property == UnInjectValueProperty)
            {
                ChangedInternal?.Invoke(this, e);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new SubView();
        }
    }
}

/*
 * Code-behind for a channel view that adds two bindable flags, IsLeftChannel and IsMinimized, both
 * false by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Rack.Views
{
    /// <summary>
    /// Interaction logic for EntityChannelWrapperView.xaml
    /// </summary>
    public partial class EntityChannelWrapperView : UserControl
    {
        /// <summary>
        /// Registering these as dependency properties lets XAML set and bind them like any other
        /// control property.
        /// </summary>
        public static readonly DependencyProperty IsLeftChannelProperty
            = DependencyProperty.Register("IsLeftChannel", typeof(bool), typeof(EntityChannelWrapperView), new FrameworkPropertyMetadata(false));

        public bool IsLeftChannel
        {
            get { return (bool)GetValue(IsLeftChannelProperty); }
            set { SetValue(IsLeftChannelProperty, value); }
        }

        public static readonly DependencyProperty IsMinimizedProperty
            = DependencyProperty.Register("IsMinimized", typeof(bool), typeof(EntityChannelWrapperView), new FrameworkPropertyMetadata(false));

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }


        public EntityChannelWrapperView()
        {
            InitializeComponent();


        }
    }
}

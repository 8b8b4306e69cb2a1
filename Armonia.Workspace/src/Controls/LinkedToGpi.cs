/*
 * A lookless control that holds one IGpi value in the Gpi dependency property, null by default.
 * Any change to that value invalidates its rendering, and its appearance comes from the default
 * style keyed by its own type.
 */
using DalroVio.Audio.Entities.GPI;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Controls
{
    public class LinkedToGpi : Control
    {
        public static readonly DependencyProperty GpiProperty;

        public IGpi Gpi
        {
            get { return (IGpi)GetValue(GpiProperty); }
            set { SetValue(GpiProperty, value); }
        }

        static LinkedToGpi()
        {
            GpiProperty = DependencyProperty.Register("Gpi", typeof(IGpi), typeof(LinkedToGpi), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LinkedToGpi), new FrameworkPropertyMetadata(typeof(LinkedToGpi)));
        }
    }
}

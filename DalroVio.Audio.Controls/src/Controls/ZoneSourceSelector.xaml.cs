/*
 * A WPF control that lets the user set a zone's active source from a flat drop-down, or clear it.
 * Both click handlers can first ask for confirmation in a message box from the window manager
 * resolved through IoC. They then close the enclosing FlatDropDownButton, find the zone, and
 * assign its ActiveSource on a background task, so the click handler does not wait for the change.
 * The source handler reaches the zone through the clicked element's Tag, which must be an
 * ItemsControl whose DataContext is the zone. The clear handler instead expects the clicked
 * element's own DataContext to be the zone.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Controls;
using DalroVio.Globalization;
using DalroVio.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using System.Linq;
using System.Threading.Tasks;
using DalroVio.Audio.Common.Windows.SourceEntities;

namespace DalroVio.Audio.Controls
{
    /// <summary>
    /// Interaction logic for ZoneSourceSelector.xaml
    /// </summary>
    public partial class ZoneSourceSelector
    {
        //--------------------------------------------------
        // Properties
        //--------------------------------------------------
        /// <summary>
        /// Sets if asking user confirmation before changing source
        /// </summary>
        public bool AskForConfirmation
        {
            // Backed by the dependency property, whose default is false, so no dialog appears
            // unless this is set.
            get { return (bool)GetValue(AskForConfirmationProperty); }
            set { SetValue(AskForConfirmationProperty, value); }
        }

        /// <summary>
        /// Dependency properties. Sets if asking user confirmation before changing source
        /// </summary>
        public static readonly DependencyProperty AskForConfirmationProperty =
            DependencyProperty.Register("AskForConfirmation", typeof(bool), typeof(ZoneSourceSelector), new PropertyMetadata(false));

        //--------------------------------------------------
        // Contructor
        //--------------------------------------------------
        public ZoneSourceSelector()
        {
            InitializeComponent();
        }

        //--------------------------------------------------
        // Events Handlers
        //--------------------------------------------------
        private void SelectSource_OnClick(object sender, RoutedEventArgs e)
        {
            // When AskForConfirmation is false, the short-circuit skips the dialog entirely.
            // Otherwise only OK continues, and Cancel is the preselected result.
            if (!AskForConfirmation
                || IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                LocalizationManager.GetResource<string>(AudioCommonTextKeys.ChangeSourceQuestion),
                LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmationRequired),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Warning, MessageBoxResult.Cancel, (object)null) == MessageBoxResult.OK)
            {
                FrameworkElement frame = sender as FrameworkElement;
                if (frame == null)
                    return;

                // The drop-down is closed before the Tag check, so it closes even when no zone is
                // found afterwards.
                closeFlatDropDownButton(frame);

                ItemsControl zoneContainer = frame.Tag as ItemsControl;
                if (zoneContainer == null)
                    return;

                // If the DataContext is not an ISourceEntity, this is null, and the zone's source
                // is then set to null, as in the clear handler.
                var sourceEntity = frame.DataContext as ISourceEntity;

                var data = zoneContainer.DataContext;

                // StartNew runs the assignment on a thread-pool task that is never awaited, so an
                // exception from the setter does not reach this handler.
                if (data is IZone zone)
                    Task.Factory.StartNew(() => zone.ActiveSource = sourceEntity);
            }
        }

        private void SelectSourceNone_OnClick(object sender, RoutedEventArgs e)
        {
            if (!AskForConfirmation
                || IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                LocalizationManager.GetResource<string>(AudioCommonTextKeys.ChangeSourceQuestion),
                LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmationRequired),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Warning, MessageBoxResult.Cancel, (object)null) == MessageBoxResult.OK)
            {
                FrameworkElement frame = sender as FrameworkElement;
                if (frame == null)
                    return;

                closeFlatDropDownButton(frame);

                // Unlike the source handler, the zone comes from this element's own DataContext
                // rather than from a Tag.
                var data = frame.DataContext;

                if (data is IZone zone)
                    Task.Factory.StartNew(() => zone.ActiveSource = null);

            }
        }
        //--------------------------------------------------
        // Methods
        //--------------------------------------------------

        private void closeFlatDropDownButton(FrameworkElement frame)
        {
            // Uses the first FlatDropDownButton that FindUp yields from this element. If there is
            // none, nothing is closed.
            FlatDropDownButton flatDropDown = frame.FindUp<FlatDropDownButton>().FirstOrDefault();
            if (flatDropDown != null)
                flatDropDown.IsDropDownOpen = false;
        }
    }
}

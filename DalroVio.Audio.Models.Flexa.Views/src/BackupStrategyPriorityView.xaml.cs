/*
 * Code-behind for the backup strategy priority view, adding an IsActive dependency property and
 * two mouse handlers. IsActive defaults to true, and its CLR setter also raises the class's own
 * PropertyChanged event. A preview left-button press anywhere outside SourceSelect checks
 * ForceRadio when that radio button is visible. During a move drag, the feedback handler swaps the
 * cursor for the one supplied by the DynamicCursor attached property.
 */
using Caliburn.Micro;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.Generic;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>Interaction logic for BackupStrategyPriorityView.xaml</summary>
    public partial class BackupStrategyPriorityView : INotifyPropertyChanged
    {
        #region Attributes...
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(Boolean), typeof(BackupStrategyPriorityView),
                new FrameworkPropertyMetadata(true, UpdateIsActiveProperty));

        public Boolean IsActive
        {
            get
            {
                return (Boolean)this.GetValue(IsActiveProperty);
            }
            set
            {
                this.SetValue(IsActiveProperty, value);
                // Only assignments made through this wrapper raise PropertyChanged; bindings and
                // styles call SetValue directly and skip it.
                this.NotifyPropertyChanged(nameof(IsActive));
            }
        }
        #endregion

        #region Event Handlers...
        //https://stackoverflow.com/a/8887743
        void UIElement_OnPreviewMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // Preview events tunnel down from the root, so this runs before the pressed child
            // handles the click; presses over SourceSelect are left alone.
            if (!this.SourceSelect.IsMouseOver)
            {
                if (this.ForceRadio.Visibility == Visibility.Visible)
                {
                    this.ForceRadio.IsChecked = true;
                }
            }
        }

        void NotifyPropertyChanged(String info)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        static void UpdateIsActiveProperty(DependencyObject ctrl, DependencyPropertyChangedEventArgs e)
        {
        }

        void UIElement_OnGiveFeedback(Object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effects == DragDropEffects.Move)
            {
                if (!(sender is FrameworkElement element))
                    return;

                e.UseDefaultCursors = false;

                // Mouse.OverrideCursor applies application-wide, not only over this element.
                Mouse.OverrideCursor = DynamicCursor.GetCursor(element);
            }

            // The event is marked handled for every effect, except when a Move drag comes from a
            // sender that isn't a FrameworkElement, which returns early.
            e.Handled = true;
        }
        #endregion

        #region Construction...
        public BackupStrategyPriorityView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region INotifyPropertyChanged Members...
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

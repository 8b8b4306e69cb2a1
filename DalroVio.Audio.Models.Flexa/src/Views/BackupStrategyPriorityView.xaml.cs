/*
 * Code-behind for a WPF user control with three jobs: it exposes an IsActive dependency property
 * that also raises PropertyChanged, it checks ForceRadio when the user presses outside
 * SourceSelect, and it swaps in a custom cursor during move drags. IsActive reports changes
 * through two channels, the dependency property system and INotifyPropertyChanged, but the second
 * one fires only when the value is set through the CLR wrapper.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalroVio.Audio.Models.Flexa.Configurator.Properties;
using DalroVio.Controls.AttachedProperties;
using DalroVio.Controls.AttachedProperties.Generic;
using Caliburn.Micro;
using DalroVio.Audio.Common.Flexa.Enum;
using DalroVio.Audio.Common.Flexa.Response;
using DalroVio.Audio.Common.Flexa.Response.Group;
using DalroVio.Audio.Models.Flexa.Configurator.Enums;
using DalroVio.Audio.Models.Flexa.Converters;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModel;
using DalroVio.Audio.ViewModel;
using DalroVio.Controls;
using DalroVio.Controls.Converters;
using DalroVio.Diagnostics.Logging;
using DalroVio.DragDrop;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Controls.PlainTools;
using System;
using DalroVio.Graphics.Converers;
using DalroVio.Windows;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class BackupStrategyPriorityView : UserControl, INotifyPropertyChanged
    {
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set
            {
                SetValue(IsActiveProperty, value);
                // PropertyChanged fires only for assignments made through this wrapper; bindings,
                // styles or direct SetValue calls change the dependency property without raising
                // it.
                NotifyPropertyChanged("IsActive");
            }
        }

        public BackupStrategyPriorityView()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left press anywhere not over SourceSelect checks ForceRadio, but only while
            // ForceRadio is visible. The event is not marked handled, so the press still reaches
            // the element that was clicked.
            if (!SourceSelect.IsMouseOver && this.ForceRadio.Visibility == Visibility.Visible)
            {
                this.ForceRadio.IsChecked=true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        #region DP IsActive

        /// <summary>
        /// IsActive defaults to true. The change callback below is empty, so a new value has no
        /// side effect beyond the stored property and any bindings to it.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(BackupStrategyPriorityView),
                new FrameworkPropertyMetadata(true,
                    UpdateIsActiveProperty));

        private static void UpdateIsActiveProperty(DependencyObject ctrl, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Updates the drag cursor OnGiveFeedback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnGiveFeedback(Object sender, GiveFeedbackEventArgs e)
        {
            //判断可以拖放的前提下
            if (e.Effects == DragDropEffects.Move)
            {
                //修改自定义Cursor
                if (!(sender is FrameworkElement fe)) return;
                // Default cursors are turned off so the cursor that DynamicCursor returns for the
                // dragged element stays in effect. Mouse.OverrideCursor applies across the whole
                // application and remains set until something clears it.
                e.UseDefaultCursors = false;
                Mouse.OverrideCursor = DynamicCursor.GetCursor(fe);
            }

            // The event is marked handled for every effect, including non-move ones where no
            // custom cursor is chosen, so it never routes further up the tree.
            e.Handled = true;
        }
    }
}

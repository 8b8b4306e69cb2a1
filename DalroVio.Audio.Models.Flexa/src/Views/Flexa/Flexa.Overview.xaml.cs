/*
 * Keeps an equalizer monitor registered for each input processing line while the Flexa overview is
 * on screen, and applies choices made in the line-out mode and amplifier gain drop-downs. The
 * Loaded and Unloaded handlers walk the same path from the FlexaViewModel in DataContext to its
 * input processing lines. They register and unregister under one key built from the device Id, so
 * each registration is matched by an unregistration. Choosing the mode that uses line outputs as
 * inputs asks for confirmation. It then unassigns the speaker ways linked to line-out ways and
 * splits the speakers that still use line-out before storing the mode.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Converters;
using DalroVio.Audio.Models.Flexa.Demo;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.Udc;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Controls;
using DalroVio.Controls.Utils;
using DalroVio.Globalization;
using DalroVio.MVVM;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa.Views.Flexa
{
    /// <summary>
    /// Logica di interazione per Overview.xaml
    /// </summary>
    public partial class Overview : Border
    {
        #region ctor

        public Overview()
        {
            // Monitor registration follows the view entering and leaving the visual tree, and WPF
            // can raise these events more than once over the control's lifetime.
            Loaded += Overview_Loaded;
            Unloaded += Overview_Unloaded;
        }

        #endregion ctor

        #region handlers

        /// <summary>
        /// Mirrors Overview_Loaded step for step, so it must resolve the same equalizers and build
        /// the same key for the unregistration to match.
        /// </summary>
        private void Overview_Unloaded(object sender, RoutedEventArgs e)
        {
            // Any missing link in the chain (wrong DataContext, null RootEntity, InputProcessing
            // or lines) ends the handler without touching any monitor.
            if (!(DataContext is FlexaViewModel vm)) return;

            var flexa = vm.RootEntity;

            if (flexa != null)
            {
                var inputProcessingViewModel = vm.InputProcessing;

                if (inputProcessingViewModel != null)
                {
                    var lines = inputProcessingViewModel.InputProcessingLines;

                    if (lines != null)
                    {
                        foreach (var inputProcessingLineViewModel in lines)
                        {
                            // The converter picks the equalizer for the line from the device
                            // model, the line's advanced Equalizer and its UserEQ. A result that
                            // is not an EqualizerViewModel, such as null, is skipped. If Id were
                            // 3, the key would be "3flexa.overview".
                            if (ModelToAdvOrUserEqMultiConverter.Default.Convert(new object[] { flexa.Model, inputProcessingLineViewModel.Equalizer, inputProcessingLineViewModel.UserEQ }, null, null, null) is EqualizerViewModel equalizerViewModel)
                                equalizerViewModel.Model.MonitorManager.UnregisterMonitor($"{flexa.Id}flexa.overview");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a monitor on the equalizer of every input processing line that resolves, using
        /// the same key that Overview_Unloaded removes.
        /// </summary>
        private void Overview_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is FlexaViewModel vm)) return;

            var flexa = vm.RootEntity;

            if (flexa != null)
            {
                var inputProcessingViewModel = vm.InputProcessing;

                if (inputProcessingViewModel != null)
                {
                    var lines = inputProcessingViewModel.InputProcessingLines;

                    if (lines != null)
                    {
                        foreach (var inputProcessingLineViewModel in lines)
                        {
                            if (ModelToAdvOrUserEqMultiConverter.Default.Convert(new object[] { flexa.Model, inputProcessingLineViewModel.Equalizer, inputProcessingLineViewModel.UserEQ }, null, null, null) is EqualizerViewModel equalizerViewModel)
                                equalizerViewModel.Model.MonitorManager.RegisterMonitor($"{flexa.Id}flexa.overview");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a press on an item of either drop-down; the item's DataContext type decides
        /// which setting is written, a LineOutMode value or an int gain.
        /// </summary>
        private void SetLineOutputsSettings_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is FlexaViewModel viewModel)) return;

            if (!(sender is FrameworkElement el)) return;

            switch (el.DataContext)
            {
                case LineOutMode mode:
                    // Only UsedAsInput needs confirmation and speaker rework; every other mode is
                    // stored directly.
                    if (mode == LineOutMode.UsedAsInput)
                    {
                        var message = LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.LineOutActiveSpkWarning);

                        var caption = LocalizationManager.GetResource<string>(DalroVio.Audio.Common.Localization.TextKeys.Instance.Warning);

                        // The dialog defaults to OK; any other answer closes the drop-down and
                        // leaves the stored mode unchanged.
                        if (IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK) != MessageBoxResult.OK)
                        {
                            LineoutsDropDown.IsDropDownOpen = false;

                            return;
                        }

                        // Speakers that have at least one way flagged ImLineOut.
                        var speakersWithLineOutEnabled = viewModel.Model.Speakers.Where(s => s.Ways.Any(w => w.ImLineOut)).ToList();

                        // Collects the LinkedSpeakerWay of every way of those speakers, dropping
                        // ways with no link.
                        var spkWaysLinkedWithLineOutWaysList = speakersWithLineOutEnabled.SelectMany(x => x.Ways).Select(x => x.LinkedSpeakerWay).Where(x => x != null).ToList();

                        spkWaysLinkedWithLineOutWaysList.Unassign();

                        // Queried again rather than reusing the earlier list, so Split sees the
                        // speakers as they stand after unassigning. Split is skipped if none
                        // remains.
                        speakersWithLineOutEnabled = viewModel.Model.Speakers.Where(s => s.Ways.Any(w => w.ImLineOut)).ToList();

                        // Split receives the lowest and highest GlobalIndex of the remaining
                        // line-out speakers, for example indices 2, 5 and 4 give Split(model, 2,
                        // 5).
                        if (speakersWithLineOutEnabled.Count > 0)
                            SpeakersConfigurationHelper.Split(viewModel.Model, speakersWithLineOutEnabled.Min(x => x.GlobalIndex), speakersWithLineOutEnabled.Max(x => x.GlobalIndex));
                    }

                    // Reached for every mode once confirmation, if needed, has passed.
                    viewModel.Model.General.LineOutMode.EditableState = mode;

                    LineoutsDropDown.IsDropDownOpen = false;

                    break;

                // An int item sets the connected amplifier gain. DataContext values of any other
                // type fall through both cases and leave both drop-downs open.
                case int d:
                    viewModel.Model.General.ConnectedAmplifierGain.EditableState = d;

                    ExternalAmpDropDown.IsDropDownOpen = false;

                    break;
            }
        }

        #endregion handlers
    }
}

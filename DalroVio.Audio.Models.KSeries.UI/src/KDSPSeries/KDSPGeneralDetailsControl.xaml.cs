/*
 * Code-behind for the general details of the KDSPAmplifier taken from DataContext. Two buttons
 * start a reference load impedance computation on the first or second channel of the first module.
 * A one-shot dispatcher timer stops that computation after the descriptor's delay. The command
 * handlers cover a firmware file import, which reads the chosen file into a byte array, and a MAC
 * address setter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Extensions;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.KDSPSeries;

/// <summary>
/// Interaction logic for KDSPGeneralDetailsControl.xaml
/// </summary>
public partial class KDSPGeneralDetailsControl : UserControl {
    public KDSPGeneralDetailsControl() {
        InitializeComponent();
    }

    private void buttonRefreshReferenceImpedanceCh1_Click(object sender, RoutedEventArgs e) {
        if (DataContext is KDSPAmplifier amplifier) {
            // This requires module 0 to have at least two channels overall, and channel 0 must be
            // a KDSPChannel for the cast to succeed.
            StartRefresh(((KDSPChannel)amplifier.Modules[0].Channels[0]).ReferenceLoadImpedance);
        }
    }

    private void buttonRefreshReferenceImpedanceCh2_Click(object sender, RoutedEventArgs e) {
        if (DataContext is KDSPAmplifier amplifier) {
            StartRefresh(((KDSPChannel)amplifier.Modules[0].Channels[1]).ReferenceLoadImpedance);
        }
    }

    private void StartRefresh(DalroVio.Entities.Components.Base.MeanComponent component) {
        // The timer is created only when StartComputation reports that the computation started.
        if (component.StartComputation()) {
            // Stopping the timer on its first tick makes it fire once. The computation is then
            // stopped with false.
            EventHandler handler = (obj, args) => {
                ((System.Windows.Threading.DispatcherTimer)obj).Stop();
                component.StopComputation(false);
            };

            // The timer runs on this control's dispatcher at Background priority, and no reference
            // to it is kept.
            new System.Windows.Threading.DispatcherTimer(
                ReferenceLoadImpedanceStateDescriptor.Instance.ComputationDelay,
                System.Windows.Threading.DispatcherPriority.Background, handler, this.Dispatcher).Start();
        }
    }

    private void CanImportDSPFirmware(object sender, CanExecuteRoutedEventArgs e) {
        e.CanExecute = true;
    }

    private void ExecuteImportDSPFirmware(object sender, ExecutedRoutedEventArgs e) {
        if (DataContext is KDSPAmplifier amplifier) {
            var command = IoC.Get<ShowSelectPathDialog>();
            const string fileExtension = ".*";
            SelectPathDialog.SelectedPathDialogResult result = command(
                new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.File) {
                    Filter = $"KDSP Firmware file (*{fileExtension})|*{fileExtension}"
                });
            if (!result.WasCanceled) {
                string filePath = result.SelectedPath;
                var byteBuff = new byte[4];
                using (var fs = System.IO.File.OpenRead(filePath)) {
                    using (var write = new System.IO.MemoryStream()) {
                        // The file is read in chunks of up to four bytes, and only the bytes
                        // actually read are copied. A 10-byte file gives reads of 4, 4 and 2, then
                        // 0, which ends the loop.
                        int read = fs.Read(byteBuff, 0, 4);
                        while (read > 0) {
                            write.Write(byteBuff.ToSubArray(0, read));
                            read = fs.Read(byteBuff, 0, 4);
                        }

                        // byteBuff now holds the whole file contents.
                        byteBuff = write.ToArray();
                    }
                }
            }
        }
    }

    private void CanSetMacAddress(object sender, CanExecuteRoutedEventArgs e) {
        e.CanExecute = true;
    }

    private void ExecuteSetMacAddress(object sender, ExecutedRoutedEventArgs e) {
        _ = DataContext as KDSPAmplifier;
    }
}

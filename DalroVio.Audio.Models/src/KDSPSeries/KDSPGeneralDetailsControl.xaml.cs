/*
 * Provides the General tab's code: buttons that start a reference load impedance measurement on
 * channel 1 or 2 of the first module, plus handlers for the Import DSP Firmware and Set MAC
 * Address commands. A measurement runs until a dispatcher timer ends it after the descriptor's
 * ComputationDelay. The import handler reads the file the user picks into a byte array.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Localization;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Windows.Dialogs;

namespace DalroVio.Audio.Models.KDSPSeries {
  public partial class KDSPGeneralDetailsControl : UserControl {

    #region Constructors

    public KDSPGeneralDetailsControl() {
      InitializeComponent();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The cast assumes the first channel of Modules[0] is a KDSPChannel; any other type throws.
    /// </summary>
    void buttonRefreshReferenceImpedanceCh1_Click(object sender, RoutedEventArgs e) {
      var dataContext = DataContext as KDSPAmplifier;
      if (dataContext != null) {
        StartRefresh(((KDSPChannel)dataContext.Modules[0].Channels[0]).ReferenceLoadImpedance);
      }
    }

    void buttonRefreshReferenceImpedanceCh2_Click(object sender, RoutedEventArgs e) {
      var dataContext = DataContext as KDSPAmplifier;
      if (dataContext != null) {
        StartRefresh(((KDSPChannel)dataContext.Modules[0].Channels[1]).ReferenceLoadImpedance);
      }
    }

    /// <summary>
    /// The timer starts only when StartComputation accepts the request. It stops itself on its
    /// first tick, so StopComputation(false) runs once, ComputationDelay later, on this control's
    /// dispatcher.
    /// </summary>
    void StartRefresh(MeanComponent component) {
      if (component.StartComputation()) {
        var timer = new System.Windows.Threading.DispatcherTimer(ReferenceLoadImpedanceStateDescriptor.Instance.ComputationDelay, System.Windows.Threading.DispatcherPriority.Background, (object obj, EventArgs args) => {
          ((System.Windows.Threading.DispatcherTimer)obj).Stop();
          component.StopComputation(false);
        }, Dispatcher);
        timer.Start();
      }
    }

    #endregion

    #region Command Import DSP Firmware

    void CanImportDSPFirmware(object sender, CanExecuteRoutedEventArgs e) {
      e.CanExecute = true;
    }

    /// <summary>
    /// Nothing is read if the context is not an amplifier or the dialog is cancelled. The filter
    /// formats to the "*.*" pattern, and the file is copied 4 bytes at a time into a memory stream
    /// until Read returns 0.
    /// </summary>
    void ExecuteImportDSPFirmware(object sender, ExecutedRoutedEventArgs e) {
      if (DataContext is KDSPAmplifier) {
        var dialog = new OpenFileDialog { Filter = string.Format("KDSP Firmware file (*{0})|*{0}", ".*") };
        var result = dialog.ShowDialog();
        if (result.HasValue && result.Value) {
          var fileName = dialog.FileName;
          byte[] buffer = new byte[4];
          using (var stream = File.OpenRead(fileName)) {
            using (var ms = new MemoryStream()) {
              int count = stream.Read(buffer, 0, 4);
              while (count > 0) {
                ms.Write(buffer.ToSubArray(0, count));
                count = stream.Read(buffer, 0, 4);
              }
              buffer = ms.ToArray();
            }
          }
        }
      }
    }

    #endregion

    #region Command Set Mac Address

    void CanSetMacAddress(object sender, CanExecuteRoutedEventArgs e) {
      e.CanExecute = true;
    }

    void ExecuteSetMacAddress(object sender, ExecutedRoutedEventArgs e) {
      _ = DataContext as KDSPAmplifier;
    }

    #endregion

  }
}

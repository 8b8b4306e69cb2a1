/*
 * Keeps the list of speaker channels picked for impedance comparison and exports their impedance
 * curves. Clearing the list, or removing its last channel, deselects this controller in the owning
 * Diagnostics when it is the selected details. Deactivation also clears the list. Export asks for
 * confirmation and the history choice in an ImpedanceExportDialog, then for a zip path, and writes
 * one CSV per measurement into the archive.
 */
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Extensions.HealthPlus.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.Windows;
using ICSharpCode.SharpZipLib.Zip;
using DalroVio.Serialization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization.Extensions;
using System.Windows;

#nullable enable

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

public class ImpedanceComparerController : DisposablePropertyChangedBase, IDetailsActivable
{
    /// <summary>
    /// Backing list; Compared exposes it read-only for binding, so every change goes through this
    /// controller.
    /// </summary>
    private readonly ThreadSafeObservableCollection<SingleSpeakerable> m_compared;

    public IReadOnlyBindableList<SingleSpeakerable> Compared { get; }
    public Diagnostics Diagnostics { get; }

    public void AddToComparison(SingleSpeakerable speakerable)
    {
        // A channel that is already in the list is ignored, so each channel appears once.
        m_compared.AddIfNotExist(speakerable);
    }

    public void ClearComparedItems()
    {
        m_compared.Clear();
        if (Diagnostics.SelectedDetails == this)
        {
            Diagnostics.SelectedDetails = null;
        }
    }

    public void ExportComparedCurves()
    {
        // Writes one measurement as CSV rows of frequency, magnitude and phase taken at the same
        // index. Invariant culture keeps the decimal point as '.', so it never collides with the
        // ',' separator.
        static void WriteCsv(Stream toWrite, ImpedanceMeasureData data)
        {
            // - ensure 'toWrite' remains open after writer.Dispose()
            using var writer = new StreamWriter(toWrite, Encoding.UTF8, -1, true);

            writer.WriteLine("sep=,"); // Force Excel to use ',' as separator, culture independent
            writer.WriteLine("Frequency,Magnitude,Phase");

            for (int i = 0; i < data.Frequencies.Length; i++)
            {
                var f = data.Frequencies[i].ToString(CultureInfo.InvariantCulture);
                var m = data.Magnitudes[i].ToString(CultureInfo.InvariantCulture);
                var p = data.Phases[i].ToString(CultureInfo.InvariantCulture);

                writer.WriteLine($"{f},{m},{p}");
            }
        }

        var dialog = new ImpedanceExportDialog(m_compared);
        // The dialog is shown before anything is written; closing it without Confirm leaves
        // IsConfirmed false and ends the export.
        IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(null, dialog, null, null, true);
        if (!dialog.IsConfirmed) return;

        var nameRoot = "Impedance_" + DateTime.Now.ToFileNameString();
        var selectedPath = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null,
            new SelectPathDialogOptions(SelectPathDialogMode.SaveFile)
            {
                Title = "Choose export path",
                Filter = "Archive|*.zip",
                FileName = $"{nameRoot}.zip"
            });
        if (selectedPath.WasCanceled) return;
        var path = selectedPath.Paths.FirstOrDefault();
        if (string.IsNullOrEmpty(path)) return;

        // The archive reads the memory streams only when CommitUpdate runs, so they are kept here
        // and disposed in finally, after the archive itself has been disposed.
        var streams = new List<Stream>();
        try
        {
            using var file = ZipFile.Create(path);
            file.BeginUpdate();
            foreach (var speakerable in m_compared)
            {
                var measurements = speakerable.Measurements.Cast<ImpedanceMeasureData>().ToList();
                if (measurements.Count is 0) continue;

                var amplifierName = speakerable.AmplifierName;
                // For example, amplifier 'Amp', GlobalIndex 0, speaker 'S' and way 'W' give
                // 'Amp_CH1_S_W'; the channel number is one-based.
                var speakerableName = $"{amplifierName}_CH{speakerable.Speakerable.GlobalIndex + 1}_{speakerable.SpeakerName}_{speakerable.WayName}";

                // With three measurements and history off, firstIndex is 2, so only the latest one
                // is exported; with history on, all three are.
                var firstIndex = dialog.IncludeHistory ? 0 : speakerable.Measurements.Count - 1;
                for (int m = firstIndex; m < speakerable.Measurements.Count; m++)
                {
                    var measureData = measurements[m];
                    var memoryStream = new MemoryStream();
                    var name = $"{speakerableName}_{measureData.TimeStamp.ToLocalTime().ToFileNameString()}.csv";
                    WriteCsv(memoryStream, measureData);
                    // Rewind so the archive reads the CSV from its start.
                    memoryStream.Position = 0;
                    streams.Add(memoryStream);
                    var trueName = name;
                    file.Add(new StreamEntry(trueName, memoryStream), trueName);
                }
            }
            file.CommitUpdate();
        }
        catch (Exception ex)
        {
            // A failure while building the archive is logged and shown as an error message box
            // rather than thrown to the caller.
            ex.LogAsError();
            IoC.Get<IWindowManagerEx>().ShowMessageBox(
                null,
                AudioCommonTextKeys.ExportFailedExclamation.GetString(),
                AudioCommonTextKeys.Error.GetString(),
                MessageBoxButton.OK,
                MessageBoxImage.Error,
                MessageBoxResult.OK,
                callback: null);
        }
        finally
        {
            foreach (var s in streams)
            {
                s.Dispose();
            }
        }
    }

    public void RemoveFromComparison(SingleSpeakerable speakerable)
    {
        m_compared.Remove(speakerable);
        // Deselects only once the last channel is removed; removing one of several keeps the
        // comparison view shown.
        if ((m_compared.Count is 0) && (Diagnostics.SelectedDetails == this))
        {
            Diagnostics.SelectedDetails = null;
        }
    }

    public ImpedanceComparerController(Diagnostics diagnostics)
    {
        Diagnostics = diagnostics;
        m_compared = new();
        Compared = m_compared.AsReadOnlyBindable();
    }

    public void OnDetailsActivated()
    {
    }

    public void OnDetailsDeactivated()
    {
        // Leaving the comparison view discards the selection, so reopening it starts empty.
        m_compared.Clear();
    }
}

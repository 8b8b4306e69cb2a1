/*
 * View model for the export dialog: it shows how many channels will be exported, lets the user
 * include earlier measurements, and records confirmation, which the caller checks after the dialog
 * closes.
 */
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

public class ImpedanceExportDialog : BaseScreen
{
    private bool m_includeHistory;

    public bool IsConfirmed { get; private set; }
    public bool IncludeHistory
    {
        get => m_includeHistory;
        set => this.SetPropertyValueWithPropertyEvents(value, ref m_includeHistory, nameof(IncludeHistory));
    }
    public int ChannelsCount { get; }

    public ImpedanceExportDialog(IEnumerable<SingleSpeakerable> speakerables)
    {
        ChannelsCount = speakerables.Count();
    }

    public void Confirm()
    {
        IsConfirmed = true;
        TryClose();
    }
}

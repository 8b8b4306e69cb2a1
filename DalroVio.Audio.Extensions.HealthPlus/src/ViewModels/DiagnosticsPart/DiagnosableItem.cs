/*
 * Supplies the shared view model for a measurable diagnostics item and a base for grouping such
 * items. Each item loads its measurement list and colour from the Diagnostics store by ItemId. The
 * first entry acts as the reference measurement and the last one as the latest result. A change to
 * the latest result flows into MeasureStatus, its text and the Diagnostics counters, and then into
 * the description line. Every add or remove writes the whole list back to the store. The item
 * listens to Diagnostics.PropertyChanged to refresh IsShown and detaches in
 * DisposeManagedResources. The generic subclass narrows the measurement type, and the container
 * reports whether any child item is filtered.
 */
using System.Linq;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Globalization.Extensions;
using DalroVio.Graphics.Media;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

using Color = DalroVio.Graphics.Media.Color;

public abstract class DiagnosableItem : DisposablePropertyChangedBase
{
    #region fields

    /// <summary>
    /// Index 0 holds the reference. AddMeasurement with isReference clears the list before adding,
    /// and both loading paths take FirstOrDefault as the reference.
    /// </summary>
    private readonly SimpleObservableCollection<DiagnosticsMeasureData> m_measurements;
    private Color m_assignedColor;
    private bool m_isBusy;
    private bool m_isFiltered;
    private bool m_isMeasuring;
    private bool m_isSelected;
    private DiagnosticsMeasureData m_lastMeasureData;
    private string m_measureDescription;
    private DiagnosticsMeasureResult m_measurementSessionResult;
    private string m_measurementSessionResultDescription;
    private DiagnosticsMeasureResult m_measureStatus;
    private string m_measureStatusText;
    private DiagnosticsMeasureData m_referenceMeasureData;

    #endregion fields

    #region properties

    public Color AssignedColor
    {
        get => m_assignedColor;
        private set => this.SetPropertyValueWithPropertyEvents(value, ref m_assignedColor);
    }

    public Diagnostics Diagnostics { get; }

    public bool IsBusy
    {
        get => m_isBusy;
        set
        {
            // A busy change only refreshes the description. IsMeasuring, below, also triggers a
            // recount.
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_isBusy))
                updateMeasureDescription();
        }
    }

    public bool IsFiltered
    {
        get => m_isFiltered;
        set
        {
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_isFiltered))
            {
                Diagnostics.UpdateCounters();
            }
        }
    }

    public bool IsMeasuring
    {
        get => m_isMeasuring;
        set
        {
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_isMeasuring))
            {
                Diagnostics.UpdateCounters();
                updateMeasureDescription();
            }
        }
    }

    public bool IsSelected
    {
        get => m_isSelected;
        set
        {
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_isSelected))
            {
                Diagnostics.UpdateCounters();
            }
        }
    }

    public abstract bool IsCompared { get; }
    /// <summary>
    /// IsShown compares Diagnostics.SelectedDetails against this instance. Its change notice is
    /// raised from diagnostics_PropertyChanged, not from a setter here.
    /// </summary>
    public bool IsShown => Diagnostics.SelectedDetails == this;

    public string ItemId { get; }

    public DiagnosticsMeasureData LastMeasureData
    {
        get => m_lastMeasureData;
        private set
        {
            // The status is updated before the description, and OnLastMeasureChanged runs last, so
            // an override sees status and text that already match the new measurement.
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_lastMeasureData))
            {
                updateMeasureStatus();

                updateMeasureDescription();
                OnLastMeasureChanged();
            }
        }
    }

    public string MeasureDescription
    {
        get => m_measureDescription;
        private set => this.SetPropertyValueWithPropertyEvents(value, ref m_measureDescription);
    }

    public IReadOnlyBindableList<DiagnosticsMeasureData> Measurements { get; }

    public DiagnosticsMeasureResult MeasurementSessionResult
    {
        get => m_measurementSessionResult;
        set => this.SetPropertyValueWithPropertyEvents(value, ref m_measurementSessionResult);
    }

    public string MeasurementSessionResultDescription
    {
        get => m_measurementSessionResultDescription;
        set => this.SetPropertyValueWithPropertyEvents(value, ref m_measurementSessionResultDescription);
    }

    public DiagnosticsMeasureResult MeasureStatus
    {
        get => m_measureStatus;
        private set
        {
            // A status change refreshes the status text before the recount, so counters and text
            // stay consistent.
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_measureStatus))
            {
                updateMeasureStatusText();

                Diagnostics.UpdateCounters();
            }
        }
    }

    public string MeasureStatusText
    {
        get => m_measureStatusText;
        private set => this.SetPropertyValueWithPropertyEvents(value, ref m_measureStatusText);
    }

    public DiagnosticsMeasureData ReferenceMeasureData
    {
        get => m_referenceMeasureData;
        private set
        {
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_referenceMeasureData))
            {
                OnReferenceMeasureChanged();
            }
        }
    }

    public abstract bool SupportsComparison { get; }

    #endregion properties

    #region .ctor

    protected DiagnosableItem(Diagnostics diagnostics, string itemId)
    {
        ItemId = itemId;
        Diagnostics = diagnostics;
        // The constructor writes the backing fields directly. No change events fire and no virtual
        // On…Changed hook runs during construction, so the three update calls at the end fill in
        // the derived values. updateMeasureStatusText is called explicitly because the
        // MeasureStatus setter skips it when the computed status equals the field's default.
        m_measurements = new SimpleObservableCollection<DiagnosticsMeasureData>(diagnostics.GetStoredMeasurements(itemId));
        Measurements = m_measurements.AsReadOnlyBindable();
        m_referenceMeasureData = m_measurements.FirstOrDefault();
        m_lastMeasureData = m_measurements.LastOrDefault();
        var assignedColor = diagnostics.GetStoredAssignedColor(itemId);

        // The first time an item is seen, it gets a random colour that is stored at once, so later
        // loads return the same colour.
        if (assignedColor == null)
        {
            assignedColor = Models.MeasurementItem.GetRandomColor();
            diagnostics.StoreAssignedColor(itemId, assignedColor.Value);
        }

        m_assignedColor = assignedColor.Value;
        // This subscription is removed in DisposeManagedResources, which keeps Diagnostics from
        // holding on to disposed items.
        diagnostics.PropertyChanged += diagnostics_PropertyChanged;
        updateMeasureStatus();
        updateMeasureStatusText();
        updateMeasureDescription();
    }

    #endregion .ctor

    #region methods

    public abstract void AddItemForComparison();

    public abstract bool MatchText(string searchFilterText);

    public abstract void RemoveItemForComparison();

    /// <summary>
    /// Same lookup as the constructor, but it goes through the AssignedColor setter so bound views
    /// get a change notice.
    /// </summary>
    internal void LoadAssignedColorFromStore()
    {
        var assignedColor = Diagnostics.GetStoredAssignedColor(ItemId);

        if (assignedColor == null)
        {
            assignedColor = Models.MeasurementItem.GetRandomColor();
            Diagnostics.StoreAssignedColor(ItemId, assignedColor.Value);
        }

        AssignedColor = assignedColor.Value;
    }

    internal void LoadMeasurementsFromStore()
    {
        // The list is reloaded in place, so the read-only Measurements wrapper stays the same
        // object. The reference and latest values are then taken from the reloaded list through
        // their setters.
        m_measurements.Clear();
        m_measurements.AddRange(Diagnostics.GetStoredMeasurements(ItemId));
        ReferenceMeasureData = m_measurements.FirstOrDefault();
        LastMeasureData = m_measurements.LastOrDefault();
    }

    protected void AddMeasurement(DiagnosticsMeasureData measureData, bool isReference)
    {
        // Adding a reference replaces every existing measurement. For example, [R, A, B] plus a
        // new reference R2 gives [R2], while a non-reference C gives [R, A, B, C]. In both cases
        // the latest value becomes the last entry and the full list is stored.
        if (isReference)
        {
            m_measurements.Clear();
            m_measurements.Add(measureData);
            ReferenceMeasureData = measureData;
        }
        else
        {
            m_measurements.Add(measureData);
        }
        LastMeasureData = m_measurements.Last();
        Diagnostics.StoreMeasurements(ItemId, m_measurements);
    }

    protected override void DisposeManagedResources()
    {
        Diagnostics.PropertyChanged -= diagnostics_PropertyChanged;
        base.DisposeManagedResources();
    }

    protected virtual void OnLastMeasureChanged()
    {
    }

    protected virtual void OnReferenceMeasureChanged()
    {
    }

    /// <summary>
    /// Call to close item details view
    /// </summary>
    public void HideItemDetails()
    {
        Diagnostics.SelectedDetails = null;
    }

    public void RemoveMeasurement(DiagnosticsMeasureData measureData)
    {
        // Removing the reference clears all measurements and both properties. Otherwise a
        // measurement that is found is removed and the new last entry becomes the latest: [R, A,
        // B] minus B makes A the latest. If the measurement is not found, nothing changes and
        // nothing is stored.
        if (measureData == ReferenceMeasureData)
        {
            m_measurements.Clear();
            ReferenceMeasureData = null;
            LastMeasureData = null;
            Diagnostics.StoreMeasurements(ItemId, m_measurements);
        }
        else if (m_measurements.Remove(measureData))
        {
            LastMeasureData = m_measurements.Last();
            Diagnostics.StoreMeasurements(ItemId, m_measurements);
        }
    }

    /// <summary>
    /// Show item details
    /// </summary>
    public void ShowItemDetails()
    {
        Diagnostics.SelectedDetails = this;
    }

    private void diagnostics_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Diagnostics.SelectedDetails))
        {
            OnPropertyChanged(nameof(IsShown));
        }
    }

    private void updateMeasureDescription()
    {
        // The description follows a fixed order: measuring, then busy, then the latest
        // measurement's timestamp shown in local time and the current UI culture. When there is no
        // measurement, it shows the missing-reference text.
        if (IsMeasuring)
        {
            MeasureDescription = $"{TextKeysHealthPlus.Measuring.GetString()}...";
        }
        else if (IsBusy)
        {
            MeasureDescription = $"{TextKeysHealthPlus.Busy.GetString()}...";
        }
        else
        {
            MeasureDescription = LastMeasureData?.TimeStamp.ToLocalTime().ToString(System.Globalization.CultureInfo.CurrentUICulture)
                                 ?? TextKeysHealthPlus.MissingReference.GetString();
        }
    }

    private void updateMeasureStatus()
    {
        // An item with no measurement reports Ready.
        MeasureStatus = LastMeasureData?.Result ?? DiagnosticsMeasureResult.Ready;
    }

    private void updateMeasureStatusText()
    {
        // Any status value outside the five handled cases throws ArgumentOutOfRangeException.
        MeasureStatusText = MeasureStatus switch
        {
            DiagnosticsMeasureResult.Ready => AudioCommonTextKeys.Ready.GetString(),
            DiagnosticsMeasureResult.Pass => AudioCommonTextKeys.Pass.GetString(),
            DiagnosticsMeasureResult.Warning => AudioCommonTextKeys.Warning.GetString(),
            DiagnosticsMeasureResult.Fail => AudioCommonTextKeys.Fail.GetString(),
            DiagnosticsMeasureResult.Invalid => AudioCommonTextKeys.Invalid.GetString(),
            _ => throw new System.ArgumentOutOfRangeException()
        };
    }

    #endregion methods
}

public abstract class DiagnosableItem<TMeasure> : DiagnosableItem where TMeasure : DiagnosticsMeasureData
{
    #region properties

    /// <summary>
    /// These hide the base properties with a cast. A null value passes through, but a stored
    /// measurement that is not TMeasure throws InvalidCastException when read.
    /// </summary>
    public new TMeasure LastMeasureData => (TMeasure)base.LastMeasureData;

    public new TMeasure ReferenceMeasureData => (TMeasure)base.ReferenceMeasureData;

    #endregion properties

    #region .ctor

    protected DiagnosableItem(Diagnostics diagnostics, string itemId) : base(diagnostics, itemId)
    {
    }

    #endregion .ctor

    #region methods

    /// <summary>
    /// Exposes the protected base method publicly, limited at compile time to TMeasure.
    /// </summary>
    public void AddMeasurement(TMeasure measureData, bool isReference)
    {
        base.AddMeasurement(measureData, isReference);
    }

    #endregion methods
}

public abstract class DiagnosableItemContainer : DisposablePropertyChangedBase
{
    #region fields

    private bool m_isFiltered;

    #endregion fields

    #region properties

    public Diagnostics Diagnostics { get; }

    public bool IsFiltered
    {
        get => m_isFiltered;
        private set
        {
            if (this.SetPropertyValueWithPropertyEvents(value, ref m_isFiltered))
            {
                Diagnostics.UpdateCounters();
            }
        }
    }

    #endregion properties

    #region .ctor

    protected DiagnosableItemContainer(Diagnostics diagnostics)
    {
        Diagnostics = diagnostics;
    }

    #endregion .ctor

    #region methods

    /// <summary>
    /// Subclasses supply the child items. IsFiltered only reflects them after the subclass calls
    /// UpdateIsFiltered.
    /// </summary>
    public abstract System.Collections.Generic.IEnumerable<DiagnosableItem> GetDiagnosableItems();

    protected void UpdateIsFiltered()
    {
        // Any returns false for an empty item set, so a container with no items is never filtered.
        IsFiltered = GetDiagnosableItems().Any(x => x.IsFiltered);
    }

    #endregion methods
}

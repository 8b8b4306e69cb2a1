/*
 * Provides a WPF base control for equalizer views that tracks whether it is activated (loaded and
 * visible) and, while active, listens to the equalizer in its DataContext and to that equalizer's
 * frequency-response generator. Loaded, Unloaded and IsVisibleChanged all lead to
 * tryRiseControlActivated and tryRiseControlDectivated, whose m_activated flag makes
 * OnControlActivated and OnControlDeactivated run once per transition. Activation enables
 * SetLastEqPoints, which records this equalizer's id as the custom-curves provider's
 * LastSelectedEqId; deactivation clears that id if it is ours and then blocks further updates. The
 * LF/HF display limits are synced both ways with the provider's selected custom curves. The reset
 * and disable commands ask the user to confirm before they act on the equalizer.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesOperations.Enums;
using AverageEnum = DalroVio.CurvesAnalyzer.Enums.AverageEnum;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Globalization;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Graphics.Windows;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Controls
{
  public class BaseEqualizerControl : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// IEQ_SPACES is the third ZoomEntry argument for all three bounds below; this constant and
    /// IEQ_PHASE_SPACES are the fourth argument for the magnitude and phase bounds.
    /// </summary>
    public const int IEQ_MAG_SPACES = 6;
    public const int IEQ_PHASE_SPACES = 9;
    public const int IEQ_SPACES = 8;

    public static readonly DependencyProperty CanCopyPasteProperty = DependencyProperty.Register(nameof(CanCopyPaste), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    public static readonly DependencyProperty CanImportExportProperty = DependencyProperty.Register(nameof(CanImportExport), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    public static readonly DependencyProperty ImportExportTargetIsTheEqualizerProperty = DependencyProperty.Register(nameof(ImportExportTargetIsTheEqualizer), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(false));
    /// <summary>
    /// AddOwner reuses the dependency property identifier of EqualizerFiltersControl rather than
    /// registering a new one, so both control types share the same property and its default
    /// metadata.
    /// </summary>
    public static readonly DependencyProperty OverEqualizerTopContentProperty = EqualizerFiltersControl.OverEqualizerTopContentProperty.AddOwner(typeof(BaseEqualizerControl));
    public static readonly DependencyProperty OverEqualizerTopContentTemplateProperty = EqualizerFiltersControl.OverEqualizerTopContentTemplateProperty.AddOwner(typeof(BaseEqualizerControl));

    /// <summary>
    /// Changing CanReset raises CanExecuteChanged on both reset commands through OnCanResetChanged,
    /// so bound buttons re-query their enabled state right away.
    /// </summary>
    public static readonly DependencyProperty CanResetProperty = DependencyProperty.Register(nameof(CanReset), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true, OnCanResetChanged));
    public static readonly DependencyProperty CanToggleDlyPolEffectProperty = DependencyProperty.Register(nameof(CanToggleDlyPolEffect), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    public static readonly DependencyProperty CanToggleGainEffectProperty = DependencyProperty.Register(nameof(CanToggleGainEffect), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));

    /// <summary>
    /// Shared, empty default for OtherEqualizersCollection, so reading the property never yields
    /// null before a subclass assigns a list.
    /// </summary>
    protected static readonly IReadOnlyObservableList<EqualizerWrapper> EqualizersEmptyCollection = new SimpleObservableCollection<EqualizerWrapper>().AsReadOnlyObservable();
    public static readonly DependencyProperty FiltersParamsHeightProperty = DependencyProperty.Register(nameof(FiltersParamsHeight), typeof(double), typeof(BaseEqualizerControl), new PropertyMetadata(85d));
    /// <summary>
    /// Read-only dependency property; only this class and subclasses can set it, because the setter
    /// needs the private key.
    /// </summary>
    private static readonly DependencyPropertyKey m_otherEqualizersCollectionPropertyKey = DependencyProperty.RegisterReadOnly(nameof(OtherEqualizersCollection), typeof(IReadOnlyObservableList<EqualizerWrapper>), typeof(BaseEqualizerControl), new UIPropertyMetadata(EqualizersEmptyCollection));
    public static readonly DependencyProperty OtherEqualizersCollectionProperty = m_otherEqualizersCollectionPropertyKey.DependencyProperty;

    public static readonly DependencyProperty ShowControlsProperty = DependencyProperty.Register(nameof(ShowControls), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    /// <summary>
    /// The vertical span matches the label: a start of -24 plus a height of 48 ends at 24. The same
    /// start of 10 and width of 24990 appear in all three bounds.
    /// </summary>
    private static readonly ZoomEntry m_magnitudeBounds = new ZoomEntry("[-24, 24]", new DalroVio.Graphics.Rect(10d, -24d, 24990d, 48d), IEQ_SPACES, IEQ_MAG_SPACES);
    private static readonly ZoomEntry m_phaseBounds = new ZoomEntry("[-180, 180]", new DalroVio.Graphics.Rect(10d, -180d, 24990d, 360d), IEQ_SPACES, IEQ_PHASE_SPACES);
    private static readonly ZoomEntry m_coherenceBounds = new ZoomEntry("[-3, 1]", new DalroVio.Graphics.Rect(10d, -3d, 24990d, 4d), IEQ_SPACES, 1);
    public static readonly DependencyProperty FlipVerticallyProperty = DependencyProperty.Register(nameof(FlipVertically), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    /// <summary>
    /// Pairs each averaging mode with its display label; the array order is the order the items are
    /// listed in.
    /// </summary>
    private static readonly KeyValuePair<AverageEnum, string>[] m_averagingItems = new[]
              {
         new KeyValuePair<AverageEnum, string>(AverageEnum.None, "None"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.FIFO2, "FIFO 2"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.FIFO4, "FIFO 4"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.FIFO8, "FIFO 8"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.FIFO16, "FIFO 16"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var1, "1s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var2, "2s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var3, "3s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var4, "4s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var5, "5s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var6, "6s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var7, "7s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var8, "8s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var9, "9s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Var10, "10s"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Fast, "Fast"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Slow, "Slow"),
        new KeyValuePair<AverageEnum, string>(AverageEnum.Infinite, "Infinite"),
              }; public static System.Collections.ObjectModel.ReadOnlyCollection<KeyValuePair<AverageEnum, string>> AveragingItemsCollection
    {
      // Each call wraps the same backing array in a new ReadOnlyCollection, so callers never share
      // a mutable reference to it.
      get
      {
        // We return an immutable read only collection in case anyone tries to mess with it.
        return Array.AsReadOnly(m_averagingItems);
      }
    }

    public static readonly DependencyProperty ShowBottomScaleProperty = DependencyProperty.Register(nameof(ShowBottomScale), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowCustomCurvesProperty = DependencyProperty.Register(nameof(ShowCustomCurves), typeof(bool), typeof(BaseEqualizerControl), new UIPropertyMetadata(true));
    public static readonly DependencyProperty ShowLeftScaleProperty = DependencyProperty.Register(nameof(ShowLeftScale), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowRightScaleProperty = DependencyProperty.Register(nameof(ShowRightScale), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true));
    /// <summary>
    /// Changing CanDisable raises CanExecuteChanged on DisableAllFiltersCommand through
    /// OnCanDisabled.
    /// </summary>
    public static readonly DependencyProperty CanDisableProperty = DependencyProperty.Register(nameof(CanDisable), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(true, OnCanDisabled));
    public static readonly DependencyProperty CanMergeGroupsIntoLayerProperty = DependencyProperty.Register(nameof(CanMergeGroupsIntoLayer), typeof(bool), typeof(BaseEqualizerControl), new PropertyMetadata(false));
    private static readonly KeyValuePair<SmoothingEnum, string>[] m_smoothingItems = new[]
        {
          // The Order in the list is not the same order as the SmoothingEnum, because we don't want to change the SmoothingEnum Serialization order
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.None, "None"),
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver48, "1/48th"),
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver24, "1/24th"),
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver12, "1/12th"),
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver6, "1/6th"),
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver3, "1/3th"),
         new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.Octave, "Octave")
              };    public static System.Collections.ObjectModel.ReadOnlyCollection<KeyValuePair<SmoothingEnum, string>> SmoothingItemsCollection
    {
      // Like AveragingItemsCollection, each call returns a fresh read-only wrapper over the same
      // array, so index-based lookups such as the one in commonProperties stay stable.
      get
      {
        // We return an immutable read only collection in case anyone tries to mess with it.
        return Array.AsReadOnly(m_smoothingItems);
      }
    }
    /// <summary>
    /// Static, so every instance of this control and its subclasses sees the same smoothing and
    /// coherence settings; it is created on first access through SharedProperties.
    /// </summary>
    private static commonProperties m_sharedProperties;
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// When false, SetLastEqPoints returns before touching any subscriptions, so the control never
    /// attaches to the equalizer or generator events. Subclasses can override this to decouple
    /// interaction from showing custom curves.
    /// </summary>
    protected virtual bool SupportEqInteraction => ShowCustomCurves;

    public bool CanCopyPaste
    {
      get { return (bool)GetValue(CanCopyPasteProperty); }
      set { SetValue(CanCopyPasteProperty, value); }
    }

    public bool CanDisable
    {
      get { return (bool)GetValue(CanDisableProperty); }
      set { SetValue(CanDisableProperty, value); }
    }

    public bool CanImportExport
    {
      get { return (bool)GetValue(CanImportExportProperty); }
      set { SetValue(CanImportExportProperty, value); }
    }

    public bool CanMergeGroupsIntoLayer
    {
      get { return (bool)GetValue(CanMergeGroupsIntoLayerProperty); }
      set { SetValue(CanMergeGroupsIntoLayerProperty, value); }
    }

    public bool CanReset
    {
      get { return (bool)GetValue(CanResetProperty); }
      set { SetValue(CanResetProperty, value); }
    }

    public bool CanToggleDlyPolEffect
    {
      get { return (bool)GetValue(CanToggleDlyPolEffectProperty); }
      set { SetValue(CanToggleDlyPolEffectProperty, value); }
    }

    public bool CanToggleGainEffect
    {
      get { return (bool)GetValue(CanToggleGainEffectProperty); }
      set { SetValue(CanToggleGainEffectProperty, value); }
    }

    public ZoomEntry CoherenceBounds => m_coherenceBounds;

    public IProvideCustomCurves CustomCurvesProvider { get; }

    public ICommand DisableAllFiltersCommand { get; }

    public double FiltersParamsHeight
    {
      get { return (double)GetValue(FiltersParamsHeightProperty); }
      set { SetValue(FiltersParamsHeightProperty, value); }
    }

    public bool FlipVertically
    {
      get { return (bool)GetValue(FlipVerticallyProperty); }
      set { SetValue(FlipVerticallyProperty, value); }
    }

    /// <summary>
    /// Upper display limit mirrored from or pushed to the selected custom curves; the Equals check
    /// stops a repeated value from raising PropertyChanged or writing to the curves again.
    /// </summary>
    public double HfDisplay
    {
      get { return m_hfDisplay; }
      set
      {
        if (m_hfDisplay.Equals(value))
          return;

        m_hfDisplay = value;
        OnPropertyChanged(nameof(HfDisplay));
        // Skipped while updateSlectedCurveProperties is copying values in from the selected curve,
        // so reading a curve's limit does not write it back out to all selected curves.
        setHfDisplayToCurves();
      }
    }

    public bool ImportExportTargetIsTheEqualizer
    {
      get { return (bool)GetValue(ImportExportTargetIsTheEqualizerProperty); }
      set { SetValue(ImportExportTargetIsTheEqualizerProperty, value); }
    }

    /// <summary>
    /// Lower display limit, handled the same way as HfDisplay: an unchanged value is ignored,
    /// otherwise it notifies and is written to each selected custom curve.
    /// </summary>
    public double LfDisplay
    {
      get { return m_lfDisplay; }
      set
      {
        if (m_lfDisplay.Equals(value))
          return;

        m_lfDisplay = value;
        OnPropertyChanged(nameof(LfDisplay));
        setLfDisplayToCurves();
      }
    }

    public ZoomEntry MagnitudeBounds => m_magnitudeBounds;

    public IReadOnlyObservableList<EqualizerWrapper> OtherEqualizersCollection
    {
      get { return (IReadOnlyObservableList<EqualizerWrapper>)GetValue(OtherEqualizersCollectionProperty); }
      protected set { SetValue(m_otherEqualizersCollectionPropertyKey, value); }
    }

    public object OverEqualizerTopContent
    {
      get { return GetValue(OverEqualizerTopContentProperty); }
      set { SetValue(OverEqualizerTopContentProperty, value); }
    }

    public DataTemplate OverEqualizerTopContentTemplate
    {
      get { return (DataTemplate)GetValue(OverEqualizerTopContentTemplateProperty); }
      set { SetValue(OverEqualizerTopContentTemplateProperty, value); }
    }

    public ZoomEntry PhaseBounds => m_phaseBounds;

    public ICommand ResetAllLayersCommand { get; }

    public ICommand ResetEqualizerCommand { get; }

    /// <summary>
    /// Lazily creates the single commonProperties instance the first time it is read; later reads
    /// return that same object.
    /// </summary>
    public static ICommonEqualizerProperties SharedProperties => m_sharedProperties ?? (m_sharedProperties = new commonProperties());

    public bool ShowBottomScale
    {
      get { return (bool)GetValue(ShowBottomScaleProperty); }
      set { SetValue(ShowBottomScaleProperty, value); }
    }

    public bool ShowControls
    {
      get { return (bool)GetValue(ShowControlsProperty); }
      set { SetValue(ShowControlsProperty, value); }
    }

    public bool ShowCustomCurves
    {
      get { return (bool)GetValue(ShowCustomCurvesProperty); }
      set { SetValue(ShowCustomCurvesProperty, value); }
    }

    public bool ShowLeftScale
    {
      get { return (bool)GetValue(ShowLeftScaleProperty); }
      set { SetValue(ShowLeftScaleProperty, value); }
    }

    public bool ShowRightScale
    {
      get { return (bool)GetValue(ShowRightScaleProperty); }
      set { SetValue(ShowRightScaleProperty, value); }
    }
    /// <summary>
    /// Set only by tryRiseControlActivated and cleared only by tryRiseControlDectivated, so
    /// activation and deactivation callbacks alternate and never repeat.
    /// </summary>
    private bool m_activated;
    /// <summary>
    /// Gate checked by SetLastEqPoints. It is true from construction until deactivation, set again
    /// on activation, and can be toggled by subclasses through CanSetLastPoints.
    /// </summary>
    private bool m_canSetLastPoints;
    private double m_hfDisplay;
    /// <summary>
    /// Re-entrancy flag that marks an inbound copy from the selected curve, so the LF/HF setters do
    /// not write the values back to the curves.
    /// </summary>
    private bool m_isUpdatingSlectedCurveProperties;
    /// <summary>
    /// The curve whose PropertyChanged this control is currently subscribed to, kept so the handler
    /// can be detached when the selection changes or the control deactivates.
    /// </summary>
    private ICustomCurve m_lastSelectedCurve;
    private double m_lfDisplay;

    public interface ICommonEqualizerProperties
    {
      double CoherenceThreshold { get; set; }

      KeyValuePair<SmoothingEnum, string> SmoothingMagnitude { get; set; }

      KeyValuePair<SmoothingEnum, string> SmoothingPhase { get; set; }
    }

    /// <summary>
    /// Backing implementation for SharedProperties; each setter raises PropertyChanged only when
    /// the stored value actually changes.
    /// </summary>
    private class commonProperties : ICommonEqualizerProperties, INotifyPropertyChanged
    {
      private double m_coherenceThreshold;
      private KeyValuePair<SmoothingEnum, string> m_smoothingMagnitude;
      private KeyValuePair<SmoothingEnum, string> m_smoothingPhase;
      public event PropertyChangedEventHandler PropertyChanged;

      public double CoherenceThreshold
      {
        get
        {
          return m_coherenceThreshold;
        }
        set
        {
          // Negative thresholds are clamped to zero before the comparison. For example, setting
          // -0.5 when the value is already 0 stores nothing and raises no event.
          if (value < 0)
            value = 0;
          // object.Equals boxes both doubles and compares their values, so an equal value is a
          // no-op.
          if (object.Equals(value, m_coherenceThreshold))
            return;
          m_coherenceThreshold = value;
          OnPropertyChanged(nameof(CoherenceThreshold));
        }
      }

      public KeyValuePair<SmoothingEnum, string> SmoothingMagnitude
      {
        get
        {
          return m_smoothingMagnitude;
        }

        set
        {
          if (object.Equals(value, m_smoothingMagnitude))
            return;
          m_smoothingMagnitude = value;
          OnPropertyChanged(nameof(SmoothingMagnitude));
        }
      }

      public KeyValuePair<SmoothingEnum, string> SmoothingPhase
      {
        get
        {
          return m_smoothingPhase;
        }
        set
        {
          if (object.Equals(value, m_smoothingPhase))
            return;
          m_smoothingPhase = value;
          OnPropertyChanged(nameof(SmoothingPhase));
        }
      }

      internal commonProperties()
      {
        // Index 3 of the smoothing list is OctaveOver12 ("1/12th"), so magnitude and phase
        // smoothing both start at 1/12 octave, and the coherence threshold starts at zero.
        m_smoothingMagnitude = SmoothingItemsCollection[3];
        m_smoothingPhase = SmoothingItemsCollection[3];
        m_coherenceThreshold = 0;
      }

      private void OnPropertyChanged(string propertyName)
      {
        var handler = PropertyChanged;

        if (handler != null)
          handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    public BaseEqualizerControl()
    {
      // In the designer the constructor stops here, so the commands and CustomCurvesProvider stay
      // null and no lifecycle handlers are attached.
      if (DesignerProperties.GetIsInDesignMode(this))
        return;
      // Each command pairs the confirming action with a can-execute check based on the Can* flag
      // and on whether the equalizer is writeable.
      ResetAllLayersCommand = new DelegateCommand(innerResetAllLayers, CanResetAllLayers);
      ResetEqualizerCommand = new DelegateCommand(innerResetEqualizer, CanResetEqualizer);
      DisableAllFiltersCommand = new DelegateCommand(innerDisableAllFilters, CanDisableAllFilters);
      // Resolved from the Caliburn.Micro IoC container, so a registration of IProvideCustomCurves
      // must exist before the control is constructed.
      CustomCurvesProvider = IoC.Get<IProvideCustomCurves>();

      // Allows SetLastEqPoints to run before the first activation.
      m_canSetLastPoints = true;

      IsVisibleChanged += onControlIsVisibleChanged;
      Loaded += onControlLoaded;
      Unloaded += onControlUnloaded;
    }

    /// <summary>
    /// Raised by the provider; only a change of SelectedCustomCurve matters. It moves the curve
    /// subscription to the new curve and copies its LF/HF limits into this control.
    /// </summary>
    private void CustomCurvesProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IProvideCustomCurves.SelectedCustomCurve))
      {
        attachSelectedCurveEvents();
        updateSlectedCurveProperties();
      }
    }

    /// <summary>
    /// Keeps the generator subscriptions in step with monitoring: both events first unsubscribe,
    /// and only MonitorStarted subscribes again, so a repeated start never leaves the handler
    /// attached twice.
    /// </summary>
    protected virtual void equalizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "MonitorStopped" ||
          e.PropertyName == "MonitorStarted")
      {
        var generator = (GetEqualizer() as IProvideCompositePointGenerator)?.FrequencyResponseGenerator;

        if (generator == null)
          return;

        UnloadGeneratorEvents(generator);

        if (e.PropertyName == "MonitorStarted")
          LoadGeneratorEvents(generator);
      }
    }

    /// <summary>
    /// Reacts only to LF/HF display changes on the subscribed curve and reloads both limits from
    /// the provider's current selection rather than from the sender.
    /// </summary>
    private void m_lastSelectedCurve_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(ICustomCurve.HFDisplay) ||
          e.PropertyName == nameof(ICustomCurve.LFDisplay))
        updateSlectedCurveProperties();
    }
    private void onControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Showing activates and hiding deactivates.
      OnControlIsVisibleChanged((bool)e.OldValue, (bool)e.NewValue);

      // Both checks run on every visibility change, but their conditions exclude each other, so at
      // most one of them acts.
      tryRiseControlActivated();
      tryRiseControlDectivated();
    }
    private void onControlLoaded(object sender, RoutedEventArgs e)
    {
      OnControlLoaded();

      tryRiseControlActivated();
    }
    private void onControlUnloaded(object sender, RoutedEventArgs e)
    {
      OnControlUnloaded();

      tryRiseControlDectivated();
    }
    /// <summary>
    /// Subscribed to both the magnitude and phase generators. With both flags false,
    /// SetLastEqPoints leaves subscriptions alone and only re-asserts this equalizer as the
    /// provider's LastSelectedEqId; calls from a worker thread are queued to the dispatcher.
    /// </summary>
    protected virtual void ResponseGenerator_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName?.Equals("Points") ?? false)
        // We got an update in points so we refresh the LastEquValues
        SetLastEqPoints(false);
    }
    /// <summary>
    /// Moves the PropertyChanged subscription from the previous curve to the provider's current
    /// selection. Returns early when the reference is unchanged, which also covers both being null,
    /// so a handler is never added twice.
    /// </summary>
    private void attachSelectedCurveEvents()
    {
      var curve = CustomCurvesProvider.SelectedCustomCurve;

      if (object.ReferenceEquals(m_lastSelectedCurve, curve))
        return;

      if (m_lastSelectedCurve != null)
        m_lastSelectedCurve.PropertyChanged -= m_lastSelectedCurve_PropertyChanged;

      m_lastSelectedCurve = curve;

      if (m_lastSelectedCurve != null)
        m_lastSelectedCurve.PropertyChanged += m_lastSelectedCurve_PropertyChanged;
    }
    /// <summary>
    /// Drops the subscription and forgets the curve, so the next attach always subscribes again
    /// even if the selection has not changed.
    /// </summary>
    private void detachSelectedCurveEvents()
    {
      if (m_lastSelectedCurve != null)
        m_lastSelectedCurve.PropertyChanged -= m_lastSelectedCurve_PropertyChanged;

      m_lastSelectedCurve = null;
    }
    /// <summary>
    /// Asks for confirmation with localized text and title. The dialog defaults to No, and only an
    /// explicit Yes disables the filters.
    /// </summary>
    private void innerDisableAllFilters()
    {
      string txt = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmDisableAllFilters);
      string title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmDisableAllFiltersTitle);

      if (IoC.Get<ShowMessageBox>().Invoke(txt, title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        DisableAllFilters();
    }
    private void innerResetAllLayers()
    {
      string txt = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetLayer);

      // The prompt depends on the layer count: with one layer the single-layer text is used, and
      // with two or more the all-layers text replaces it.
      if (this.GetEqualizer().Layers.Count > 1)
        txt = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetAllLayers);

      if (IoC.Get<ShowMessageBox>().Invoke(txt, "Reset", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        ResetAllLayers();
    }
    private void innerResetEqualizer()
    {
      string txt = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetEqualizer);

      if (IoC.Get<ShowMessageBox>().Invoke(txt, "Reset", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        ResetEqualizer();
    }
    /// <summary>
    /// The null-conditional access compared with true makes a missing equalizer count as not
    /// writeable, so the command is disabled when DataContext is not an IEqualizer.
    /// </summary>
    protected virtual bool CanDisableAllFilters()
    {
      return CanDisable && this.GetEqualizer()?.IsWriteable == true;
    }
    protected virtual bool CanResetAllLayers()
    {
      return CanReset && this.GetEqualizer()?.IsWriteable == true;
    }
    protected virtual bool CanResetEqualizer()
    {
      return CanReset && this.GetEqualizer()?.IsWriteable == true;
    }
    /// <summary>
    /// Only a direct TabItem parent is checked. Inside an unselected tab, a request that would
    /// attach events is refused, while detach-only and plain refresh requests still pass.
    /// </summary>
    protected virtual bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
    {
      var parentTab = this.Parent as TabItem;

      if (parentTab == null)
        return true;

      if (needLoadEvents && parentTab.IsSelected == false)
        return false;

      return true;
    }
    protected void CanSetLastPoints(bool value)
    {
      m_canSetLastPoints = value;
    }
    /// <summary>
    /// Disables filters on each layer of the equalizer in turn.
    /// </summary>
    protected virtual void DisableAllFilters()
    {
      foreach (var curLayer in GetEqualizer().Layers)
        curLayer.DisableAllFilters();
    }
    /// <summary>
    /// Reads DataContext through Caliburn.Micro's Execute.OnUIThread so the read happens on the UI
    /// thread even when called from elsewhere. The result is null unless DataContext implements
    /// IEqualizer.
    /// </summary>
    protected virtual IEqualizer GetEqualizer()
    {
      IEqualizer result = null;

      Execute.OnUIThread(() => result = DataContext as IEqualizer);

      return result;
    }
    protected virtual string GetEqualizerId()
    {
      return GetEqualizer().UniqueId;
    }
    /// <summary>
    /// Subscribes to the equalizer's own PropertyChanged and, if it exposes a composite generator,
    /// to that generator's magnitude and phase events.
    /// </summary>
    protected virtual void LoadEqualizerEvents(IEqualizer equalizer)
    {
      equalizer.PropertyChanged += equalizer_PropertyChanged;

      var generator = (equalizer as IProvideCompositePointGenerator)?.FrequencyResponseGenerator;

      if (generator != null)
        LoadGeneratorEvents(generator);
    }
    protected virtual void LoadGeneratorEvents(CompositeFrequencyResponseGenerator generator)
    {
      generator.Magnitude.PropertyChanged += ResponseGenerator_PropertyChanged;
      generator.Phase.PropertyChanged += ResponseGenerator_PropertyChanged;
    }
    /// <summary>
    /// The gate is reopened before SetLastEqPoints(true), or that call would return at once. The
    /// provider handler is removed before it is added, so repeated activations keep a single
    /// subscription.
    /// </summary>
    protected virtual void OnControlActivated()
    {
      CanSetLastPoints(true);
      SetLastEqPoints(true);
      attachSelectedCurveEvents();
      CustomCurvesProvider.PropertyChanged -= CustomCurvesProvider_PropertyChanged;
      CustomCurvesProvider.PropertyChanged += CustomCurvesProvider_PropertyChanged;
      updateSlectedCurveProperties();
    }
    protected virtual void OnControlDeactivated()
    {
      // Runs before the gate is closed, because with m_canSetLastPoints already false this call
      // would return without unsubscribing or clearing LastSelectedEqId.
      SetLastEqPoints(false, true);
      CanSetLastPoints(false);
      CustomCurvesProvider.PropertyChanged -= CustomCurvesProvider_PropertyChanged;
      detachSelectedCurveEvents();
    }
    protected virtual void OnControlIsVisibleChanged(bool oldValue, bool newValue)
    {
    }
    protected virtual void OnControlLoaded()
    {
    }
    protected virtual void OnControlUnloaded()
    {
    }
    protected virtual void OnDeconstructed()
    {
    }
    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = PropertyChanged;

      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
    protected virtual void ResetAllLayers()
    {
      GetEqualizer().ResetAllLayers();
    }
    protected virtual void ResetEqualizer()
    {
      GetEqualizer().Reset();
    }
    /// <summary>
    /// The flag pairs give three cases. (true, false) detaches and then reattaches the equalizer
    /// events and claims LastSelectedEqId. (false, true) detaches and clears the id only if it
    /// holds this equalizer's id. (false, false) leaves the subscriptions alone and just claims the
    /// id.
    /// </summary>
    protected void SetLastEqPoints(bool needLoadEvents, bool needUnloadEvents = false)
    {
      if (Dispatcher.Thread != Thread.CurrentThread)
      {
        // Off the UI thread the call is re-posted at Background priority and returns immediately,
        // so the work happens later and the caller does not wait for it.
        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.SetLastEqPoints(needLoadEvents, needUnloadEvents)));

        return;
      }

      if (m_canSetLastPoints == false)
        return;

      var equalizer = GetEqualizer();

      // Nothing is done unless DataContext is an equalizer that exposes a frequency-response
      // generator.
      if (equalizer == null ||
          (equalizer as IProvideCompositePointGenerator)?.FrequencyResponseGenerator == null)
        return;

      if (SupportEqInteraction == false || CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents) == false)
        return;

      // Not only a new visible EQ control will want to attach to an equalizer ; controls that were hidden might want
      // to detach current eq events if they are gettting back to the visible state.

      var eqId = GetEqualizerId();

      // Detaching before attaching means a repeated activation does not leave the handlers
      // attached twice, since subscribing the same delegate again would make it fire twice.
      if (needUnloadEvents || needLoadEvents)
        UnloadEqualizerEvents(equalizer);

      if (needUnloadEvents)
      {
        // If we are the ones that set the last equalizer we also want to unset it.
        if (CustomCurvesProvider.LastSelectedEqId == eqId)
          CustomCurvesProvider.LastSelectedEqId = "";
      }
      else
      {
        CustomCurvesProvider.LastSelectedEqId = eqId;
      }

      if (needLoadEvents)
        LoadEqualizerEvents(equalizer);
    }
    protected virtual void UnloadEqualizerEvents(IEqualizer equalizer)
    {
      equalizer.PropertyChanged -= equalizer_PropertyChanged;

      var generator = (equalizer as IProvideCompositePointGenerator)?.FrequencyResponseGenerator;

      if (generator != null)
        UnloadGeneratorEvents(generator);
    }
    protected virtual void UnloadGeneratorEvents(CompositeFrequencyResponseGenerator generator)
    {
      generator.Magnitude.PropertyChanged -= ResponseGenerator_PropertyChanged;
      generator.Phase.PropertyChanged -= ResponseGenerator_PropertyChanged;
    }
    /// <summary>
    /// Runs on the finalizer thread rather than the dispatcher thread, so an OnDeconstructed
    /// override cannot rely on UI access.
    /// </summary>
    ~BaseEqualizerControl()
    {
      OnDeconstructed();
    }
    private static void OnCanDisabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as BaseEqualizerControl).DisableAllFiltersCommand.TryRaiseCanExecuteChanged();
    }
    private static void OnCanResetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as BaseEqualizerControl).ResetAllLayersCommand.TryRaiseCanExecuteChanged();
      (d as BaseEqualizerControl).ResetEqualizerCommand.TryRaiseCanExecuteChanged();
    }

    /// <summary>
    /// Copies the value from a snapshot of SelectedCustomCurves taken with ToList, so the loop does
    /// not enumerate the provider's live list while setting curve properties.
    /// </summary>
    private void setHfDisplayToCurves()
    {
      if (m_isUpdatingSlectedCurveProperties)
        return;

      // It happened once that we had a list modified error, just to be safe we are using ToList
      foreach (var curCurve in CustomCurvesProvider.SelectedCustomCurves.ToList())
        curCurve.HFDisplay = HfDisplay;
    }

    private void setLfDisplayToCurves()
    {
      if (m_isUpdatingSlectedCurveProperties)
        return;

      // It happened once that we had a list modified error, just to be safe we are using ToList
      foreach (var curCurve in CustomCurvesProvider.SelectedCustomCurves.ToList())
        curCurve.LFDisplay = LfDisplay;
    }

    /// <summary>
    /// Activation needs the control to be both loaded and visible and not already active; whichever
    /// of Loaded or IsVisibleChanged completes that state triggers it.
    /// </summary>
    private void tryRiseControlActivated()
    {
      if (IsLoaded == false ||
          IsVisible == false ||
          m_activated == true)
        return;

      m_activated = true;
      OnControlActivated();
    }
    /// <summary>
    /// This deactivates only if currently active and either unloaded or hidden. It is reached from
    /// Unloaded and IsVisibleChanged.
    /// </summary>
    private void tryRiseControlDectivated()
    {
      if (m_activated == false)
        return;

      if (IsLoaded &&
          IsVisible)
        return;

      m_activated = false;
      OnControlDeactivated();
    }
    /// <summary>
    /// Copies LF then HF from the selected curve into this control while the flag is set. For
    /// example, a curve with LFDisplay 20 sets LfDisplay to 20 without writing 20 to the other
    /// selected curves. With no selection, both limits keep their current values.
    /// </summary>
    private void updateSlectedCurveProperties()
    {
      m_isUpdatingSlectedCurveProperties = true;

      var lastCurve = CustomCurvesProvider.SelectedCustomCurve;

      if (lastCurve != null)
      {
        LfDisplay = lastCurve.LFDisplay;
        HfDisplay = lastCurve.HFDisplay;
      }

      m_isUpdatingSlectedCurveProperties = false;
    }
  }
}

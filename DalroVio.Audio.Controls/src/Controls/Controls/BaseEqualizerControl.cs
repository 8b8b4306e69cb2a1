/*
 * A base WPF control for equalizer views. It raises OnControlActivated only when the control is
 * both loaded and visible, and OnControlDeactivated when it stops being so. On those transitions
 * SetLastEqPoints records or clears the bound equalizer's id in the shared custom-curves provider.
 * It also adds or removes handlers on the equalizer and on its magnitude and phase generators.
 * Separately, LF/HF display limits are mirrored both ways between this control and the provider's
 * selected custom curves, with a flag that breaks the feedback loop. Static tables provide the
 * averaging and smoothing choices, the plot bounds and a lazily created settings object shared by
 * all instances.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Localization;
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesOperations.Enums;
using AverageEnum = DalroVio.CurvesAnalyzer.Enums.AverageEnum;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Globalization;
using DalroVio.Graphics.Windows;
using DalroVio.MVVM.Windows;
using DalroVio.Windows.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DalroVio.Audio.Controls.Controls
{
  public class BaseEqualizerControl : UserControl, INotifyPropertyChanged
  {
    #region Member Fields

    /// <summary>
    /// The order here is the order in which the choices are exposed through
    /// AveragingItemsCollection.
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
    };

    /// <summary>
    /// The order matters because CommonProperties takes index 3 as its default, which is the
    /// OctaveOver12 "1/12th" entry.
    /// </summary>
    private static readonly KeyValuePair<SmoothingEnum, string>[] m_smoothingItems = new[]
    {
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.None, "None"),
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver48, "1/48th"),
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver24, "1/24th"),
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver12, "1/12th"),
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver6, "1/6th"),
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.OctaveOver3, "1/3th"),
      new KeyValuePair<SmoothingEnum, string>(SmoothingEnum.Octave, "Octave"),
    };
    /// <summary>
    /// IEQ_SPACES is passed to every ZoomEntry below, paired with IEQ_MAG_SPACES for magnitude,
    /// IEQ_PHASE_SPACES for phase and 1 for coherence.
    /// </summary>
    public const int IEQ_SPACES = 8;
    public const int IEQ_MAG_SPACES = 6;
    public const int IEQ_PHASE_SPACES = 9;

    /// <summary>
    /// Read as origin plus size, the rectangle spans x from 10 to 10 + 24990 = 25000 and y from -24
    /// to -24 + 48 = 24, which matches the label.
    /// </summary>
    private static readonly ZoomEntry m_magnitudeBounds = new ZoomEntry("[-24, 24]", new DalroVio.Graphics.Rect(10, -24.0, 24990, 48),
        BaseEqualizerControl.IEQ_SPACES, BaseEqualizerControl.IEQ_MAG_SPACES);

    /// <summary>
    /// Same x span as magnitude, and y runs from -180 to -180 + 360 = 180.
    /// </summary>
    private static readonly ZoomEntry m_phaseBounds = new ZoomEntry("[-180, 180]", new DalroVio.Graphics.Rect(10, -180.0, 24990, 360),
        BaseEqualizerControl.IEQ_SPACES, BaseEqualizerControl.IEQ_PHASE_SPACES);

    // Coherence
    private static readonly ZoomEntry m_coherenceBounds = new ZoomEntry("[-3, 1]", new DalroVio.Graphics.Rect(10, -3.0, 24990, 4),
        BaseEqualizerControl.IEQ_SPACES, 1);

    /// <summary>
    /// Created on first read of SharedProperties; being static, one instance serves every control.
    /// </summary>
    private static BaseEqualizerControl.CommonProperties m_sharedProperties;
    /// <summary>
    /// True between OnControlActivated and OnControlDeactivated, so each of them fires once per
    /// transition even if several events arrive.
    /// </summary>
    private bool m_activated;
    /// <summary>
    /// Gate checked by SetLastEqPoints; opened at construction and on activation, closed right
    /// after the deactivation call.
    /// </summary>
    private bool m_canSetLastPoints;
    private double m_hfDisplay;
    /// <summary>
    /// Set while values are copied from the selected curve, so the LF/HF setters do not push them
    /// back out to the curves.
    /// </summary>
    private bool m_isUpdatingSlectedCurveProperties;
    /// <summary>
    /// Remembered so its PropertyChanged handler can later be removed from the same object.
    /// </summary>
    private ICustomCurve m_lastSelectedCurve;
    private double m_lfDisplay;

    #endregion Member Fields

    #region Public Properties and Indexers

    public ZoomEntry MagnitudeBounds
    {
      get { return BaseEqualizerControl.m_magnitudeBounds; }
    }

    public ZoomEntry PhaseBounds
    {
      get { return BaseEqualizerControl.m_phaseBounds; }
    }

    // Coherence
    public static ZoomEntry CoherenceBounds
    {
      get { return BaseEqualizerControl.m_coherenceBounds; }
    }
    public static ReadOnlyCollection<KeyValuePair<AverageEnum, string>> AveragingItemsCollection
    {
      // Each read wraps the static array in a new read-only view, so callers cannot alter the
      // table.
      get { return Array.AsReadOnly(BaseEqualizerControl.m_averagingItems); }
    }

    public static ReadOnlyCollection<KeyValuePair<SmoothingEnum, string>> SmoothingItemsCollection
    {
      get { return Array.AsReadOnly(BaseEqualizerControl.m_smoothingItems); }
    }

    public IProvideCustomCurves CustomCurvesProvider { get; private set; }

    public static ICommonEqualizerProperties SharedProperties
    {
      // The first access creates the settings, and later reads from any instance get that same
      // object.
      get { return BaseEqualizerControl.m_sharedProperties ?? (BaseEqualizerControl.m_sharedProperties = new BaseEqualizerControl.CommonProperties()); }
    }

    public ICommand ResetEqualizerCommand
    {
      // A new command is built on every get; its can-execute delegate returns false unless a
      // subclass overrides CanResetEqualizer.
      get { return new DelegateCommand(innerResetEqualizer, CanResetEqualizer); }
    }

    public ICommand ResetAllLayersCommand
    {
      get { return new DelegateCommand(innerResetAllLayers, CanResetAllLayers); }
    }

    public ICommand DisableAllFiltersCommand
    {
      get { return new DelegateCommand(innerDisableAllFilters, CanDisableAllFilters); }
    }

    protected virtual bool SupportEqInteraction
    {
      get { return true; }
    }

    public double LfDisplay
    {
      get { return m_lfDisplay; }
      set
      {
        // Skipping equal values avoids redundant notifications and ends the round trip curve →
        // control → curve.
        if (m_lfDisplay.Equals(value))
          return;

        m_lfDisplay = value;
        OnPropertyChanged("LfDisplay");
        // Copies the new value to every selected custom curve unless it is being read from the
        // selected curve.
        setLfDisplayToCurves();
      }
    }

    public double HfDisplay
    {
      get { return m_hfDisplay; }
      set
      {
        if(m_hfDisplay.Equals(value))
          return;

        m_hfDisplay = value;
        OnPropertyChanged("HfDisplay");
        setHfDisplayToCurves();
      }
    }

    #endregion Public Properties and Indexers

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Events

    #region Constructor

    public BaseEqualizerControl()
    {
      // In the designer no wiring happens, so CustomCurvesProvider stays null and no lifecycle
      // handlers exist.
      if (DesignerProperties.GetIsInDesignMode(this))
        return;

      CustomCurvesProvider = IoC.Get<IProvideCustomCurves>();

      m_canSetLastPoints = true;
      IsVisibleChanged += onControlIsVisibleChanged;
      Loaded += onControlLoaded;
      Unloaded += onControlUnloaded;
    }

    ~BaseEqualizerControl()
    {
    }

    #endregion Constructor

    #region Methods

    /// <summary>
    /// Both tries run, but their conditions are exclusive: after a successful activation the
    /// control is loaded and visible, so deactivation returns early.
    /// </summary>
    private void onControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      OnControlIsVisibleChanged((bool)e.OldValue, (bool)e.NewValue);
      tryRiseControlActivated();
      tryRiseControlDectivated();
    }

    private void onControlUnloaded(object sender, RoutedEventArgs e)
    {
      OnControlUnloaded();
      tryRiseControlDectivated();
    }

    private void onControlLoaded(object sender, RoutedEventArgs e)
    {
      OnControlLoaded();
      tryRiseControlActivated();
    }

    // Called when a property belonging to FrequencyResponseGenerator has changed
    protected virtual void ResponseGenerator_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A change in the generated points only refreshes the last-selected id, passing false so
      // handlers are neither added nor removed.
      switch (e.PropertyName)
      {
        case "Points":
          SetLastEqPoints(false);
          break;
      }
    }

    private void m_lastSelectedCurve_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // When the selected curve's limits change, they are pulled into this control.
        case "HFDisplay":
        case "LFDisplay":
          updateSlectedCurveProperties();
          break;
      }
    }

    private void CustomCurvesProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // The subscription moves to the newly selected curve before its limits are read.
        case "SelectedCustomCurve":
          attachSelectedCurveEvents();
          updateSlectedCurveProperties();
          break;
      }
    }

    protected virtual void equalizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "MonitorStarted":
        case "MonitorStopped":
          var equalizer = GetEqualizer();
          if(equalizer == null)
            return;

          // Handlers are always removed first, so a start adds them exactly once and a stop leaves
          // them detached.
          UnloadGeneratorEvents(equalizer.FrequencyResponseGenerator);

          if(e.PropertyName == "MonitorStarted")
            LoadGeneratorEvents(equalizer.FrequencyResponseGenerator);
         break;
      }
    }

    private void attachSelectedCurveEvents()
    {
      var curve = CustomCurvesProvider.SelectedCustomCurve;
      // Returning on the same curve prevents a second subscription to one object.
      if (ReferenceEquals(m_lastSelectedCurve, curve))
        return;

      if(m_lastSelectedCurve != null)
        m_lastSelectedCurve.PropertyChanged -= m_lastSelectedCurve_PropertyChanged;

      m_lastSelectedCurve = curve;

      if (m_lastSelectedCurve != null)
        m_lastSelectedCurve.PropertyChanged += m_lastSelectedCurve_PropertyChanged;
    }

    private void detachSelectedCurveEvents()
    {
      if (m_lastSelectedCurve != null)
        m_lastSelectedCurve.PropertyChanged -= m_lastSelectedCurve_PropertyChanged;

      m_lastSelectedCurve = null;
    }

    private void innerDisableAllFilters()
    {
      var message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmDisableAllFilters);
      var caption = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmDisableAllFiltersTitle);
      // The default button is No, so dismissing with the default does nothing.
      var result = IoC.Get<ShowMessageBox>().Invoke(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
      if (result == MessageBoxResult.Yes)
        DisableAllFilters();
    }

    private void innerResetAllLayers()
    {
      var message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetLayer);
      // With more than one layer the prompt switches to the "all layers" wording.
      if (GetEqualizer().Layers.Count > 1)
        message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetAllLayers);

      if (IoC.Get<ShowMessageBox>().Invoke(message, "Reset", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        ResetAllLayers();
    }

    private void innerResetEqualizer()
    {
      var message = LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmResetEqualizer);
      if (IoC.Get<ShowMessageBox>().Invoke(message, "Reset", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        ResetEqualizer();
    }

    private void setHfDisplayToCurves()
    {
      if (m_isUpdatingSlectedCurveProperties)
        return;

      // ToList takes a snapshot of the selection before the loop assigns to each curve.
      var curves = CustomCurvesProvider.SelectedCustomCurves.ToList();
      foreach (var curve in curves)
        curve.HFDisplay = HfDisplay;
    }

    private void setLfDisplayToCurves()
    {
      if (m_isUpdatingSlectedCurveProperties)
        return;

      var curves = CustomCurvesProvider.SelectedCustomCurves.ToList();
      foreach (var curve in curves)
        curve.LFDisplay = LfDisplay;
    }

    private void tryRiseControlActivated()
    {
      // Activation requires loaded, visible and not already active.
      if (!IsLoaded || !IsVisible || m_activated)
        return;

      m_activated = true;
      OnControlActivated();
    }

    private void tryRiseControlDectivated()
    {
      if (!m_activated)
        return;

      // Stays active while still loaded and visible; deactivates when either is lost.
      if(IsLoaded && IsVisible)
        return;

      m_activated = false;
      OnControlDeactivated();
    }

    private void updateSlectedCurveProperties()
    {
      // The flag covers both assignments; if no curve is selected, LfDisplay and HfDisplay keep
      // their values.
      m_isUpdatingSlectedCurveProperties = true;
      var curve = CustomCurvesProvider.SelectedCustomCurve;
      if (curve != null)
      {
        LfDisplay = curve.LFDisplay;
        HfDisplay = curve.HFDisplay;
      }
      m_isUpdatingSlectedCurveProperties = false;
    }

    protected virtual bool CanDisableAllFilters()
    {
      return false;
    }

    protected virtual bool CanResetAllLayers()
    {
      return false;
    }

    protected virtual bool CanResetEqualizer()
    {
      return false;
    }

    /// <summary>
    /// Outside a TabItem this always allows the call. Inside one, only a request to load events is
    /// refused when the tab is not selected. Example: on an unselected tab, activation (true,
    /// false) is refused, but a points update (false, false) still sets the id.
    /// </summary>
    protected virtual bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
    {
      var controlItem = Parent as TabItem;
      if(controlItem == null)
        return true;

      return !needLoadEvents || controlItem.IsSelected;
    }

    protected void canSetLastPoints(bool value)
    {
      m_canSetLastPoints = value;
    }

    protected virtual void DisableAllFilters()
    {
      foreach (var layer in GetEqualizer().Layers)
        layer.DisableAllFilters();
    }

    protected virtual IEqualizer GetEqualizer()
    {
      IEqualizer equalizer = null;
      // DataContext is read on the UI thread and captured in the local, so this can be called from
      // other threads; the result is null when DataContext is not an IEqualizer.
      Execute.OnUIThread(() => equalizer = DataContext as IEqualizer);

      return equalizer;
    }

    protected virtual string GetEqualizerId()
    {
      return GetEqualizer().UniqueId;
    }

    // Loads all events if the Equalizer is activated
    // For example, attaches PropertyChanged events.
    protected virtual void LoadEqualizerEvents(IEqualizer equalizer)
    {
      equalizer.PropertyChanged += equalizer_PropertyChanged;
      LoadGeneratorEvents(equalizer.FrequencyResponseGenerator);
    }

    protected virtual void LoadGeneratorEvents(CompositeFrequencyResponseGenerator generator)
    {
      generator.Magnitude.PropertyChanged += ResponseGenerator_PropertyChanged;
      generator.Phase.PropertyChanged += ResponseGenerator_PropertyChanged;
    }

    protected virtual void OnControlActivated()
    {
      // The gate must be opened before SetLastEqPoints, which returns at once while it is closed.
      canSetLastPoints(true);
      SetLastEqPoints(true);

      attachSelectedCurveEvents();

      // Removing before adding keeps exactly one handler on the provider across repeated
      // activations.
      CustomCurvesProvider.PropertyChanged -= CustomCurvesProvider_PropertyChanged;
      CustomCurvesProvider.PropertyChanged += CustomCurvesProvider_PropertyChanged;
      updateSlectedCurveProperties();
    }

    protected virtual void OnControlDeactivated()
    {
      // Runs while the gate is still open, so handlers are removed and the id is cleared before
      // the gate closes.
      SetLastEqPoints(false, true);
      canSetLastPoints(false);

      CustomCurvesProvider.PropertyChanged -= CustomCurvesProvider_PropertyChanged;
      detachSelectedCurveEvents();
    }

    // Called when IsVisible property has changed value
    protected virtual void OnControlIsVisibleChanged(bool oldValue, bool newValue)
    {
    }

    protected virtual void OnControlLoaded()
    {
    }

    protected virtual void OnControlUnloaded()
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

    protected void SetLastEqPoints(bool needLoadEvents, bool needUnloadEvents = false)
    {
      // Calls from other threads are re-queued on the control's dispatcher at Background priority
      // with the same arguments, and this call returns.
      if (Dispatcher.Thread != Thread.CurrentThread)
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => SetLastEqPoints(needLoadEvents, needUnloadEvents)));
        return;
      }

      if(!m_canSetLastPoints)
        return;

      var equalizer = GetEqualizer();
      if (equalizer == null || equalizer.FrequencyResponseGenerator == null)
        return;

      // Subclasses can opt out entirely through SupportEqInteraction or refuse case by case
      // through CanSetLastEqPoints.
      if (!SupportEqInteraction || !CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents))
        return;


      var eqId = GetEqualizerId();

      // Handlers are removed before any re-add, so a load never doubles a subscription.
      if (needUnloadEvents || needLoadEvents)
        UnloadEqualizerEvents(equalizer);


      if (needUnloadEvents)
      {
        // The id is cleared only if it still names this equalizer, so another equalizer that has
        // since claimed it keeps it.
        if(CustomCurvesProvider.LastSelectedEqId == eqId)
          CustomCurvesProvider.LastSelectedEqId = "";
      }
      else
      {
        CustomCurvesProvider.LastSelectedEqId = eqId;
      }

      // The three uses are: activation (true, false) unsubscribes, sets the id and resubscribes;
      // deactivation (false, true) unsubscribes and clears the id; a points update (false, false)
      // only sets the id.
      if (needLoadEvents)
        LoadEqualizerEvents(equalizer);
    }

    // Unloads all events if the Equalizer is deactivated
    // For example, detach PropertyChanged events.
    protected virtual void UnloadEqualizerEvents(IEqualizer equalizer)
    {
      equalizer.PropertyChanged -= equalizer_PropertyChanged;
      UnloadGeneratorEvents(equalizer.FrequencyResponseGenerator);
    }

    protected virtual void UnloadGeneratorEvents(CompositeFrequencyResponseGenerator generator)
    {
      generator.Magnitude.PropertyChanged -= ResponseGenerator_PropertyChanged;
      generator.Phase.PropertyChanged -= ResponseGenerator_PropertyChanged;
    }
    #endregion Methods

    #region Nested Types

    /// <summary>
    /// Smoothing and coherence settings held by the single shared SharedProperties object.
    /// </summary>
    public interface ICommonEqualizerProperties
    {
      double CoherenceThreshold { get; set; }
      KeyValuePair<SmoothingEnum, string> SmoothingPhase { get; set; }
      KeyValuePair<SmoothingEnum, string> SmoothingMagnitude { get; set; }
    }

    private class CommonProperties : INotifyPropertyChanged, ICommonEqualizerProperties
    {
      #region Member Fields

      private double m_coherenceThreshold;

      private KeyValuePair<SmoothingEnum, string> m_smoothingMagnitude;
      private KeyValuePair<SmoothingEnum, string> m_smoothingPhase;

      #endregion Member Fields

      #region Public Properties and Indexers
      public KeyValuePair<SmoothingEnum, string> SmoothingMagnitude
      {
        get { return m_smoothingMagnitude; }
        set
        {
          // Setters notify only on a real change, comparing key and label together.
          if (value.Equals(m_smoothingMagnitude))
            return;
          m_smoothingMagnitude = value;
          OnPropertyChanged("SmoothingMagnitude");
        }
      }
      public KeyValuePair<SmoothingEnum, string> SmoothingPhase
      {
        get { return m_smoothingPhase; }
        set
        {
          if (value.Equals(m_smoothingPhase))
            return;

          m_smoothingPhase = value;
          OnPropertyChanged("SmoothingPhase");
        }
      }
      public double CoherenceThreshold
      {
        get { return m_coherenceThreshold; }
        set
        {
          // Negative thresholds are clamped, so -0.5 is stored as 0, and an input already at 0
          // raises no notification.
          if (value < 0)
            value = 0;

          if (value.Equals(m_coherenceThreshold))
            return;

          m_coherenceThreshold = value;
          OnPropertyChanged("CoherenceThreshold");
        }
      }

      #endregion Public Properties and Indexers

      #region Events

      public event PropertyChangedEventHandler PropertyChanged;

      #endregion Events

      #region Constructor

      internal CommonProperties()
      {
        // Index 3 selects OctaveOver12 ("1/12th") for both magnitude and phase.
        m_smoothingMagnitude = SmoothingItemsCollection[3];
        m_smoothingPhase = SmoothingItemsCollection[3];
        m_coherenceThreshold = 0;
      }

      #endregion Constructor

      #region Methods

      private void OnPropertyChanged(string propertyName)
      {
        var handler = PropertyChanged;
        if (handler != null)
          handler(this, new PropertyChangedEventArgs(propertyName));
      }

      #endregion Methods

    }

    #endregion Nested Types
  }
}

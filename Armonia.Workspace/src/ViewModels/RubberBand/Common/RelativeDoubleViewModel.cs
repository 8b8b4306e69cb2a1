/*
 * Edits one double value across every selected component, through wrapper objects, together with
 * optional minimum and maximum limits and a limits-enabled flag. When the selection changes, a
 * derived class supplies the wrappers through UpdateSelection, and UpdateState rebuilds the range,
 * step, limits and shown value, either in relative mode (offsets from captured starting values) or
 * in absolute mode (shared values with mismatch flags). Setting Value or a limit pushes it to the
 * wrappers and reads it back to detect mismatches, while component property changes schedule
 * ReEvaluate* methods that read values back from the wrappers. The IsUpdating* and
 * IsSelectionUpdating flags keep the push and read-back paths from re-entering each other. Copy
 * and paste carry the limit entries only when the selection can accept them.
 */
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Common
{
    public abstract class RelativeDoubleViewModel : BaseRubberBandWithRelative
    {
        private bool m_canChangeMaxLimit;
        private bool m_canControlLimits;
        /// <summary>
        /// Wrappers for the current selection, replaced on every selection change; while null, the
        /// on*Changed push methods return without doing anything.
        /// </summary>
        private System.Collections.Generic.List<RelativeDoubleComponentWrapper> m_entities;
        /// <summary>
        /// Starting value shown in relative mode when linked items use an absolute value; it is
        /// subtracted from Value before pushing, so the wrappers receive an offset.
        /// </summary>
        private double m_initialRelativeLinkedValue;
        private bool m_isEnabled;
        private bool m_isMismatch;
        private bool m_limitsEnabled;
        private bool m_limitsEnabledMismatch;
        private double m_max;
        private double m_maxLimit;
        private bool m_maxLimitMismatch;
        private double m_min;
        private double m_minLimit;
        private bool m_minLimitMismatch;
        private double m_smallChange;
        private bool m_supportsLimits;
        private double m_value;
        /// <summary>
        /// Default range 10 to 30, limits equal to that range, and step 0.1; UpdateState overwrites
        /// these once a selection exists.
        /// </summary>
        protected RelativeDoubleViewModel(Armonia.Workspace.States.BaseWorkspaceState parent) : base(parent)
        {
            m_min = 10d;
            m_max = 30d;
            m_minLimit = m_min;
            m_maxLimit = m_max;
            m_smallChange = 0.1;
        }
        protected abstract double GetRelativeMax();
        protected abstract double GetRelativeMin();
        /// <summary>
        /// Used both as the tolerance for mismatch checks on pushes and as the fallback SmallChange
        /// when no wrapper has a valid step.
        /// </summary>
        protected abstract double GetTollerance();
        /// <summary>
        /// Receives the removed items (e.OldItems) and returns the wrapper list that becomes
        /// m_entities.
        /// </summary>
        protected abstract System.Collections.Generic.List<RelativeDoubleComponentWrapper> UpdateSelection(System.Collections.IList oldItems);
        [Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand.InClipboard()]
        public double Value
        {
            get
            {
                return m_value;
            }
            set
            {
                if (value == m_value)
                {
                    return;
                }
                m_value = DalroVio.Generic.DoubleChangeableValueCoercer.Coerce(value, SmallChange);
                if (LimitsEnabled)
                {
                    m_value = System.Math.Max(MinLimit, System.Math.Min(MaxLimit, m_value));
                }
                NotifyOfPropertyChange("Value");
                onValueChanged();
            }
        }
        public double Min
        {
            get
            {
                return m_min;
            }
            set
            {
                if (value == m_min)
                {
                    return;
                }
                m_min = value;
                NotifyOfPropertyChange("Min");
            }
        }
        /// <summary>
        /// Step passed to the coercer in the Value setter.
        /// </summary>
        public double SmallChange
        {
            get
            {
                return m_smallChange;
            }
            set
            {
                if (value == m_smallChange)
                {
                    return;
                }
                m_smallChange = value;
                NotifyOfPropertyChange("SmallChange");
            }
        }
        public double Max
        {
            get
            {
                return m_max;
            }
            set
            {
                if (value == m_max)
                {
                    return;
                }
                m_max = value;
                NotifyOfPropertyChange("Max");
            }
        }
        /// <summary>
        /// Besides notifying, the setter refreshes the overall mismatch, which
        /// EvaluateOverallMismatch takes from this flag alone.
        /// </summary>
        public virtual bool IsMismatch
        {
            get
            {
                return m_isMismatch;
            }
            set
            {
                if (value == m_isMismatch)
                {
                    return;
                }
                m_isMismatch = value;
                NotifyOfPropertyChange("IsMismatch");
                UpdateOverallMismatch();
            }
        }
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                if (value == m_isEnabled)
                {
                    return;
                }
                m_isEnabled = value;
                NotifyOfPropertyChange("IsEnabled");
            }
        }
        /// <summary>
        /// Re-entrancy guards with private setters: each one is raised while a push or read-back of
        /// its property runs, so the matching setter callback returns early.
        /// </summary>
        protected bool IsUpdatingValue
        {
            get;
            private set;
        }
        protected bool IsUpdatingMinLimit
        {
            get;
            private set;
        }
        protected bool IsUpdatingMaxLimit
        {
            get;
            private set;
        }
        protected bool IsUpdatingLimitsEnable
        {
            get;
            private set;
        }
        protected bool IsSelectionUpdating
        {
            get;
            private set;
        }
        /// <summary>
        /// In absolute mode, true when any wrapper has min/max limits; relative mode always forces
        /// it to false.
        /// </summary>
        public bool SupportsLimits
        {
            get
            {
                return m_supportsLimits;
            }
            protected set
            {
                if (value == m_supportsLimits)
                {
                    return;
                }
                m_supportsLimits = value;
                NotifyOfPropertyChange("SupportsLimits");
            }
        }
        /// <summary>
        /// Set only in absolute mode when limits are supported, and then to whether exactly one
        /// wrapper is selected; other UpdateState paths leave it as it was.
        /// </summary>
        public bool CanControlLimits
        {
            get
            {
                return m_canControlLimits;
            }
            protected set
            {
                if (value == m_canControlLimits)
                {
                    return;
                }
                m_canControlLimits = value;
                NotifyOfPropertyChange("CanControlLimits");
            }
        }
        public bool LimitsEnabledMismatch
        {
            get
            {
                return m_limitsEnabledMismatch;
            }
            protected set
            {
                if (value == m_limitsEnabledMismatch)
                {
                    return;
                }
                m_limitsEnabledMismatch = value;
                NotifyOfPropertyChange("LimitsEnabledMismatch");
            }
        }
        public bool LimitsEnabled
        {
            get
            {
                return m_limitsEnabled;
            }
            set
            {
                if (value == m_limitsEnabled)
                {
                    return;
                }
                m_limitsEnabled = value;
                NotifyOfPropertyChange("LimitsEnabled");
                onLimitsEnabledChanged();
            }
        }
        public bool MaxLimitMismatch
        {
            get
            {
                return m_maxLimitMismatch;
            }
            protected set
            {
                if (value == m_maxLimitMismatch)
                {
                    return;
                }
                m_maxLimitMismatch = value;
                NotifyOfPropertyChange("MaxLimitMismatch");
            }
        }
        public double MaxLimit
        {
            get
            {
                return m_maxLimit;
            }
            set
            {
                if (value == m_maxLimit)
                {
                    return;
                }
                m_maxLimit = value;
                NotifyOfPropertyChange("MaxLimit");
                onMaxLimitChanged();
            }
        }
        /// <summary>
        /// When false, copy leaves MaxLimit out of the clipboard and paste hides any MaxLimit entry
        /// from the base paste.
        /// </summary>
        public bool CanChangeMaxLimit
        {
            get
            {
                return m_canChangeMaxLimit;
            }
            set
            {
                if (value == m_canChangeMaxLimit)
                {
                    return;
                }
                m_canChangeMaxLimit = value;
                NotifyOfPropertyChange("CanChangeMaxLimit");
            }
        }
        public bool MinLimitMismatch
        {
            get
            {
                return m_minLimitMismatch;
            }
            protected set
            {
                if (value == m_minLimitMismatch)
                {
                    return;
                }
                m_minLimitMismatch = value;
                NotifyOfPropertyChange("MinLimitMismatch");
            }
        }
        public double MinLimit
        {
            get
            {
                return m_minLimit;
            }
            set
            {
                if (value == m_minLimit)
                {
                    return;
                }
                m_minLimit = value;
                NotifyOfPropertyChange("MinLimit");
                onMinLimitChanged();
            }
        }
        /// <summary>
        /// Wrappers must be replaced before UpdateState and the copy/paste refreshes, because all
        /// of them read m_entities.
        /// </summary>
        protected override void WorkspaceState_SelectedItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);
            m_entities = UpdateSelection(e.OldItems);
            UpdateState();
            UpdateCanPaste();
            UpdateCanCopy();
        }
        /// <summary>
        /// "EditableState" counts from any sender, but "BaseEditableState" counts only when the
        /// sender is a multi-component of double.
        /// </summary>
        private static bool isEditableStateChange(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                return true;
            }
            return sender is DalroVio.Entities.Components.Generic.IEditableMultiComponent<double> && e.PropertyName == "BaseEditableState";
        }
        /// <summary>
        /// Ignored in relative mode; otherwise the read-back is queued for the next UI cycle
        /// through StartOnNextUiCycleRecursive instead of running inline.
        /// </summary>
        protected virtual void ProvideValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsRelativeMode || !isEditableStateChange(sender, e))
            {
                return;
            }
            DalroVio.MVVM.Windows.Extensions.TaskFactoryExtension.StartOnNextUiCycleRecursive(System.Threading.Tasks.Task.Factory, ReEvaluateValue);
        }
        /// <summary>
        /// Same as the value handler, but also ignored unless limits are controllable.
        /// </summary>
        protected virtual void MinLimit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsRelativeMode || !CanControlLimits || !isEditableStateChange(sender, e))
            {
                return;
            }
            DalroVio.MVVM.Windows.Extensions.TaskFactoryExtension.StartOnNextUiCycleRecursive(System.Threading.Tasks.Task.Factory, ReEvaluateLimitsMin);
        }
        protected virtual void MaxLimit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsRelativeMode || !CanControlLimits || !isEditableStateChange(sender, e))
            {
                return;
            }
            DalroVio.MVVM.Windows.Extensions.TaskFactoryExtension.StartOnNextUiCycleRecursive(System.Threading.Tasks.Task.Factory, ReEvaluateLimitsMax);
        }
        protected virtual void LimitsEnable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsRelativeMode || !CanControlLimits || !isEditableStateChange(sender, e))
            {
                return;
            }
            DalroVio.MVVM.Windows.Extensions.TaskFactoryExtension.StartOnNextUiCycleRecursive(System.Threading.Tasks.Task.Factory, ReEvaluateLimitsEnable);
        }
        /// <summary>
        /// Returns early while UpdateState is assigning properties, when there are no wrappers, or
        /// when ReEvaluateLimitsEnable caused the change. Wrappers with no LimitsEnable component
        /// are skipped, and the mismatch flag is set when any component reads back a state other
        /// than the one written.
        /// </summary>
        private void onLimitsEnabledChanged()
        {
            if (IsSelectionUpdating || m_entities == null || IsUpdatingLimitsEnable)
            {
                return;
            }
            IsUpdatingLimitsEnable = true;
            bool mismatch = false;
            foreach (DalroVio.Entities.Components.Generic.IEditableComponent<bool> component in m_entities.Select(wrapper => wrapper.LimitsEnable).Where(component => component != null))
            {
                component.EditableState = LimitsEnabled;
                if (component.EditableState != LimitsEnabled)
                {
                    mismatch = true;
                }
            }
            LimitsEnabledMismatch = mismatch;
            IsUpdatingLimitsEnable = false;
        }
        /// <summary>
        /// Writes MaxLimit to every non-null maximum-limit component and reads it back. For
        /// example, with MaxLimit 50, a component that keeps 40, and a tolerance of 0.01, the
        /// difference of 10 exceeds the tolerance and MaxLimitMismatch becomes true.
        /// </summary>
        private void onMaxLimitChanged()
        {
            if (IsSelectionUpdating || m_entities == null || IsUpdatingMaxLimit)
            {
                return;
            }
            IsUpdatingMaxLimit = true;
            bool mismatch = false;
            foreach (DalroVio.Entities.Components.Generic.IEditableComponent<double> component in m_entities.Select(wrapper => wrapper.MaximumLimit).Where(component => component != null))
            {
                component.EditableState = MaxLimit;
                if (System.Math.Abs(MaxLimit - component.EditableState) > GetTollerance())
                {
                    mismatch = true;
                }
            }
            MaxLimitMismatch = mismatch;
            IsUpdatingMaxLimit = false;
        }
        /// <summary>
        /// Mirror of onMaxLimitChanged for the minimum-limit components and MinLimit.
        /// </summary>
        private void onMinLimitChanged()
        {
            if (IsSelectionUpdating || m_entities == null || IsUpdatingMinLimit)
            {
                return;
            }
            IsUpdatingMinLimit = true;
            bool mismatch = false;
            foreach (DalroVio.Entities.Components.Generic.IEditableComponent<double> component in m_entities.Select(wrapper => wrapper.MinimumLimit).Where(component => component != null))
            {
                component.EditableState = MinLimit;
                if (System.Math.Abs(MinLimit - component.EditableState) > GetTollerance())
                {
                    mismatch = true;
                }
            }
            MinLimitMismatch = mismatch;
            IsUpdatingMinLimit = false;
        }
        /// <summary>
        /// Pushes Value to every wrapper, then flags a mismatch when any wrapper's read-back value
        /// differs by more than the tolerance.
        /// </summary>
        private void onValueChanged()
        {
            if (IsSelectionUpdating || m_entities == null || IsUpdatingValue)
            {
                return;
            }
            IsUpdatingValue = true;
            bool mismatch = false;
            foreach (RelativeDoubleComponentWrapper entity in m_entities)
            {
                // For linked items in relative mode, the offset from the starting value is sent:
                // with a starting value of 20 and a new Value of 25, each wrapper gets a relative
                // change of 5.
                if (IsRelativeMode && UseAbsoluteValueForLinkedRelativeItems)
                {
                    entity.SetValue(Value - m_initialRelativeLinkedValue, true);
                }
                else
                {
                    // The second argument tells the wrapper whether the value is relative.
                    entity.SetValue(Value, IsRelativeMode);
                }
                if (System.Math.Abs(Value - entity.Value) > GetTollerance())
                {
                    mismatch = true;
                }
            }
            // The comparison result is stored only in absolute mode; relative mode keeps
            // IsMismatch false, as set by UpdateState.
            if (!IsRelativeMode)
            {
                IsMismatch = mismatch;
            }
            IsUpdatingValue = false;
        }
        /// <summary>
        /// Beyond the base conditions, copying needs at least one wrapper.
        /// </summary>
        protected override bool EvaluateCanCopy()
        {
            return base.EvaluateCanCopy() && m_entities.Any();
        }
        protected override bool EvaluateCanPaste()
        {
            return base.EvaluateCanPaste() && m_entities.Any();
        }
        /// <summary>
        /// Only the value mismatch counts here; the limit mismatch flags do not affect the overall
        /// state.
        /// </summary>
        protected override bool EvaluateOverallMismatch()
        {
            return IsMismatch;
        }
        /// <summary>
        /// Limit entries are added only when the selection supports and controls limits, and each
        /// one only when its values agree; MaxLimit also needs CanChangeMaxLimit.
        /// </summary>
        protected override bool InternalCopyInClipboard()
        {
            bool result = base.InternalCopyInClipboard();
            if (SupportsLimits && CanControlLimits)
            {
                if (!LimitsEnabledMismatch)
                {
                    m_clipboard.Add("LimitsEnabled", LimitsEnabled);
                }
                if (!MaxLimitMismatch && CanChangeMaxLimit)
                {
                    m_clipboard.Add("MaxLimit", MaxLimit);
                }
                if (!MinLimitMismatch)
                {
                    m_clipboard.Add("MinLimit", MinLimit);
                }
            }
            return result;
        }
        /// <summary>
        /// Limit entries the current selection cannot accept are taken out of the clipboard before
        /// the base paste and put back afterwards, so they stay available for later pastes.
        /// </summary>
        protected override bool InternalPasteFromClipboard()
        {
            object limitsEnabled = null;
            object maxLimit = null;
            object minLimit = null;
            if (!SupportsLimits || !CanControlLimits)
            {
                if (m_clipboard.TryGetValue("LimitsEnabled", out limitsEnabled))
                {
                    m_clipboard.Remove("LimitsEnabled");
                }
                if (m_clipboard.TryGetValue("MaxLimit", out maxLimit))
                {
                    m_clipboard.Remove("MaxLimit");
                }
                if (m_clipboard.TryGetValue("MinLimit", out minLimit))
                {
                    m_clipboard.Remove("MinLimit");
                }
            }
            // The maxLimit null check stops a second removal when the first block has already
            // taken the entry out.
            if (maxLimit == null && !CanChangeMaxLimit && m_clipboard.TryGetValue("MaxLimit", out maxLimit))
            {
                m_clipboard.Remove("MaxLimit");
            }
            bool result = base.InternalPasteFromClipboard();
            if (limitsEnabled != null)
            {
                m_clipboard.Add("LimitsEnabled", limitsEnabled);
            }
            if (maxLimit != null)
            {
                m_clipboard.Add("MaxLimit", maxLimit);
            }
            if (minLimit != null)
            {
                m_clipboard.Add("MinLimit", minLimit);
            }
            return result;
        }
        /// <summary>
        /// Switching between relative and absolute mode rebuilds the range, limits and value from
        /// the current wrappers.
        /// </summary>
        protected override void OnIsRelativeModeChanged()
        {
            base.OnIsRelativeModeChanged();
            UpdateState();
        }
        /// <summary>
        /// Reads the flag from the first wrapper and reports a mismatch when any wrapper differs.
        /// LimitsEnabled becomes true only when every wrapper agrees on true. The guard flag keeps
        /// the setter from pushing the value back.
        /// </summary>
        protected void ReEvaluateLimitsEnable()
        {
            if (IsRelativeMode || IsUpdatingLimitsEnable || !CanControlLimits)
            {
                return;
            }
            RelativeDoubleComponentWrapper first = m_entities.FirstOrDefault();
            if (first == null)
            {
                return;
            }
            IsUpdatingLimitsEnable = true;
            bool limitsEnabled = first.LimitsEnable.EditableState;
            LimitsEnabledMismatch = m_entities.Any(x => x.LimitsEnable.EditableState != limitsEnabled);
            LimitsEnabled = !LimitsEnabledMismatch & limitsEnabled;
            IsUpdatingLimitsEnable = false;
        }
        /// <summary>
        /// Exact equality decides the mismatch, but MaxLimit takes the largest value in either
        /// case: wrapper limits of 40 and 60 give MaxLimitMismatch true and MaxLimit 60.
        /// </summary>
        protected void ReEvaluateLimitsMax()
        {
            if (IsRelativeMode || IsUpdatingMaxLimit || !CanControlLimits)
            {
                return;
            }
            RelativeDoubleComponentWrapper first = m_entities.FirstOrDefault();
            if (first == null)
            {
                return;
            }
            IsUpdatingMaxLimit = true;
            double maxLimit = first.MaximumLimit.EditableState;
            MaxLimitMismatch = m_entities.Any(x => !x.MaximumLimit.EditableState.Equals(maxLimit));
            MaxLimit = m_entities.Max(x => x.MaximumLimit.EditableState);
            IsUpdatingMaxLimit = false;
        }
        /// <summary>
        /// Like ReEvaluateLimitsMax, but MinLimit takes the smallest wrapper limit.
        /// </summary>
        protected void ReEvaluateLimitsMin()
        {
            if (IsRelativeMode || IsUpdatingMinLimit || !CanControlLimits)
            {
                return;
            }
            RelativeDoubleComponentWrapper first = m_entities.FirstOrDefault();
            if (first == null)
            {
                return;
            }
            IsUpdatingMinLimit = true;
            double minLimit = first.MinimumLimit.EditableState;
            MinLimitMismatch = m_entities.Any(x => !x.MinimumLimit.EditableState.Equals(minLimit));
            MinLimit = m_entities.Min(x => x.MinimumLimit.EditableState);
            IsUpdatingMinLimit = false;
        }
        /// <summary>
        /// Takes the first wrapper's value as a sample, and flags a mismatch when any wrapper
        /// differs exactly. Value is replaced by the sample when all wrappers agree, or when the
        /// current Value matches none of them. With wrapper values 5 and 7, a current Value of 7 is
        /// kept, while 9 becomes 5. Because the Value setter coerces and clamps, the stored result
        /// can still differ from the sample.
        /// </summary>
        protected void ReEvaluateValue()
        {
            if (IsRelativeMode || IsUpdatingValue)
            {
                return;
            }
            RelativeDoubleComponentWrapper first = m_entities.FirstOrDefault();
            if (first == null)
            {
                return;
            }
            IsUpdatingValue = true;
            double sampleValue = first.Value;
            IsMismatch = m_entities.Any(x => !x.Value.Equals(sampleValue));
            if (!IsMismatch || !m_entities.Any(x => x.Value.Equals(Value)))
            {
                Value = sampleValue;
            }
            IsUpdatingValue = false;
        }
        /// <summary>
        /// With no wrappers, the editor is disabled and the value mismatch is cleared, while range
        /// and limits keep their old values. Otherwise IsSelectionUpdating is held for the whole
        /// rebuild, so the setters used here do not push to the components.
        /// </summary>
        protected void UpdateState()
        {
            if (m_entities == null || m_entities.Count < 1)
            {
                IsEnabled = false;
                IsMismatch = false;
                return;
            }
            IsSelectionUpdating = true;
            IsEnabled = true;
            // Relative mode uses the derived relative range with limits off. The step is the
            // smallest valid wrapper step, or the tolerance when no wrapper has one.
            if (IsRelativeMode)
            {
                IsMismatch = false;
                LimitsEnabledMismatch = false;
                MaxLimitMismatch = false;
                MinLimitMismatch = false;
                Min = GetRelativeMin();
                Max = GetRelativeMax();
                SupportsLimits = false;
                LimitsEnabled = false;
                MinLimit = Min;
                MaxLimit = Max;
                System.Collections.Generic.List<RelativeDoubleComponentWrapper> withSmallChange = m_entities.Where(x => x.HasValidSmallChange).ToList();
                if (withSmallChange.Any())
                {
                    SmallChange = withSmallChange.Min(x => x.SmallChange);
                }
                else
                {
                    SmallChange = GetTollerance();
                }
                double initialValue = 0d;
                // The starting value comes from the wrappers' current values: values of 10, 20 and
                // 60 give 10 for Minor, 60 for Maximum and 30 for Average. Any other mode, or
                // unlinked items, start at 0.
                if (UseAbsoluteValueForLinkedRelativeItems)
                {
                    switch (AbsoluteValueForLinkedRelativeMode)
                    {
                        case BaseRubberBandWithRelative.AbsoluteValueForLinkedRelativeModeEnum.Minor:
                            initialValue = m_entities.Select(s => s.Value).Min();
                            break;
                        case BaseRubberBandWithRelative.AbsoluteValueForLinkedRelativeModeEnum.Maximum:
                            initialValue = m_entities.Select(s => s.Value).Max();
                            break;
                        case BaseRubberBandWithRelative.AbsoluteValueForLinkedRelativeModeEnum.Average:
                            initialValue = m_entities.Select(s => s.Value).Average();
                            break;
                        default:
                            initialValue = 0d;
                            break;
                    }
                }
                m_initialRelativeLinkedValue = initialValue;
                // Value is set while limits are already off, so it is not clamped. Starting values
                // are captured only after that, so later offsets are measured from the current
                // component values.
                Value = initialValue;
                foreach (RelativeDoubleComponentWrapper entity in m_entities)
                {
                    entity.CaptureStartingValue();
                }
            }
            else
            {
                // Only wrappers with a valid max/min shape the range; when none has one, Min, Max
                // and SmallChange keep their previous values.
                System.Collections.Generic.List<RelativeDoubleComponentWrapper> withMaxMin = m_entities.Where(x => x.HasValidMaxMin).ToList();
                if (withMaxMin.Any())
                {
                    Max = withMaxMin.Max(x => x.Maximum);
                    Min = withMaxMin.Min(x => x.Minimum);
                    System.Collections.Generic.List<RelativeDoubleComponentWrapper> withSmallChange = withMaxMin.Where(x => x.HasValidSmallChange).ToList();
                    if (withSmallChange.Any())
                    {
                        SmallChange = withSmallChange.Min(x => x.SmallChange);
                    }
                    else
                    {
                        SmallChange = GetTollerance();
                    }
                }
                SupportsLimits = m_entities.Any(x => x.HasMinMaxLimits);
                if (SupportsLimits)
                {
                    // Limits are read back from the components only when exactly one wrapper is
                    // selected; a multi-selection turns limits off and resets them to the value
                    // range.
                    CanControlLimits = m_entities.Count == 1;
                    if (CanControlLimits)
                    {
                        ReEvaluateLimitsEnable();
                        ReEvaluateLimitsMin();
                        ReEvaluateLimitsMax();
                        CanChangeMaxLimit = m_entities.All(x => x.CanChangeMaximumLimit);
                    }
                    else
                    {
                        LimitsEnabledMismatch = false;
                        MinLimitMismatch = false;
                        MaxLimitMismatch = false;
                        LimitsEnabled = false;
                        MinLimit = Min;
                        MaxLimit = Max;
                    }
                }
                else
                {
                    LimitsEnabledMismatch = false;
                    MinLimitMismatch = false;
                    MaxLimitMismatch = false;
                    LimitsEnabled = false;
                    MinLimit = Min;
                    MaxLimit = Max;
                }
                // The value is read back last, so the Value setter clamps against the limits that
                // were just settled.
                ReEvaluateValue();
            }
            IsSelectionUpdating = false;
        }
    }
}

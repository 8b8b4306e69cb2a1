/*
 * Binds one speaker channel's dynamic pressure control block to the UI. Each editable property
 * mirrors the EditableState of one model component in a private field. When a setter gets a
 * changed value, it switches the parent's safe mode on and pushes the value into the model
 * component. Per-component PropertyChanged handlers copy changes made on the model side back into
 * the fields and raise notifications without touching safe mode. OnModelAssigned seeds every
 * field, resolves the safe mode provider and subscribes the handlers, and DisposeComponents
 * removes them again. The three gain setters also snap small increases up to a threshold taken
 * from the component's coercer.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Entities.Components.Base;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
    /// <summary>
    /// Getters read only the cached fields and never the model, so the cache stays in step with the
    /// model only while the handlers subscribed in OnModelAssigned are attached.
    /// </summary>
    public class DynamicPressureControlViewModel : BaseBlockViewModel<DynamicPressureControl>
    {

        #region Fields

        /// <summary>
        /// Each cached field holds the last EditableState seen for one model component. It is
        /// seeded in OnModelAssigned and refreshed by the matching setter or handler.
        /// </summary>
        private bool m_highPassPressureFilterEnabled;

        private double m_impedanceAddedRe;

        private double m_impedanceLowPass;

        private double m_inductanceControl;

        private double m_pressureControlDerivativeGain;

        private double m_pressureControlGain;

        private double m_pressureControlHighPass;

        private double m_pressureControlIntegralGain;

        private double m_pressureControlLowPass;

        private bool m_pressureCtrlDerivativeGainPolarity;

        private bool m_pressureControlGainPolarity;

        private bool m_pressureCtrlIntegralGainPolarity;

        /// <summary>
        /// Resolved from Model.Parent with an "as" cast, so it is null when the parent does not
        /// implement ISafeModeProvider; in that case enableSafeMode does nothing.
        /// </summary>
        private ISafeModeProvider m_safeModeProvider;

        #endregion

        #region Properties

        public bool HighPassPressureFilterEnabled
        {
            get { return m_highPassPressureFilterEnabled; }
            set
            {
                // An equal value returns early, so setting the current state again neither turns
                // safe mode on nor writes to the model. Every setter below uses the same guard.
                if (value == m_highPassPressureFilterEnabled)
                {
                    return;
                }

                // In the filter, impedance and inductance setters, safe mode is requested first,
                // then the component is written, and only then are the cached field and the
                // notification updated.
                enableSafeMode();

                Model.HighPassPressureFilterEnable.EditableState = value;

                m_highPassPressureFilterEnabled = value;
                OnPropertyChanged(nameof(HighPassPressureFilterEnabled));
            }
        }

        public double ImpedanceAddedRe
        {
            get { return m_impedanceAddedRe; }
            set
            {
                if (value == m_impedanceAddedRe)
                {
                    return;
                }

                enableSafeMode();

                // The component write happens before the field assignment, so the field ends as
                // the value passed in, whatever any handler stored in between.
                Model.ImpedanceCtrlAddedRe.EditableState = value;

                m_impedanceAddedRe = value;
                OnPropertyChanged(nameof(ImpedanceAddedRe));
            }
        }

        public double ImpedanceLowPass
        {
            get { return m_impedanceLowPass; }
            set
            {
                if (value == m_impedanceLowPass)
                {
                    return;
                }

                enableSafeMode();

                Model.ImpedanceCtrlLow.EditableState = value;

                m_impedanceLowPass = value;
                OnPropertyChanged(nameof(ImpedanceLowPass));
            }
        }

        public double InductanceControl
        {
            get { return m_inductanceControl; }
            set
            {
                if (value == m_inductanceControl)
                {
                    return;
                }

                enableSafeMode();

                // Unlike the other properties, this one writes the channel's ActiveInductance
                // component rather than a component of the pressure control block itself.
                Model.Channel.ActiveInductance.EditableState = value;

                m_inductanceControl = value;
                OnPropertyChanged(nameof(InductanceControl));
            }
        }

        public bool IsMdrive
        {
            // Recomputed on every read from the runtime type of the channel's device model. No
            // change notification is ever raised for it, so a binding sees the value current when
            // it reads.
            get { return Model.Channel.Ipal.Model is Models.Ipal.MDrive.BaseMDriveModel; }
        }

        public double PressureControlDerivativeGain
        {
            get { return m_pressureControlDerivativeGain; }
            set
            {
                if (value == m_pressureControlDerivativeGain)
                {
                    return;
                }
                // The cast throws InvalidCastException if this component's coercer is not a
                // PressureGainCoercer. The threshold is read again on every set.
                double tempInf = ((DynamicPressureControl.PressureGainCoercer)Model.PressureCtrlDerivativeGain.StateDetails.Coercer).GoToMinimumThreshold;
                // Only increases that land below the threshold are snapped. With the field at 0
                // and a threshold of 0.5, setting 0.2 stores 0.5, while lowering from 0.5 to 0.3
                // keeps 0.3.
                if (value > m_pressureControlDerivativeGain && value < tempInf)
                {
                    value = tempInf;
                }

                // Unlike the filter and impedance setters, the gain setters store and announce the
                // possibly snapped value before enabling safe mode and writing the model.
                m_pressureControlDerivativeGain = value;
                OnPropertyChanged(nameof(PressureControlDerivativeGain));

                enableSafeMode();

                Model.PressureCtrlDerivativeGain.EditableState = value;
            }
        }

        public double PressureControlGain
        {
            get { return m_pressureControlGain; }
            set
            {
                if (value == m_pressureControlGain)
                {
                    return;
                }
                // Same snapping rule as the derivative gain, checked against this component's own
                // coercer threshold.
                double tempInf = ((DynamicPressureControl.PressureGainCoercer)Model.PressureCtrlGain.StateDetails.Coercer).GoToMinimumThreshold;
                if (value > m_pressureControlGain && value < tempInf)
                {
                    value = tempInf;
                }
                m_pressureControlGain = value;
                OnPropertyChanged(nameof(PressureControlGain));

                enableSafeMode();

                Model.PressureCtrlGain.EditableState = value;
            }
        }

        public double PressureControlHighPass
        {
            get { return m_pressureControlHighPass; }
            set
            {
                if (value == m_pressureControlHighPass)
                {
                    return;
                }

                enableSafeMode();

                Model.PressureCtrlHigh.EditableState = value;

                m_pressureControlHighPass = value;
                OnPropertyChanged(nameof(PressureControlHighPass));
            }
        }

        public double PressureControlIntegralGain
        {
            get { return m_pressureControlIntegralGain; }
            set
            {
                if (value == m_pressureControlIntegralGain)
                {
                    return;
                }
                // Same snapping rule again, using the integral gain component's own coercer
                // threshold.
                double tempInf = ((DynamicPressureControl.PressureGainCoercer)Model.PressureCtrlIntegralGain.StateDetails.Coercer).GoToMinimumThreshold;
                if (value > m_pressureControlIntegralGain && value < tempInf)
                {
                    value = tempInf;
                }
                m_pressureControlIntegralGain = value;
                OnPropertyChanged(nameof(PressureControlIntegralGain));

                enableSafeMode();

                Model.PressureCtrlIntegralGain.EditableState = value;
            }
        }

        public double PressureControlLowPass
        {
            get { return m_pressureControlLowPass; }
            set
            {
                if (value == m_pressureControlLowPass)
                {
                    return;
                }

                enableSafeMode();

                Model.PressureCtrlLow.EditableState = value;

                m_pressureControlLowPass = value;
                OnPropertyChanged(nameof(PressureControlLowPass));
            }
        }

        public bool PressureCtrlDerivativeGainPolarity
        {
            get { return m_pressureCtrlDerivativeGainPolarity; }
            set
            {
                if (value == m_pressureCtrlDerivativeGainPolarity)
                {
                    return;
                }
                // Polarity setters follow the gain setters' order: cache and notify first, then
                // safe mode, then the model write. Booleans have no threshold to snap to.
                m_pressureCtrlDerivativeGainPolarity = value;
                OnPropertyChanged(nameof(PressureCtrlDerivativeGainPolarity));

                enableSafeMode();

                Model.PressureCtrlDerivativeGainPolarity.EditableState = value;
            }
        }

        public bool PressureCtrlGainPolarity
        {
            get { return m_pressureControlGainPolarity; }
            set
            {
                if (value == m_pressureControlGainPolarity)
                {
                    return;
                }
                m_pressureControlGainPolarity = value;
                OnPropertyChanged(nameof(PressureCtrlGainPolarity));

                enableSafeMode();

                Model.PressureCtrlGainPolarity.EditableState = value;
            }
        }

        public bool PressureCtrlIntegralGainPolarity
        {
            get { return m_pressureCtrlIntegralGainPolarity; }
            set
            {
                if (value == m_pressureCtrlIntegralGainPolarity)
                {
                    return;
                }
                m_pressureCtrlIntegralGainPolarity = value;
                OnPropertyChanged(nameof(PressureCtrlIntegralGainPolarity));

                enableSafeMode();

                Model.PressureCtrlIntegralGainPolarity.EditableState = value;
            }
        }
        #endregion

        #region Protected

        /// <summary>
        /// Removes exactly the twelve handlers added in OnModelAssigned. A component subscribed
        /// there must also be removed here, or its event keeps a reference to this view model.
        /// </summary>
        protected override void DisposeComponents()
        {
            // Guarded because, without a model, OnModelAssigned returns before subscribing
            // anything.
            if (Model != null)
            {
                Model.HighPassPressureFilterEnable.PropertyChanged -= HighPassPressureFilterEnable_PropertyChanged;
                Model.PressureCtrlGain.PropertyChanged -= PressureCtrlGain_PropertyChanged;
                Model.PressureCtrlIntegralGain.PropertyChanged -= PressureCtrlIntegralGain_PropertyChanged;
                Model.PressureCtrlDerivativeGain.PropertyChanged -= PressureCtrlDerivativeGain_PropertyChanged;
                Model.PressureCtrlHigh.PropertyChanged -= PressureCtrlHigh_PropertyChanged;
                Model.PressureCtrlLow.PropertyChanged -= PressureCtrlLow_PropertyChanged;
                Model.ImpedanceCtrlAddedRe.PropertyChanged -= ImpedanceCtrlAddedRe_PropertyChanged;
                Model.ImpedanceCtrlLow.PropertyChanged -= ImpedanceCtrlLow_PropertyChanged;
                Model.Channel.ActiveInductance.PropertyChanged -= ActiveInductance_PropertyChanged;
                Model.PressureCtrlGainPolarity.PropertyChanged -= PressureCtrlGainPolarityOnPropertyChanged;
                Model.PressureCtrlIntegralGainPolarity.PropertyChanged -= PressureCtrlIntegralGainPolarity_PropertyChanged;
                Model.PressureCtrlDerivativeGainPolarity.PropertyChanged -= PressureCtrlDerivativeGainPolarityOnPropertyChanged;
            }
            // The base cleanup runs only after every model handler has been detached.
            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            // The base runs first; Model can still be null afterwards, and then nothing is seeded
            // or subscribed.
            base.OnModelAssigned();

            if (Model == null)
            {
                return;
            }

            m_safeModeProvider = Model.Parent as ISafeModeProvider;
            // Fields are written directly rather than through the setters, so loading the model
            // neither switches safe mode on nor writes the values back to the components.
            m_pressureControlGain = Model.PressureCtrlGain.EditableState;
            m_pressureControlIntegralGain = Model.PressureCtrlIntegralGain.EditableState;
            m_pressureControlDerivativeGain = Model.PressureCtrlDerivativeGain.EditableState;
            m_pressureControlHighPass = Model.PressureCtrlHigh.EditableState;
            m_pressureControlLowPass = Model.PressureCtrlLow.EditableState;
            m_impedanceAddedRe = Model.ImpedanceCtrlAddedRe.EditableState;
            m_impedanceLowPass = Model.ImpedanceCtrlLow.EditableState;
            m_inductanceControl = Model.Channel.ActiveInductance.EditableState;
            m_highPassPressureFilterEnabled = Model.HighPassPressureFilterEnable.EditableState;
            m_pressureControlGainPolarity = Model.PressureCtrlGainPolarity.EditableState;
            m_pressureCtrlIntegralGainPolarity = Model.PressureCtrlIntegralGainPolarity.EditableState;
            m_pressureCtrlDerivativeGainPolarity = Model.PressureCtrlDerivativeGainPolarity.EditableState;

            // Handlers are attached only after seeding, so any change arriving from now on updates
            // an already initialised field.
            Model.HighPassPressureFilterEnable.PropertyChanged += HighPassPressureFilterEnable_PropertyChanged;

            Model.PressureCtrlGain.PropertyChanged += PressureCtrlGain_PropertyChanged;
            Model.PressureCtrlIntegralGain.PropertyChanged += PressureCtrlIntegralGain_PropertyChanged;
            Model.PressureCtrlDerivativeGain.PropertyChanged += PressureCtrlDerivativeGain_PropertyChanged;
            Model.PressureCtrlHigh.PropertyChanged += PressureCtrlHigh_PropertyChanged;
            Model.PressureCtrlLow.PropertyChanged += PressureCtrlLow_PropertyChanged;
            Model.ImpedanceCtrlAddedRe.PropertyChanged += ImpedanceCtrlAddedRe_PropertyChanged;
            Model.ImpedanceCtrlLow.PropertyChanged += ImpedanceCtrlLow_PropertyChanged;
            Model.Channel.ActiveInductance.PropertyChanged += ActiveInductance_PropertyChanged;
            Model.PressureCtrlGainPolarity.PropertyChanged += PressureCtrlGainPolarityOnPropertyChanged;
            Model.PressureCtrlIntegralGainPolarity.PropertyChanged += PressureCtrlIntegralGainPolarity_PropertyChanged;
            Model.PressureCtrlDerivativeGainPolarity.PropertyChanged += PressureCtrlDerivativeGainPolarityOnPropertyChanged;
        }

        #endregion

        #region Private

        /// <summary>
        /// Every handler reacts only to the EditableState property name and ignores other
        /// notifications from the component. It copies the model value into the field and announces
        /// it without calling enableSafeMode, so changes that start in the model are not treated as
        /// UI edits.
        /// </summary>
        private void ActiveInductance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_inductanceControl = Model.Channel.ActiveInductance.EditableState;
                OnPropertyChanged(nameof(InductanceControl));
            }
        }

        private void HighPassPressureFilterEnable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_highPassPressureFilterEnabled = Model.HighPassPressureFilterEnable.EditableState;
                OnPropertyChanged(nameof(HighPassPressureFilterEnabled));
            }
        }

        private void ImpedanceCtrlAddedRe_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_impedanceAddedRe = Model.ImpedanceCtrlAddedRe.EditableState;
                OnPropertyChanged(nameof(ImpedanceAddedRe));
            }
        }

        private void ImpedanceCtrlLow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_impedanceLowPass = Model.ImpedanceCtrlLow.EditableState;
                OnPropertyChanged(nameof(ImpedanceLowPass));
            }
        }

        private void PressureCtrlDerivativeGain_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_pressureControlDerivativeGain = Model.PressureCtrlDerivativeGain.EditableState;
                OnPropertyChanged(nameof(PressureControlDerivativeGain));
            }
        }

        /// <summary>
        /// Same behaviour as the other handlers, written as an early return for property names
        /// other than EditableState.
        /// </summary>
        private void PressureCtrlDerivativeGainPolarityOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RemoteableComponent<object>.EditableState))
            {
                return;
            }
            m_pressureCtrlDerivativeGainPolarity = Model.PressureCtrlDerivativeGainPolarity.EditableState;
            OnPropertyChanged(nameof(PressureCtrlDerivativeGainPolarity));
        }

        private void PressureCtrlGain_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_pressureControlGain = Model.PressureCtrlGain.EditableState;
                OnPropertyChanged(nameof(PressureControlGain));
            }
        }

        private void PressureCtrlGainPolarityOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RemoteableComponent<object>.EditableState))
            {
                return;
            }
            m_pressureControlGainPolarity = Model.PressureCtrlGainPolarity.EditableState;
            OnPropertyChanged(nameof(PressureCtrlGainPolarity));
        }

        private void PressureCtrlHigh_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_pressureControlHighPass = Model.PressureCtrlHigh.EditableState;
                OnPropertyChanged(nameof(PressureControlHighPass));
            }
        }

        private void PressureCtrlIntegralGain_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_pressureControlIntegralGain = Model.PressureCtrlIntegralGain.EditableState;
                OnPropertyChanged(nameof(PressureControlIntegralGain));
            }
        }

        private void PressureCtrlIntegralGainPolarity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RemoteableComponent<object>.EditableState))
            {
                return;
            }
            m_pressureCtrlIntegralGainPolarity = Model.PressureCtrlIntegralGainPolarity.EditableState;
            OnPropertyChanged(nameof(PressureCtrlIntegralGainPolarity));
        }

        private void PressureCtrlLow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteableComponent<object>.EditableState))
            {
                m_pressureControlLowPass = Model.PressureCtrlLow.EditableState;
                OnPropertyChanged(nameof(PressureControlLowPass));
            }
        }

        /// <summary>
        /// Called by every setter that passes its equality check. Repeated calls just set
        /// SafeMode's EditableState to true again.
        /// </summary>
        private void enableSafeMode()
        {
            if (m_safeModeProvider != null)
            {
                m_safeModeProvider.SafeMode.EditableState = true;
            }
        }

        #endregion
    }
}

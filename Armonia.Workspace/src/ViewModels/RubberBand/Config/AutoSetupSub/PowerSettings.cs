/*
 * Lets the user edit, in watts, the peak voltage limiter threshold of selected items that have a
 * nonzero measured impedance and an enabled limiter. Each such item is wrapped in a PowerWrapper.
 * The wrapper shows the stored voltage and its limits as power, and turns an entered power back
 * into a voltage before writing it. Item changes are ignored while the parent auto setup is
 * running. Relative edits span -100 to 100 with a tolerance of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Generic;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub
{
    public class PowerSettings : RelativeDoubleViewModel
    {
        #region Internal class
        class PowerWrapper : RelativeDoubleComponentWrapper
        {
            #region Private members
            private readonly IRemoteComponent<double> m_measuredImpedance;
            private readonly PowerSettings m_parent;
            #endregion

            #region Properties

            /// <summary>
            /// Limits are the base voltage limits converted through getPower. The maximum is at
            /// least 1 W and the minimum at least 0 W.
            /// </summary>
            public override double Maximum { get { return Math.Max(getPower(base.Maximum), 1); } }
            public override double SmallChange { get { return 1; } }
            public override double Minimum { get { return Math.Max(getPower(base.Minimum), 0); } }

            /// <summary>
            /// Shows the power of the current voltage, rounded to whole watts.
            /// </summary>
            public override double Value { get { return Math.Round(getPower(base.Value), 0); } }
            #endregion

            #region Init
            internal PowerWrapper(PowerSettings parent, IEditableComponent<double> peakThreshold, IRemoteComponent<double> measuredImpedance)
                : base(peakThreshold)
            {
                m_parent = parent;
                m_measuredImpedance = measuredImpedance;
                CaptureStartingValue();
            }
            #endregion

            #region Private methods
            #region Power conversion
            double getMeasuredImpedance()
            {
                // Impedance is floored at 0.1, and a missing impedance component also gives 0.1,
                // so the divisions in getPower never use zero or a negative value.
                if (m_measuredImpedance != null)
                    return Math.Max(m_measuredImpedance.RemoteState, 0.1);

                return 0.1;
            }
            double getPower(double voltage)
            {
                var imp = getMeasuredImpedance();

                // Up to 20 ohms power is V²/(2·Z); above 20 ohms it is V²/(4·Z). For example, 40 V
                // into 8 ohms gives 1600 / 8 / 2 = 100 W, and 40 V into 32 ohms gives 1600 / 32 /
                // 4 = 12.5 W.
                if (imp > 20)
                    return voltage * voltage / imp / 4;
                else
                    return voltage * voltage / imp / 2;
            }
            double getVoltage(double power)
            {
                var imp = getMeasuredImpedance();

                // The inverse of getPower, with the same split at 20 ohms. For example, 100 W into
                // 8 ohms gives sqrt(100 · 2 · 8) = 40 V.
                if (imp > 20)
                    return Math.Sqrt(power * 4 * imp);
                else
                    return Math.Sqrt(power * 2 * imp);
            }
            #endregion
            #endregion

            #region Public methods
            protected override void UpdateComponentValue(double value)
            {
                value = Math.Round(value, 0);
                var oldPower = Value;

                //Arrotonda il voltaggio
                var voltage = Math.Round(getVoltage(value), 1);

                //Calcola i Watt corrispondenti
                var power = Math.Round(getPower(voltage), 0);

                // The voltage is rounded to 0.1 V, so some whole-watt values cannot be reached. At
                // 2 ohms, 401 W needs 40.05 V, which rounds to 40.0 V and gives 400 W. Raising
                // from 400 W then retries 402 W, which 40.1 V gives exactly. The retry steps one
                // watt further in the direction of the change and recurses until it reaches a
                // value that matches or hits a limit.
                if (value != power)
                {
                    if (value > oldPower && value < Maximum)
                    {
                        UpdateComponentValue(value + SmallChange);
                        return;
                    }
                    if (value < oldPower && value > Minimum)
                    {
                        UpdateComponentValue(value - SmallChange);
                        return;
                    }
                }

                // The rounded voltage is stored in the component, and the power that voltage
                // actually gives is passed to the parent, so the shown value matches what was
                // stored.
                base.UpdateComponentValue(voltage);
                m_parent.Value = power;
            }
            #endregion
        }
        #endregion

        #region Properties
        public AutoSetup Father { get; private set; }

        #endregion

        #region Init
        public PowerSettings(States.BaseWorkspaceState parent, AutoSetup father)
            : base(parent)
        {
            Father = father;
        }
        #endregion
        #region Protected methods
        protected override void ProvideValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Father.IsAutoSetupRunning)
                return;

            base.ProvideValue_PropertyChanged(sender, e);
        }
        protected override double GetRelativeMax()
        {
            return 100;
        }
        protected override double GetRelativeMin()
        {
            return -100;
        }
        protected override double GetTollerance()
        {
            return 1.0;
        }
        protected override bool IsWorkspaceStateSupported(States.BaseWorkspaceState state)
        {
            return state is States.Config.ConfigAutoSetup;
        }


        #endregion


        /// <summary>
        /// Builds a new wrapper list from the current selection on every call.
        /// </summary>
        protected override List<RelativeDoubleComponentWrapper> UpdateSelection(System.Collections.IList oldItems)
        {
            var newSelection = new List<RelativeDoubleComponentWrapper>();

            foreach (var item in Parent.SelectedItems.OfType<IProvideVPeakLimiter>())
            {
                var itemImp = item as IProvideMeasuredImpedance;

                // Leaves out items with no measured impedance, an impedance of exactly 0, or a
                // disabled limiter.
                if (itemImp != null &&
                    itemImp.MeasuredImpedance.RemoteState != 0 && item.VPeakLimiter.Enable.EditableState)
                    newSelection.Add(new PowerWrapper(this, item.VPeakLimiter.Threshold, itemImp.MeasuredImpedance));
            }

            return newSelection;
        }
    }
}

/*
 * Shows a model's energy-save settings as child view models, together with the model's list of
 * module statuses. OnModelAssigned gets the children from ViewModelManager and sets scale factors
 * on the two threshold children. It checks the inner model's interfaces to decide whether the
 * software enable is shown and whether localized dip-switch and warning texts are built.
 * DisposeManagedResources disposes every child.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// This screen displays the energy save settings and the modules status
    /// </summary>
    public class SystemInfoEnergySaveViewModel : EntityViewModelBase
    {
        #region Constants

        /// <summary>
        /// A public static field rather than a constant, so any code can reassign it.
        /// </summary>
        public static string Description = "Energy save";

        #endregion

        #region Public Properties

        public ThresholdScaledViewModel ActivationThreshold { get; private set; }

        public ThresholdScaledViewModel ActivationTime { get; private set; }

        public EnableViewModel FilterEnable { get; private set; }

        public EnableViewModel EnergySaveEnable { get; private set; }

        public FrequencyViewModel FilterFrequency { get; private set; }

        public string EnergySaveWarning { get; set; }

        public string DipSwitchPosition { get; set; }

        /// <summary>
        /// Read through from the model on every get, so it always reflects the model's current
        /// list.
        /// </summary>
        public List<EnergySaveModuleStatus> ModulesStatus
        {
            get
            {
                return Model.General.EnergySave.ModulesStatus;
            }
        }

        /// <summary>
        /// Raises a change notification only when the value actually flips.
        /// </summary>
        public bool ShowSwEnable
        {
            get
            {
                return m_showSwEnable;
            }
            set
            {
                if (value == m_showSwEnable)
                {
                    return;
                }
                m_showSwEnable = value;
                NotifyOfPropertyChange("ShowSwEnable");
            }
        }
        #endregion

        #region Private vars

        private bool m_showSwEnable;
        #endregion


        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            ActivationThreshold = ViewModelManager.GetViewModel<ThresholdScaledViewModel>(Model.General.EnergySave.ActivationThreshold);
            ActivationThreshold.ScaleFactor = 0.001;
            ActivationTime = ViewModelManager.GetViewModel<ThresholdScaledViewModel>(Model.General.EnergySave.ActivationTime);
            ActivationTime.ScaleFactor = 60;
            FilterEnable = ViewModelManager.GetViewModel<EnableViewModel>(Model.General.EnergySave.FilterEnable);
            FilterFrequency = ViewModelManager.GetViewModel<FrequencyViewModel>(Model.General.EnergySave.FilterFrequency);
            EnergySaveEnable = ViewModelManager.GetViewModel<EnableViewModel>(Model.General.EnergySave.EnergySaveEnable);
            // True only when the inner Model.Model implements ISupportEnergySaveSwEnable.
            ShowSwEnable = (Model.Model is ISupportEnergySaveSwEnable);
            // Any exception while building the texts is swallowed, leaving both strings with their
            // earlier values.
            try
            {
                if (Model.Model is IHaveDipswitches dipsModel)
                {
                    // DipSwitchPosition must be set first, because both warning texts below take
                    // it as an argument.
                    this.SetLocalized(x => x.DipSwitchPosition,
                        TextKeysFlexa.EnergySaveDipSwitchPosition(dipsModel.DipswitchPosition));
                    // Models that support multiple energy-save modules get the multi-module
                    // warning text.
                    if (Model.Model is ISupportMultiEnergySave)
                        this.SetLocalized(x => x.EnergySaveWarning, TextKeysFlexa.EnergySaveMultiModuleStatusWarning,null, DipSwitchPosition);
                    else
                        this.SetLocalized(x => x.EnergySaveWarning, TextKeysFlexa.EnergySaveModuleStatusWarning, null, DipSwitchPosition);
                }
                else
                {

                    // Models without dip switches show empty texts.
                    EnergySaveWarning = "";
                    DipSwitchPosition = "";
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Disposes the children created in OnModelAssigned, so it relies on that method having
        /// run.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            ActivationThreshold.Dispose();
            ActivationTime.Dispose();
            FilterEnable.Dispose();
            FilterFrequency.Dispose();
            EnergySaveEnable.Dispose();
            base.DisposeManagedResources();
        }

    }
}

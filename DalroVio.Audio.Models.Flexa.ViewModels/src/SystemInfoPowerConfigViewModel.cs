/*
 * Presents live power-supply readings of a linked device as bindable properties for a power
 * configuration tab. AttachEntityEvents subscribes to RemoteState changes on the power supply
 * components. Each handler re-reads its group of values through a set method, and OnModelAssigned
 * runs those set methods once for the first fill. Every set method writes only while the model is
 * both linked and its link is active, so otherwise the last values stay in place. Each property
 * setter stores and notifies only when the new value differs from the stored one, so repeated
 * identical readings cause no UI refresh.
 */
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class SystemInfoPowerConfigViewModel : EntityViewModelBase
    {
        #region Members

        /// <summary>
        /// The three phase flags and the three "On" flags are written only as one set, by
        /// setMainsPhases, from a single remote phase value.
        /// </summary>
        bool m_Phase1;
        bool m_Phase2;
        bool m_Phase3;
        bool m_phase1On;
        bool m_phase2On;
        bool m_phase3On;
        /// <summary>
        /// Holds the remote mains status lowered by one; see MainsStatus_PropertyChanged.
        /// </summary>
        int m_mainsStatus;
        double m_VPeak;
        double m_VRms;
        double m_IPeak;
        double m_IRms;
        /// <summary>
        /// Filled from the ActivePowerPeak component in setMainsPowerAvg.
        /// </summary>
        double m_PowAvg;
        /// <summary>
        /// Holds the highest of four temperature peaks, as set by setMainsTempAvg.
        /// </summary>
        double m_TempAvg;
        #endregion
        /// <summary>
        /// A fixed label. The tab that SystemInfoViewModel builds for this view model uses a
        /// localized PowerConfig text instead.
        /// </summary>
        public static string Description = "Power config";

        #region Properties
        /// <summary>
        /// All properties in this region follow one pattern: the field is stored and a change is
        /// raised only when the incoming value differs.
        /// </summary>
        public bool Phase1
        {
            get => m_Phase1;
            set
            {
                if (value != m_Phase1)
                {
                    m_Phase1 = value;
                    NotifyOfPropertyChange(() => Phase1);
                }
            }
        }
        public bool Phase2
        {
            get => m_Phase2;
            set
            {
                if (value != m_Phase2)
                {
                    m_Phase2 = value;
                    NotifyOfPropertyChange(() => Phase2);
                }
            }
        }
        public bool Phase3
        {
            get => m_Phase3;
            set
            {
                if (value != m_Phase3)
                {
                    m_Phase3 = value;
                    NotifyOfPropertyChange(() => Phase3);
                }
            }
        }
        public bool Phase1On
        {
            get => m_phase1On;
            set
            {
                if (value != m_phase1On)
                {
                    m_phase1On = value;
                    NotifyOfPropertyChange(() => Phase1On);
                }
            }
        }
        public bool Phase2On
        {
            get => m_phase2On;
            set
            {
                if (value != m_phase2On)
                {
                    m_phase2On = value;
                    NotifyOfPropertyChange(() => Phase2On);
                }
            }
        }
        public bool Phase3On
        {
            get => m_phase3On;
            set
            {
                if (value != m_phase3On)
                {
                    m_phase3On = value;
                    NotifyOfPropertyChange(() => Phase3On);
                }
            }
        }
        /// <summary>
        /// Stays 0 until the first RemoteState change of the mains status component, because
        /// OnModelAssigned does not set it.
        /// </summary>
        public int MainsStatus
        {
            get => m_mainsStatus;
            set
            {
                if (value != m_mainsStatus)
                {
                    m_mainsStatus = value;
                    NotifyOfPropertyChange(() => MainsStatus);
                }
            }
        }
        /// <summary>
        /// The double properties compare with !=, so a NaN reading never equals the stored NaN and
        /// raises a notification on every write.
        /// </summary>
        public double VPeak
        {
            get => m_VPeak;
            set
            {
                if (value != m_VPeak)
                {
                    m_VPeak = value;
                    NotifyOfPropertyChange(() => VPeak);
                }
            }
        }
        public double VRms
        {
            get => m_VRms;
            set
            {
                if (value != m_VRms)
                {
                    m_VRms = value;
                    NotifyOfPropertyChange(() => VRms);
                }
            }
        }
        public double IPeak
        {
            get => m_IPeak;
            set
            {
                if (value != m_IPeak)
                {
                    m_IPeak = value;
                    NotifyOfPropertyChange(() => IPeak);
                }
            }
        }
        public double IRms
        {
            get => m_IRms;
            set
            {
                if (value != m_IRms)
                {
                    m_IRms = value;
                    NotifyOfPropertyChange(() => IRms);
                }
            }
        }
        public double PowAvg
        {
            get => m_PowAvg;
            set
            {
                if (value != m_PowAvg)
                {
                    m_PowAvg = value;
                    NotifyOfPropertyChange(() => PowAvg);
                }
            }
        }
        public double TempAvg
        {
            get => m_TempAvg;
            set
            {
                if (value != m_TempAvg)
                {
                    m_TempAvg = value;
                    NotifyOfPropertyChange(() => TempAvg);
                }
            }
        }

        /// <summary>
        /// Recomputed from the model on each read. This class raises no change notification for it,
        /// so bindings see a new value only when they read it again.
        /// </summary>
        public bool MaxCurrentDrawAvailable => !Model.MaxCurrentDraw.Restricted;

        #endregion

        #region Implementation

        #region IEntityViewModel

        #region Overrides

        /// <summary>
        /// Unsubscribes every handler that AttachEntityEvents adds; the two
        /// lists must be kept in step, or a detached view model keeps receiving updates from the
        /// power supply components.
        /// </summary>
        protected override void DetachEntityEvents()
        {
            base.DetachEntityEvents();

            Model.PowerSupply.MainsPhases.PropertyChanged -= MainsPhases_PropertyChanged;
            Model.PowerSupply.VMainsPeak.PropertyChanged -= VMains_PropertyChanged;
            Model.PowerSupply.VMainsRms.PropertyChanged -= VMains_PropertyChanged;
            Model.PowerSupply.IMainsPeak.PropertyChanged -= IMains_PropertyChanged;
            Model.PowerSupply.IMainsRms.PropertyChanged -= IMains_PropertyChanged;
            Model.PowerSupply.TempMosLeftPeak.PropertyChanged -= Temperature_PropertyChanged;
            Model.PowerSupply.TempMosRightPeak.PropertyChanged -= Temperature_PropertyChanged;
            Model.PowerSupply.TempTrasfPeak.PropertyChanged -= Temperature_PropertyChanged;
            Model.PowerSupply.TempTrasfPfcPeak.PropertyChanged -= Temperature_PropertyChanged;
            Model.PowerSupply.ActivePowerPeak.PropertyChanged -= ActivePowerPeak_PropertyChanged;
            Model.PowerSupply.MainsStatus.PropertyChanged -= MainsStatus_PropertyChanged;

        }
        /// <summary>
        /// The four temperature components share one handler, and the voltage and current pairs
        /// share one handler each. Whichever component changes, its handler re-reads the whole
        /// group, so the group's properties refresh together.
        /// </summary>
        protected override void AttachEntityEvents()
        {
            Model.PowerSupply.MainsPhases.PropertyChanged += MainsPhases_PropertyChanged;
            Model.PowerSupply.VMainsPeak.PropertyChanged += VMains_PropertyChanged;
            Model.PowerSupply.VMainsRms.PropertyChanged += VMains_PropertyChanged;
            Model.PowerSupply.IMainsPeak.PropertyChanged += IMains_PropertyChanged;
            Model.PowerSupply.IMainsRms.PropertyChanged += IMains_PropertyChanged;
            Model.PowerSupply.TempMosLeftPeak.PropertyChanged += Temperature_PropertyChanged;
            Model.PowerSupply.TempMosRightPeak.PropertyChanged += Temperature_PropertyChanged;
            Model.PowerSupply.TempTrasfPeak.PropertyChanged += Temperature_PropertyChanged;
            Model.PowerSupply.TempTrasfPfcPeak.PropertyChanged += Temperature_PropertyChanged;
            Model.PowerSupply.ActivePowerPeak.PropertyChanged += ActivePowerPeak_PropertyChanged;
            Model.PowerSupply.MainsStatus.PropertyChanged += MainsStatus_PropertyChanged;
            base.AttachEntityEvents();
        }

        /// <summary>
        /// Fills every property once from the current remote state, since the change handlers only
        /// fire on later updates. MainsStatus is not initialised here and stays at its default
        /// until the mains status changes.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Each set method reads its own components, so the order of these calls does not
            // change the result.
            setMainsPhases();
            setVMains();
            setIMains();
            setMainsPowerAvg();
            setMainsTempAvg();
        }

        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Reacts only to RemoteState. The remote value is cast to int and lowered by one, so a
        /// remote 2 gives MainsStatus 1 and a remote 0 gives -1. Unlike the set methods, this write
        /// has no link check.
        /// </summary>
        private void MainsStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "RemoteState")
            {
                MainsStatus = (int)Model.PowerSupply.MainsStatus.RemoteState -1;
            }
        }
        /// <summary>
        /// This handler and the ones below ignore every property name except RemoteState and
        /// delegate to the matching set method, which applies the link check.
        /// </summary>
        private void ActivePowerPeak_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                setMainsPowerAvg();
            }
        }
        private void Temperature_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                setMainsTempAvg();
            }
        }

        private void IMains_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                setIMains();
            }
        }

        private void VMains_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                setVMains();
            }
        }

        private void MainsPhases_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                setMainsPhases();
            }
        }
        /// <summary>
        /// Maps the remote phase value onto the six flags. For example, a remote 2 sets Phase1,
        /// Phase2, Phase1On and Phase2On true and both Phase3 flags false. A value matching no case
        /// leaves every flag as it was.
        /// </summary>
        private void setMainsPhases()
        {
            if (Model.IsLinked && Model.IsLinkActive)
            {
                switch (Model.PowerSupply.MainsPhases.RemoteState)
                {
                    case 1:
                        Phase1 = false;
                        Phase2 = false;
                        Phase3 = false;
                        Phase1On = true;
                        Phase2On = false;
                        Phase3On = false;
                        break;
                    case 2:
                        Phase1 = true;
                        Phase2 = true;
                        Phase3 = false;
                        Phase1On = true;
                        Phase2On = true;
                        Phase3On = false;
                        break;
                    case 3:
                        Phase1 = false;
                        Phase2 = false;
                        Phase3 = false;
                        Phase1On = true;
                        Phase2On = true;
                        Phase3On = true;
                        break;
                    // -1 and 0 share one branch, which sets all six flags true.
                    case -1:
                    case 0:
                        Phase1 = true;
                        Phase2 = true;
                        Phase3 = true;
                        Phase1On = true;
                        Phase2On = true;
                        Phase3On = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads peak and RMS together, so a change on either component refreshes both properties.
        /// </summary>
        private void setVMains()
        {
            if (Model.IsLinked && Model.IsLinkActive)
            {
                VPeak = Model.PowerSupply.VMainsPeak.RemoteState;
                VRms = Model.PowerSupply.VMainsRms.RemoteState;
            }
        }
        private void setIMains()
        {
            if (Model.IsLinked && Model.IsLinkActive)
            {
                IPeak = Model.PowerSupply.IMainsPeak.RemoteState;
                IRms = Model.PowerSupply.IMainsRms.RemoteState;
            }
        }
        /// <summary>
        /// Copies the active power peak as it is; no averaging happens here.
        /// </summary>
        private void setMainsPowerAvg()
        {
            if (Model.IsLinked && Model.IsLinkActive)
            {
                PowAvg = Model.PowerSupply.ActivePowerPeak.RemoteState;
            }
        }
        private void setMainsTempAvg()
        {
            if (Model.IsLinked && Model.IsLinkActive)
            {
                // Sorts the four temperature peaks in descending order and takes the first, which
                // is the maximum. For example, readings 41, 55, 38 and 47 give TempAvg 55. The
                // array always holds four values, so First has an element to return.
                var maxTempInList = new[] { Model.PowerSupply.TempMosLeftPeak.RemoteState,
                                            Model.PowerSupply.TempMosRightPeak.RemoteState,
                                            Model.PowerSupply.TempTrasfPeak.RemoteState,
                                            Model.PowerSupply.TempTrasfPfcPeak.RemoteState }
                                    .OrderByDescending(value => value)
                                    .First();

                TempAvg = maxTempInList;
            }
        }
        #endregion

        #endregion
    }
}

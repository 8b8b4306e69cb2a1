using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels
{
    /// <summary>
    /// A way of the internal-routing screens' editable copy: the routing way with the flags the
    /// screens edit (candidate for a join/split, modified since the last read, grey-box leg) and the
    /// read-only facts copied from the device way.
    /// </summary>
    public class InternalWayConfiguration : WayConfiguration
    {
        private bool m_isCandidated;
        private bool m_isModified;
        private JoinDataRole m_myTempRole;
        private Leg m_greyBoxLeg;

        /// <summary>
        /// Marked by the user to take part in the next join or split.
        /// </summary>
        public bool IsCandidated
        {
            get => m_isCandidated;
            set
            {
                if (m_isCandidated == value)
                    return;

                m_isCandidated = value;
                OnPropertyChanged(nameof(IsCandidated));
            }
        }

        public bool IsModified => m_isModified;

        /// <summary>
        /// The role the way takes in its speaker while the configuration is edited.
        /// </summary>
        public JoinDataRole MyTempRole
        {
            get => m_myTempRole;
            set
            {
                if (m_myTempRole == value)
                    return;

                m_myTempRole = value;
                OnPropertyChanged(nameof(MyTempRole));
            }
        }

        /// <summary>
        /// The grey-box leg loaded on this way, null when none.
        /// </summary>
        public Leg GreyBoxLeg
        {
            get => m_greyBoxLeg;
            set
            {
                if (m_greyBoxLeg == value)
                    return;

                m_greyBoxLeg = value;
                OnPropertyChanged(nameof(GreyBoxLeg));
            }
        }

        public bool IsOff => State == WayState.Off;

        public bool IsLineOut { get; set; }

        public string AmplifierName { get; set; }

        public string OutputConfig { get; set; }

        public bool SupportsSpkLoad { get; set; }

        public bool IsOemProtected { get; set; }

        public InternalWayConfiguration(int index)
            : base(index)
        {
        }

        public void SetIsModified(bool value)
        {
            if (m_isModified == value)
                return;

            m_isModified = value;
            OnPropertyChanged(nameof(IsModified));
        }

        protected override void OnStateChanged()
        {
            base.OnStateChanged();
            OnPropertyChanged(nameof(IsOff));
        }

        public override WayConfiguration Clone()
        {
            var cloned = new InternalWayConfiguration(Index)
            {
                IsCandidated = IsCandidated,
                MyTempRole = MyTempRole,
                GreyBoxLeg = GreyBoxLeg,
                IsLineOut = IsLineOut,
                AmplifierName = AmplifierName,
                OutputConfig = OutputConfig,
                SupportsSpkLoad = SupportsSpkLoad,
                IsOemProtected = IsOemProtected
            };
            cloned.GetSettingsFrom(this, false);
            cloned.SetIsModified(IsModified);
            return cloned;
        }
    }
}

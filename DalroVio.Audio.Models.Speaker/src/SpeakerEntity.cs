using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Entities.Enums;
using DalroVio.Events.Interfaces;
using DalroVio.Events.Enums;
using DalroVio.Threading;

namespace DalroVio.Audio.Models.Speaker
{
    /// <summary>
    /// A passive speaker placed in a project: it has no device behind it, so its values are only
    /// the local ones, saved and loaded through its status; its speaker type is its model's.
    /// Its ways follow its preset's ways, and the amplifier outputs assigned to them drive it.
    /// </summary>
    public class SpeakerEntity : NotRemoteableEntity, ISpeaker
    {
        private readonly ThreadSafeObservableCollection<ISpeakerMate> m_speakerMates;
        private SpeakerConfiguration m_speakerPreset;
        private SpeakerStatus m_installSysStatus;
        private SpeakerSceneStatus m_installSysSceneStatus;

        public SpeakerEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
            Gain = new EditableComponent<double>(this, new StateDetails<double>(0)) { Name = nameof(Gain) };
            Mute = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(Mute) };
            Delay = new EditableComponent<double>(this, new StateDetails<double>(0)) { Name = nameof(Delay) };
            Polarity = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(Polarity) };
            IsSyncronizingFrom4221 = new ThreadSafe<bool>(false);
            Ways = new ObservableCollection<ISpeakerWay>();
            m_speakerMates = new ThreadSafeObservableCollection<ISpeakerMate>();
            SpeakerMates = m_speakerMates.AsReadOnlyObservable();
            Zones = new ZoneCollection(this);
            SubZones = new SubZoneCollection(this);
            TransformerSettings = new SpeakerTransformerSettings(this);
            ParallelSize = 1;
        }

        public IEditableComponent<double> Gain { get; }

        public IEditableComponent<bool> Mute { get; }

        public IEditableComponent<double> Delay { get; }

        public IEditableComponent<bool> Polarity { get; }

        public ThreadSafe<bool> IsSyncronizingFrom4221 { get; }

        /// <summary>
        /// The id of the speaker in the installation system: the entity's unique id, folded.
        /// </summary>
        public uint SpeakerId => (uint)Id.GetHashCode();

        public string UniqueId => Id.ToString();

        public ObservableCollection<ISpeakerWay> Ways { get; }

        public bool IsAssigned => Ways.Any(x => x.IsAssigned);

        public IEnumerable<ISpeakerable> LinkedMembers => Ways.Where(x => x.IsAssigned).Select(x => x.Member);

        public string WaysNames => string.Join(", ", Ways.Select(x => x.Name));

        /// <summary>
        /// Setting a preset gives the speaker one way for each of the preset's ways.
        /// </summary>
        public SpeakerConfiguration SpeakerPreset
        {
            get { return m_speakerPreset; }
            set
            {
                if (m_speakerPreset == value)
                    return;
                m_speakerPreset = value;
                Ways.Clear();
                if (value != null)
                {
                    foreach (var way in value.Ways)
                        Ways.Add(new SpeakerWay(this, way.Name, way.Index, way.CustomIndex));
                }
                OnPropertyChanged(nameof(SpeakerPreset));
                OnPropertyChanged(nameof(WaysNames));
            }
        }

        public int ParallelSize { get; set; }

        public SpeakerParallelMode ParallelMode { get; set; }

        public bool IsHizActive { get; set; }

        public SpeakerTransformerSettings TransformerSettings { get; }

        public SpeakerMonoSourceEnum MonoSource { get; set; }

        public SpeakerStereoSourceEnum StereoSource { get; set; }

        public int MultiChSource { get; set; }

        public IReadOnlyObservableCollection<ISpeakerMate> SpeakerMates { get; }

        public void AssignSpeakerMate(ISpeakerMate speakerMate)
        {
            if (speakerMate == null || m_speakerMates.Contains(speakerMate))
                return;
            m_speakerMates.Add(speakerMate);
        }

        public void UnassignSpeakerMate(ISpeakerMate speakerMate)
        {
            m_speakerMates.Remove(speakerMate);
        }

        /// <summary>
        /// The outputs of every assigned way can measure the line impedance.
        /// </summary>
        public bool SupportsImpedanceDiagnostics
        {
            get
            {
                var members = LinkedMembers.ToList();
                return members.Count > 0 && members.All(x => x is IProvideImpedanceDiagnosis diagnosis && diagnosis.IsImpedanceDiagnosisSupported);
            }
        }

        #region Groups

        public int ArrayGroupPosition { get; set; }

        public bool IsGroupped { get; set; }

        public IGroup LinkedArrayGroup { get; set; }

        public IEnumerable<IGroup> Groups => LinkedArrayGroup != null ? new[] { LinkedArrayGroup } : Enumerable.Empty<IGroup>();

        public IEnumerable<IGroupable> Groupables => LinkedMembers.Select(x => x.Groupable).Where(x => x != null);

        #endregion

        #region Gain, mute, delay, polarity

        IEditableComponent<double> DalroVio.Audio.Common.Interfaces.IProvideGain.ProvideGain => Gain;

        IEditableComponent<bool> DalroVio.Audio.Common.Interfaces.IProvideRbMute.ProvideMute => Mute;

        IEditableComponent<double> DalroVio.Audio.Common.Interfaces.IProvideDelay.ProvideDelay => Delay;

        public double OverallGroupGain => Gain.EditableState;

        public bool OverallGroupMute => Mute.EditableState;

        public double OverallGroupDelay => Delay.EditableState;

        public bool OverallGroupPolarity => Polarity.EditableState;

        public bool CanReset()
        {
            return Gain.EditableState != Gain.StateDetails.Default
                   || Mute.EditableState != Mute.StateDetails.Default
                   || Delay.EditableState != Delay.StateDetails.Default
                   || Polarity.EditableState != Polarity.StateDetails.Default;
        }

        #endregion

        #region Zones

        public ZoneCollection Zones { get; }

        public SubZoneCollection SubZones { get; }

        public string ZoneableName => Name;

        public int ZoneableGlobalIndex => (int)SpeakerId;

        public int Size => 1;

        public IEnumerable<IZoneable> Zoneables => new IZoneable[] { this };

        public int ZoneablesCount => 1;

        public bool CanBeAssignedTo(IZone zone)
        {
            return zone != null;
        }

        public bool CanBeAssignedTo(ISubZone subZone)
        {
            return subZone != null;
        }

        /// <summary>
        /// A passive speaker patches no source itself: the entities of the outputs driving it do.
        /// </summary>
        public void ClearActiveSourcesPatching()
        {
            foreach (var entity in LinkedMembers.Select(x => x.RootElement()).OfType<IZoneableEntity>().Distinct())
                entity.ClearActiveSourcesPatching();
        }

        #endregion

        #region Custom FIRs (loaded by the amplifiers driving the speaker)

        private List<ICanLoadCustomFirs> firLoaders()
        {
            return LinkedMembers.Select(x => x.RootElement()).OfType<ICanLoadCustomFirs>().Distinct().ToList();
        }

        public bool CanLoadCustomFirs()
        {
            var loaders = firLoaders();
            return loaders.Count > 0 && loaders.All(x => x.CanLoadCustomFirs());
        }

        public bool CanLoadCustomFirs(Pair<string, CustomFirHelper.SourceFileType>[] files)
        {
            var loaders = firLoaders();
            return loaders.Count > 0 && loaders.All(x => x.CanLoadCustomFirs(files));
        }

        public bool CanLoadCustomFirs(Pair<string, CustomFirSourceFileType>[] files)
        {
            var loaders = firLoaders();
            return loaders.Count > 0 && loaders.All(x => x.CanLoadCustomFirs(files));
        }

        public void LoadCustomFirs(Pair<string, CustomFirHelper.SourceFileType>[] files)
        {
            foreach (var loader in firLoaders())
                loader.LoadCustomFirs(files);
        }

        public void LoadCustomFirs(Pair<string, CustomFirSourceFileType>[] files)
        {
            foreach (var loader in firLoaders())
                loader.LoadCustomFirs(files);
        }

        public bool IntegrateCustomFirLimitations(ref IProvideCustomFirLimitations limitations)
        {
            var result = true;
            foreach (var loader in firLoaders())
                result &= loader.IntegrateCustomFirLimitations(ref limitations);
            return result;
        }

        public bool IntegrateCustomFirLimitations(ref List<DalroVio.Audio.Common.Filters.Enums.SamplingRate> allowedSamplingRates, ref int maximumTapsNumber)
        {
            var result = true;
            foreach (var loader in firLoaders())
                result &= loader.IntegrateCustomFirLimitations(ref allowedSamplingRates, ref maximumTapsNumber);
            return result;
        }

        #endregion

        #region Installation system

        public SpeakerStatus GetInstallSysStatus()
        {
            return m_installSysStatus;
        }

        public bool SetInstallSysStatus(SpeakerStatus status)
        {
            m_installSysStatus = status;
            return true;
        }

        public SpeakerSceneStatus GetInstallSysSceneStatus()
        {
            return m_installSysSceneStatus;
        }

        public bool SetInstallSysSceneStatus(SpeakerSceneStatus status)
        {
            m_installSysSceneStatus = status;
            return true;
        }

        public event EventHandler<GarsalinEvent> RaiseEvent;

        /// <summary>
        /// A passive speaker's events come from the program, not from a device.
        /// </summary>
        public EventType EventType => EventType.Software;

        #endregion
    }
}

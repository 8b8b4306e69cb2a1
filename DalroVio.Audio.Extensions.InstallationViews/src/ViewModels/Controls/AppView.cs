/*
 * View model for one app view: a named configuration with flags for showing zones, power and
 * scenes, an optional passcode, and the zones and subzones picked for it. Each user-editable
 * setter raises PropertyChanged and reports the edit to the IModificationManager. ScenesCount
 * follows the installation's global scene collection through a CollectionChanged subscription made
 * in the constructor and removed in DisposeManagedResources. ToJson flattens the view, together
 * with the global scenes and audio sources, into an AppViewJson, and IsReadyForDeploy decides
 * whether the view has anything to show.
 */
using DalroVio.Audio.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using System;
using System.Collections.Specialized;
using System.Linq;

using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.Audio.Extensions.InstallationViews.Models;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    /// <summary>
    /// Parent is the AppViews collection, which validates the Id and performs activation, removal
    /// and duplication for this view.
    /// </summary>
    public class AppView : BaseView<AppViews>
    {
        private string m_passcode;
        private bool m_powerEnabled;
        private bool m_requirePasscode;
        private bool m_scenesEnabled;
        private bool m_zonesEnabled;
        private AudioSystem m_audioSystem;
        /// <summary>
        /// Running count of scenes, seeded from the global scene list and then adjusted by
        /// collection-change deltas.
        /// </summary>
        private int m_sceneCount;

        public bool ZonesEnabled
        {
            get => m_zonesEnabled;
            set
            {
                // The equality guard keeps a no-op assignment from raising PropertyChanged or
                // flagging the installation as modified; the other settings follow the same
                // pattern.
                if (m_zonesEnabled == value) { return; }
                m_zonesEnabled = value;
                OnPropertyChanged(nameof(ZonesEnabled));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        public bool ScenesEnabled
        {
            get => m_scenesEnabled;
            set
            {
                if (m_scenesEnabled == value) { return; }
                m_scenesEnabled = value;
                OnPropertyChanged(nameof(ScenesEnabled));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        public bool PowerEnabled
        {
            get => m_powerEnabled;
            set
            {
                if (m_powerEnabled == value) { return; }
                m_powerEnabled = value;
                OnPropertyChanged(nameof(PowerEnabled));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        public bool RequirePasscode
        {
            get => m_requirePasscode;
            set
            {
                if (m_requirePasscode == value) { return; }
                m_requirePasscode = value;
                OnPropertyChanged(nameof(RequirePasscode));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        public string Passcode
        {
            get => m_passcode;
            set
            {
                if (m_passcode == value) { return; }
                m_passcode = value;
                OnPropertyChanged(nameof(Passcode));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        /// <summary>
        /// Getter-only, so bindings keep the same collection instances and CloneSettings refills
        /// them in place.
        /// </summary>
        public SimpleObservableCollection<IZone> SelectedZones { get; }
        public SimpleObservableCollection<ISubZone> SelectedSubZones { get; }

        /// <summary>
        /// The default id is Random.Shared.Next(), a non-negative int cast to uint, and BaseView
        /// still passes it through the parent's ValidateId.
        /// </summary>
        public AppView(AppViews parent) : this(parent, (uint)Random.Shared.Next())
        {
        }
        /// <summary>
        /// Copies through the public setters, so each differing value raises PropertyChanged and
        /// marks the installation modified. Id and Parent stay this view's own, and the zone lists
        /// are refilled with the same zone objects rather than copies.
        /// </summary>
        public void CloneSettings(AppView appView)
        {
            Name = appView.Name;
            ZonesEnabled = appView.ZonesEnabled;
            PowerEnabled = appView.PowerEnabled;
            ScenesEnabled = appView.ScenesEnabled;
            IsPrivate = appView.IsPrivate;
            Passcode = appView.Passcode;
            RequirePasscode = appView.RequirePasscode;
            SelectedZones.Clear();
            SelectedZones.AddRange(appView.SelectedZones.ToList());
            SelectedSubZones.Clear();
            SelectedSubZones.AddRange(appView.SelectedSubZones.ToList());
        }
        private void Scenes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Applies the change as a delta: adding 2 scenes gives +2, and replacing 1 scene adds
            // 1 and removes 1 for a net 0.
            if (e.NewItems != null) { ScenesCount += e.NewItems.Count; }
            if (e.OldItems != null) { ScenesCount -= e.OldItems.Count; }
        }
        /// <summary>
        /// Unlike the user settings, setting this does not mark the installation modified.
        /// </summary>
        public int ScenesCount
        {
            get => m_sceneCount;
            set
            {
                if (m_sceneCount == value) { return; }
                m_sceneCount = value;
                OnPropertyChanged(nameof(ScenesCount));
            }
        }
        public AppView(AppViews parent, uint id) : base(parent, id)
        {
            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            // Seeds the count before subscribing, so later changes are applied as deltas on top of
            // the current total.
            ScenesCount = InstallationSystemManager.Instance.Scenes.Count;
            SelectedZones = new SimpleObservableCollection<IZone>();
            SelectedSubZones = new SimpleObservableCollection<ISubZone>();
            // Subscribes to a singleton's collection, which then holds a reference to this view
            // until DisposeManagedResources unsubscribes.
            InstallationSystemManager.Instance.Scenes.CollectionChanged += Scenes_CollectionChanged;
        }
        public void Activate()
        {
            Parent.ActivateItem(this);
        }
        public void Delete() { Parent.Remove(this); }
        public void Duplicate() { Parent.Duplicate(this); }
        protected override void DisposeManagedResources()
        {
            // Detaches from the singleton's scene collection, which otherwise keeps referencing
            // this view and updating its count.
            InstallationSystemManager.Instance.Scenes.CollectionChanged -= Scenes_CollectionChanged;
            base.DisposeManagedResources();
        }
        public static AppViewJson ToJson(AppView obj)
        {
            // Code carries the passcode only when RequirePasscode is on, while StoredCode keeps it
            // either way; a null passcode becomes an empty string. ShowZones and ShowSubZones each
            // need ZonesEnabled plus at least one selection of that kind. Zones and scenes are
            // ordered by Index, and sources and per-zone source ids by SourceId. Scenes, sources
            // and the read-only scene flag come from global state, not from this view. SubZones
            // combines the subzones of every selected zone with the directly selected ones through
            // Merge.
            return new AppViewJson()
            {
                Id = obj.Id,
                Code = obj.RequirePasscode ? obj.Passcode ?? string.Empty : string.Empty,
                StoredCode = obj.Passcode ?? string.Empty,
                Hidden = obj.IsPrivate,
                Name = obj.Name,
                ShowPower = obj.PowerEnabled,
                ShowScenes = obj.ScenesEnabled,
                ShowZones = obj.ZonesEnabled && obj.SelectedZones.Count > 0,
                ShowSubZones = obj.ZonesEnabled && obj.SelectedSubZones.Count > 0,
                ReadOnlyScenes = InstallationSystemManager.Instance.AreScenesBlocked,
                ReadOnlyPower = false,
                Zones = obj.SelectedZones.OrderBy(z => z.Index).Select(x => new AppZoneJson
                {
                    Id = x.ZoneId,
                    Name = x.Name,
                    ReadOnlyActiveSource = x.IsActiveSourceBlocked,
                    ReadOnlyGain = x.IsGainBlocked,
                    ReadOnlyMute = false,
                    AvailableSources = x.Zoned.OfType<Entities.SourceEntities.ISourceEntity>().Select(s => s.SourceId).OrderBy(s => s).ToList(),
                    SubZones = x.SubZones.Select(a => a.SubZoneId).ToList()
                }).ToList(),
                Scenes = InstallationSystemManager.Instance.Scenes.Select(x => new AppSceneJson()
                {
                    Id = x.SceneId,
                    Name = x.Name,
                    Index = x.Index
                }).OrderBy(s => s.Index).ToList(),
                Sources = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<Entities.SourceEntities.ISourceEntity>().OrderBy(s => s.SourceId).Select(x => new AppSourceJson
                {
                    Id = x.SourceId,
                    Name = x.Name,
                    ReadOnlyMute = false,
                    ReadOnlyGain = false,
                    IsHidden = x is Entities.PhysicalEntities.IPrioritySourceGpiEntity,
                    PartialSupportedZones = x.InvalidLinkedZones.Select(z => z.ZoneId).OrderBy(s => s).ToList()
                }).ToList(),
                SubZones = obj.SelectedZones.SelectMany(x => x.SubZones)
                .Merge(obj.SelectedSubZones)
                .Select(x => new AppSubZoneJson
                {
                    Id = x.SubZoneId,
                    Name = x.Name,
                    ReadOnlyGain = x.IsGainBlocked
                }).ToList()
            };
        }
        /// <summary>
        /// Any enabled panel makes the view deployable, but enabling zones with no zones and no
        /// subzones selected returns false at once, even if power or scenes are on. Example:
        /// ZonesEnabled with 0 zones and 0 subzones plus PowerEnabled gives false, PowerEnabled
        /// alone gives true, and nothing enabled gives false.
        /// </summary>
        public bool IsReadyForDeploy()
        {
            bool retVal = false;
            if (ZonesEnabled)
            {
                retVal = true;
                if (SelectedZones.Count <= 0 && SelectedSubZones.Count <= 0) { return false; }
            }
            if (PowerEnabled) { retVal = true; }
            if (ScenesEnabled) { retVal = true; }
            return retVal;
        }
    }
}

/*
 * Represents a control that shows a chosen group of audio-system zones, with switches for the
 * gain, mute and source-selection parts. It is built either empty or from a MultiZoneControlJson,
 * whose zone ids are looked up among the audio system's current IZone entities. While the control
 * is alive, a subscription to the system's EntityRemoved event drops deleted zones from Zones, and
 * DisposeManagedResources removes that subscription again. ToJson writes the control back out,
 * adding each zone's current source, gain, mute, sub-zones and available sources.
 */
using DalroVio.Audio.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using Caliburn.Micro;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.LinqOverrides;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls
{
    /// <summary>
    /// Provide a model that describes a multizone control.
    /// This class inherits from <see cref="BaseAppearanceControl"/>.
    /// </summary>
    public class MultiZoneControl : BaseAppearanceControl
    {
        #region Members
        /// <summary>
        /// Backing field for LevelAdjustmentVisibile; setDefaultValues starts it at true, like the
        /// other two flags below.
        /// </summary>
        private Boolean m_levelAdjustmentVisibile;
        private Boolean m_muteVisibile;
        private Boolean m_sourceSelection;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="MultiZoneControl"/> class.
        /// </summary>
        /// <param name="name">The name of the control.</param>
        /// <param name="size">The dimension of the control.</param>
        public MultiZoneControl(String name, UIControlSize size)
            : base(name, size)
        {
            // BindableZones is derived from Zones, so Zones has to be created first.
            Zones = new ThreadSafeObservableCollection<IZone>();
            BindableZones = Zones.AsReadOnlyBindable();

            // An event keeps a reference to its subscriber, so this handler must be removed in
            // DisposeManagedResources or the audio system keeps the control alive.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
            // setDefaultValues writes the backing fields directly, so building the control raises
            // no PropertyChanged and does not mark the configuration as modified.
            setDefaultValues();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="MultiZoneControl"/> class.
        /// </summary>
        /// <param name="id">The id of the control.</param>
        /// <param name="name">The name of the control.</param>
        /// <param name="size">The dimension of the control.</param>
        public MultiZoneControl(UInt32 id, String name, UIControlSize size)
            : base(id, name, size)
        {
            Zones = new ThreadSafeObservableCollection<IZone>();
            BindableZones = Zones.AsReadOnlyBindable();

            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
            setDefaultValues();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="MultiZoneControl"/> class.
        /// </summary>
        public MultiZoneControl(MultiZoneControlJson multizone)
            : this(multizone.Id, multizone.Name, (UIControlSize)multizone.Size)
        {
            // assign position
            if (multizone.Position != null)
            {
                this.Top = multizone.Position.Y;
                this.Left = multizone.Position.X;
            }

            // The zone list is read once, and every id in the JSON is looked up in this same
            // snapshot.
            var zones = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IZone>().ToList();

            if (multizone.Zones != null)
            {
                foreach (var zone in multizone.Zones)
                {
                    // Zones are matched on ZoneId, and the first match is used.
                    var findZone = zones.FirstOrDefault(z => z.ZoneId == zone.Id);

                    if (findZone != null)
                    {
                        Zones.AddIfNotExist(findZone);
                    }
                    else
                    {
                        // An id with no matching zone is only logged, so the control still loads
                        // with the zones that were found.
                        LogManager.WriteWarning("Zone with id {0} not found in audio system", zone.Id);
                    }
                }
            }

            // A missing section counts as visible: a null Gain gives true, and Gain.Visible false
            // gives false. The defaults are already true, so only a false value changes the flag,
            // which raises PropertyChanged and marks the configuration as modified.
            this.LevelAdjustmentVisibile = multizone.Gain == null || multizone.Gain.Visible;
            this.MuteVisibile = multizone.Mute == null || multizone.Mute.Visible;
            this.SourceSelection = multizone.ActiveSource == null || multizone.ActiveSource.Visible;

            // assign the size
            this.Size = (UIControlSize)multizone.Size;

            // assign background
            if (multizone.BackgroundColor != null)
            {
                // Without a BackgroundColor, the default colour from setDefaultValues is kept.
                Background = ColorConversionHelper.FromRGBAHex(multizone.BackgroundColor.PrimaryColor);
            }
        }
        #endregion

        #region Public Properties

        #region ZONES
        /// <summary>
        /// Provides the list of available zones inside the audio system.
        /// </summary>
        public ThreadSafeObservableCollection<IZone> Zones { get; }

        /// <summary>
        /// Provides the list of available zones inside the audio system.
        /// </summary>
        public IReadOnlyBindableCollection<IZone> BindableZones { get; }
        #endregion

        #region ZONE_LIST_VISIBLE

        /// <summary>
        /// Gets a flag indicating if the zone list control is visible or not.
        /// </summary>
        public bool ZoneListVisibile
        {
            get
            {
                // Always true, and there is no setter, so the zone list cannot be hidden.
                return true;
            }
        }
        #endregion

        #region LEVEL_ADJUSTMENT_VISIBLE

        /// <summary>
        /// Gets a flag indiciating if the level adjustment control is visible or not.
        /// </summary>
        public Boolean LevelAdjustmentVisibile
        {
            get
            {
                return m_levelAdjustmentVisibile;
            }
            set
            {
                // Returning early on an unchanged value avoids both the change notification and
                // marking the configuration as modified.
                if (m_levelAdjustmentVisibile == value)
                    return;

                m_levelAdjustmentVisibile = value;
                OnPropertyChanged(nameof(LevelAdjustmentVisibile));
                // Any real change to this flag marks the configuration as modified through the
                // modification manager.
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        #endregion

        #region MUTE_VISIBLE

        /// <summary>
        /// Gets a flag indicating if the mute control is visible or not.
        /// </summary>
        public Boolean MuteVisibile
        {
            get
            {
                return m_muteVisibile;
            }
            set
            {
                if (m_muteVisibile == value)
                    return;

                m_muteVisibile = value;
                OnPropertyChanged(nameof(MuteVisibile));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }
        #endregion

        #region SOURCE_SELECTION

        /// <summary>
        /// Gets a flag indicating if the source control is  visible or not.
        /// </summary>
        public Boolean SourceSelection
        {
            get
            {
                return m_sourceSelection;
            }
            set
            {
                if (m_sourceSelection == value)
                    return;

                m_sourceSelection = value;
                OnPropertyChanged(nameof(SourceSelection));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Only IZone entities are acted on; other entities removed from the system are ignored.
        /// </summary>
        private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            var zone = e.Entity as IZone;

            if (zone != null)
                Zones.Remove(zone);
        }

        private void setDefaultValues()
        {
            // Fields are set directly, bypassing the property setters. The background is a dark
            // grey with alpha 200 of 255, so it is partly transparent.
            m_background = Color.FromArgb(200, 51, 51, 51);
            m_muteVisibile = true;
            m_levelAdjustmentVisibile = true;
            m_sourceSelection = true;
        }
        #endregion

        #region BaseControl
        /// <summary>
        /// The event subscription is removed before the zones are cleared, so a removal arriving
        /// during disposal cannot act on the list.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            Zones.Clear();
            base.DisposeManagedResources();
        }
        #endregion

        #region IUIControl
        public override BaseControl Clone()
        {
            // The name/size constructor sets up the clone's own Zones list and its own
            // EntityRemoved subscription. The initializer then copies each flag through its
            // setter, so copying a false flag marks the configuration as modified.
            var clone = new MultiZoneControl(this.Name, this.m_size)
            {
                LevelAdjustmentVisibile = this.m_levelAdjustmentVisibile,
                MuteVisibile = this.m_muteVisibile,
                SourceSelection = this.m_sourceSelection,
                Top = this.Top,
                Left = this.Left,
                IsPositionValid = this.IsPositionValid,
                Orientation = this.Orientation,
                Background = new Color
                {
                    A = Background.A,
                    R = Background.R,
                    G = Background.G,
                    B = Background.B
                }
            };

            // The clone gets its own list, but it holds the same IZone objects as this control.
            clone.Zones.AddRange(this.Zones.ToList());

            return clone;
        }

        public override Boolean IsReadyForDeploy()
        {
            // A multizone control can be deployed only when it holds at least one zone.
            return Zones.Count > 0;
        }

        /// <summary>
        /// Zones are written in Index order. ActiveSource becomes the source's SourceId, or 0 when
        /// the zone has no active source. Gains for both zones and sub-zones are converted from dB
        /// with DbToLinear. Each source's Type uses GetValueOrDefault, so an unset type is written
        /// as 0.
        /// </summary>
        public override ControlJson ToJson()
        {

            // AvailableSources is keyed by SourceId, and ToDictionary throws if two sources share
            // an id. IsWarning is set when the source lists this zone among its invalid linked
            // zones, and priority GPI sources are marked hidden. The control-level Gain, Mute and
            // ActiveSource carry fixed values; only their Visible flags come from this control.
            return new MultiZoneControlJson()
            {
                Name = Name,
                Id = Id,
                Zones = Zones.OrderBy(x => x.Index).Select(item => new MultiZoneControlJson.ZonesJson()
                {
                    Id = item.ZoneId,
                    Name = item.Name,
                    ActiveSource = new ReadOnlyValueJson<uint>()
                    {
                        IsReadOnly = item.IsActiveSourceBlocked,
                        Value = item.ActiveSource != null ? item.ActiveSource.SourceId : 0,
                    },
                    Gain = new ReadOnlyValueJson<double>()
                    {
                        IsReadOnly = item.IsGainBlocked,
                        Value = ((IProvideGain)item).ProvideGain.EditableState.DbToLinear()
                    },
                    Mute = item.ProvideMute.EditableState,
                    AvailableSources = item.Zoned.OfType<ISourceEntity>().ToDictionary(k => k.SourceId, v => new ZoneControlJson.AvailableSourceJson()
                    {
                        Name = v.Name,
                        Type = (int)v.SourceType.EditableState.GetValueOrDefault(),
                        IsWarning = v.InvalidLinkedZones.Select(z => z.ZoneId).Contains(item.ZoneId),
                        IsHidden = v is IPrioritySourceGpiEntity
                    }),
                    SubZones = item.SubZones.Select(sz => new MultiZoneControlJson.SubZonesJson()
                    {
                        Id = sz.SubZoneId,
                        Name = sz.Name,
                        Gain = new ReadOnlyValueJson<double>()
                        {
                            IsReadOnly = sz.IsGainBlocked,
                            Value = ((IProvideGain)sz).ProvideGain.EditableState.DbToLinear()
                        },
                    }).ToArray(),
                }).ToArray(),
                Gain = new ReadOnlyOverflowVisibleValueJson<double>
                {
                    CanDecrease = true,
                    CanIncrease = true,
                    IsReadOnly = false,
                    Value = 0,
                    Visible = this.LevelAdjustmentVisibile
                },
                Mute = new VisibleValueJson<bool> { Value = false, Visible = this.MuteVisibile },
                ActiveSource = new ReadOnlyVisibleValueJson<uint> { IsReadOnly = false, Value = 0, Visible = this.SourceSelection },
                Size = (int)Size,
                Position = new PointJson { X = Left, Y = Top },
                Type = "MultizoneControl",
                BackgroundColor = new BackgroundColorJson
                {
                    Type = BackgroundColorType.SolidColor,
                    PrimaryColor = ColorConversionHelper.ToRGBAHex(Background),
                },
            };
        }
        #endregion
    }
}

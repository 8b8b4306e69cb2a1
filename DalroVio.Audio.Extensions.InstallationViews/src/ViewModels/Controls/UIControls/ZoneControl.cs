/*
 * Holds the view-model state for a panel bound to one audio zone: visibility flags for the title,
 * gain, mute and active-source parts, plus orientation, size and background. A control is built
 * either fresh, with defaults written straight to the fields, or from ZoneControlJson, which
 * chains to the id constructor and then applies the stored values and looks up the zone by its
 * ZoneId. Both construction paths subscribe to the audio system's EntityRemoved event, so the
 * binding is cleared when that zone is deleted, and DisposeManagedResources removes the
 * subscription. Public setters raise change notifications and call SetIsModified on the
 * modification manager. ToJson captures both the flags and live zone values, and Clone copies the
 * state into a new instance.
 */
using DalroVio.Audio.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.Entities;
using DalroVio.Mathematics;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls
{
    /// <summary>
    /// Panel control bound to a whole zone; it shows a title, gain, mute and active-source selector
    /// and is saved to JSON as "ZoneControl".
    /// </summary>
    public class ZoneControl : BaseAppearanceControl
    {
        #region constants
        /// <summary>
        /// Layout extents for each part of the control, as a height in vertical orientation and a
        /// width in horizontal orientation; in every pair the S_ value is smaller than the matching
        /// L_ value.
        /// </summary>
        public const double S_TEXTLABEL_VERTICAL_HEIGHT = 48;
        public const double S_TEXTLABEL_HORIZONTAL_WIDTH = 78;

        public const double S_GAIN_VERTICAL_HEIGHT = 184;
        public const double S_GAIN_HORIZONTAL_WIDTH = 160;

        public const double S_SOURCE_VERTICAL_HEIGHT = 64;
        public const double S_SOURCE_HORIZONTAL_WIDTH = 72;

        public const double S_MUTE_VERTICAL_HEIGHT = 64;
        public const double S_MUTE_HORIZONTAL_WIDTH = 64;

        /// <summary>
        /// Cross-axis extent of the whole control: its width when vertical and its height when
        /// horizontal.
        /// </summary>
        public const double S_VERTICAL_WIDTH = 94;
        public const double S_HORIZONTAL_HEIGHT = 62;

        public const double L_TEXTLABEL_VERTICAL_HEIGHT = 80;
        public const double L_TEXTLABEL_HORIZONTAL_WIDTH = 118;

        public const double L_GAIN_VERTICAL_HEIGHT = 288;
        public const double L_GAIN_HORIZONTAL_WIDTH = 240;

        public const double L_SOURCE_VERTICAL_HEIGHT = 96;
        public const double L_SOURCE_HORIZONTAL_WIDTH = 112;

        public const double L_MUTE_VERTICAL_HEIGHT = 96;
        public const double L_MUTE_HORIZONTAL_WIDTH = 96;

        public const double L_VERTICAL_WIDTH = 126;
        public const double L_HORIZONTAL_HEIGHT = 96;
        #endregion

        #region fields
        /// <summary>
        /// Backing fields; setDefaultValues writes them directly, bypassing the setters.
        /// </summary>
        private bool m_gainVisible;
        private bool m_muteVisible;
        private bool m_sourceVisible;
        private bool m_textLabelVisible;
        private IZone m_zone;
        #endregion

        #region properties

        public IZone Zone
        {
            get { return m_zone; }
            // Unlike the sub-zone control, this setter is public and subscribes to nothing,
            // because only zone removal has to be watched.
            set
            {
                // IZone is an interface type, so this compares references; assigning the same
                // instance again is a no-op and does not mark the page modified.
                if (m_zone == value)
                {
                    return;
                }

                m_zone = value;
                OnPropertyChanged(nameof(Zone));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        /// <summary>
        /// The four visibility flags share one pattern: an unchanged value returns early, otherwise
        /// the setter notifies and marks the page modified. Each flag maps to one JSON entry's
        /// Visible field: Title, Gain, Mute or ActiveSource.
        /// </summary>
        public bool TextLabelVisible
        {
            get { return m_textLabelVisible; }
            set
            {
                if (value == m_textLabelVisible)
                {
                    return;
                }

                m_textLabelVisible = value;
                OnPropertyChanged(nameof(TextLabelVisible));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        public bool GainVisible
        {
            get { return m_gainVisible; }
            set
            {
                if (value == m_gainVisible)
                {
                    return;
                }

                m_gainVisible = value;
                OnPropertyChanged(nameof(GainVisible));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        public bool MuteVisible
        {
            get { return m_muteVisible; }
            set 
            { 
                if(value == m_muteVisible)
                {
                    return;
                }

                m_muteVisible = value;
                OnPropertyChanged(nameof(MuteVisible));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        public bool SourceVisible
        {
            get { return m_sourceVisible; }
            set 
            { 
                if(value == m_sourceVisible)
                {
                    return;
                }

                m_sourceVisible = value;
                OnPropertyChanged(nameof(SourceVisible));
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Chaining to the id constructor runs the EntityRemoved subscription and setDefaultValues
        /// first. The JSON values then overwrite the defaults through the public setters, so only
        /// values that differ from the defaults notify. Resolving a zone here also calls
        /// SetIsModified, as any edit does.
        /// </summary>
        public ZoneControl(ZoneControlJson zone) : this(zone.Id, zone.Name, (UIControlSize)zone.Size)
        {
            // With no stored position, Top and Left keep whatever the base constructor left them
            // as.
            if (zone.Position != null)
            {
                Top = zone.Position.Y;
                Left = zone.Position.X;
            }

            // Looked up by ZoneId among the audio system entities; if none matches, Zone is null
            // and the control is not ready for deploy.
            Zone = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IZone>()
                        .FirstOrDefault(item => item.ZoneId == zone.ZoneId);
            // Any missing JSON entry counts as visible, matching the defaults.
            TextLabelVisible = zone.Title == null || zone.Title.Visible;
            GainVisible = zone.Gain == null || zone.Gain.Visible;
            SourceVisible = zone.ActiveSource == null || zone.ActiveSource.Visible;
            MuteVisible = zone.Mute == null || zone.Mute.Visible;            
            // The integer cast mirrors ToJson, which writes (int)Orientation, so orientation
            // round-trips through JSON.
            Orientation = (Orientation)zone.Orientation;
            Size = (UIControlSize)zone.Size;

            // With no stored colour, the default from setDefaultValues remains: grey 51,51,51 at
            // alpha 200.
            if (zone.BackgroundColor != null)
            {
                Background = ColorConversionHelper.FromRGBAHex(zone.BackgroundColor.PrimaryColor);
            }
        }

        public ZoneControl(string name, UIControlSize size) : base(name, size)
        {
            // Each instance must eventually go through DisposeManagedResources, because that is
            // where this handler is detached again.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;

            setDefaultValues();
        }

        public ZoneControl(uint id, string name, UIControlSize size) : base(id, name, size)
        {
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;

            setDefaultValues();
        }

        private void AudioSystem_EntityRemoved(object sender, DalroVio.Entities.EntityRemovedEventArgs e)
        {
            // Unbinds only when the removed entity is the bound zone; other removals are ignored.
            if (e.Entity is IZone zone && Zone == zone)
            {
                // Goes through the setter, so bindings are notified and IsReadyForDeploy turns
                // false until another zone is assigned.
                Zone = null;
            }
        }

        private void setDefaultValues()
        {
            // Sets the backing fields so defaults raise no notifications and do not mark the page
            // modified.
            m_background = Color.FromArgb(200, 51, 51, 51);
            m_orientation = Orientation.Horizontal;
            m_gainVisible = true;
            m_muteVisible = true;
            m_textLabelVisible = true;
            m_sourceVisible = true;
            
        }

        /// <summary>
        /// Unhooks the global handler so the audio system keeps no reference to a disposed control.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            // Passing through the setter notifies listeners and, if a zone was bound, also calls
            // SetIsModified.
            Zone = null;

            base.DisposeManagedResources();
        }
        #endregion

        #region interface
        /// <summary>
        /// The object initializer runs after the constructor's defaults and uses the public
        /// setters, so each copied value that differs from a default notifies and marks the page
        /// modified. The background is rebuilt from its A, R, G and B bytes.
        /// </summary>
        public override BaseControl Clone()
        {
            // The clone gets a new id from the base constructor but shares the same zone instance.
            return new ZoneControl(Name, m_size)
            {
                GainVisible = m_gainVisible, 
                MuteVisible = m_muteVisible, 
                SourceVisible = m_sourceVisible, 
                Zone = m_zone,
                TextLabelVisible = m_textLabelVisible,
                Top = Top,
                Left = Left,
                IsPositionValid = IsPositionValid,
                Orientation = Orientation,
                Background = new Color()
                {
                    A = Background.A,
                    R = Background.R,                    
                    G = Background.G,
                    B = Background.B
                }
            };
        }        

        public override bool IsReadyForDeploy()
        {
            // Readiness depends only on the zone binding; the visibility flags have no effect on
            // it.
            return m_zone != null;
        }

        /// <summary>
        /// Builds the JSON snapshot from the control's own state and the bound zone's current
        /// editable values. With no zone, ZoneId is 0, the title is empty, the gain value and
        /// active source are 0, mute is false, nothing is read-only or adjustable, and
        /// AvailableSources is an empty dictionary.
        /// </summary>
        public override ControlJson ToJson()
        {
            // The gain is held in dB and written in linear form. CanIncrease holds while the gain
            // is below 15 dB and CanDecrease while it is above -60 dB, and both require the gain
            // not to be blocked; at exactly 15 dB only CanDecrease is true. AvailableSources is
            // keyed by SourceId over the zone's source entities, so two sources sharing an id make
            // ToDictionary throw. IsWarning is set when this zone's id appears in the source's
            // InvalidLinkedZones. Priority GPI sources are marked hidden. A null source type
            // becomes the enum's default value.
            return new ZoneControlJson()
            {
                Name = Name,
                Id = Id,
                Position = new PointJson()
                {
                    X = Left,
                    Y = Top
                },
                ZoneId = Zone?.ZoneId ?? 0,
                Title = new VisibleValueJson<string>()
                {
                    Visible = TextLabelVisible,
                    Value = Zone != null ? Zone.Name : string.Empty
                },
                ActiveSource = new ReadOnlyVisibleValueJson<uint>()
                {
                    Visible = SourceVisible,
                    Value = Zone?.ActiveSource?.SourceId ?? 0,
                    IsReadOnly = Zone != null && Zone.IsActiveSourceBlocked
                },
                Size = (int)Size,
                Mute = new VisibleValueJson<bool>()
                {
                    Visible = MuteVisible,
                    Value = Zone != null && Zone.ProvideMute.EditableState
                },
                Gain = new ReadOnlyOverflowVisibleValueJson<double>()
                {
                    Value = Zone != null ? Zone.ProvideGain.EditableState.DbToLinear() : 0,
                    IsReadOnly = Zone != null && Zone.IsGainBlocked,
                    Visible = GainVisible,
                    CanIncrease = Zone != null && !Zone.IsGainBlocked && Zone.ProvideGain.EditableState < 15d, 
                    CanDecrease = Zone != null && !Zone.IsGainBlocked && Zone.ProvideGain.EditableState > -60d
                },
                AvailableSources = Zone != null ? Zone.Zoned.OfType<ISourceEntity>()
                                            .ToDictionary(k => k.SourceId,
                                            v => new ZoneControlJson.AvailableSourceJson()
                                            {
                                                Name = v.Name,
                                                Type = (int)(v.SourceType.EditableState.GetValueOrDefault()),
                                                IsWarning = v.InvalidLinkedZones.Select(z => z.ZoneId).Contains(Zone.ZoneId),
                                                IsHidden = v is IPrioritySourceGpiEntity
                                            }) :
                                            new Dictionary<uint, ZoneControlJson.AvailableSourceJson>(),
                Type = "ZoneControl",
                Orientation = (int)Orientation,
                BackgroundColor = new BackgroundColorJson()
                {
                    Type = Enums.BackgroundColorType.SolidColor,
                    PrimaryColor = ColorConversionHelper.ToRGBAHex(Background)
                }

            };
        }
        #endregion
    }
}

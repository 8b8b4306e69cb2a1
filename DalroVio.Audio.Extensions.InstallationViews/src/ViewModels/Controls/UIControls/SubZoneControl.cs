/*
 * Represents a sub-zone panel in an installation view. It binds to one ISubZone from the plugin
 * host's audio system, tracks whether its title and gain parts are shown, and converts to and from
 * SubZoneControlJson. The JSON constructor chains to the id constructor, which subscribes to
 * entity removal and applies defaults; it then looks up the sub-zone by id across all zones and
 * applies the stored visibility, orientation, size and colour. SetSubZone keeps one
 * CollectionChanged subscription on the bound sub-zone's root zone, so removing either that zone
 * or the sub-zone clears the binding.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.Entities;
using DalroVio.Mathematics;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls
{
    public class SubZoneControl : BaseAppearanceControl
    {
        #region fields
        /// <summary>
        /// Public layout dimensions, grouped by prefix and by vertical or horizontal orientation;
        /// none of them is read within this class.
        /// </summary>
        public const double S_TEXTLABEL_VERTICAL_HEIGHT = 48;
        public const double S_TEXTLABEL_HORIZONTAL_WIDTH = 78;

        public const double S_GAIN_VERTICAL_HEIGHT = 184;
        public const double S_GAIN_HORIZONTAL_WIDTH = 160;

        public const double S_VERTICAL_WIDTH = 94;
        public const double S_HORIZONTAL_HEIGHT = 62;

        public const double L_TEXTLABEL_VERTICAL_HEIGHT = 80;
        public const double L_TEXTLABEL_HORIZONTAL_WIDTH = 118;

        public const double L_GAIN_VERTICAL_HEIGHT = 288;
        public const double L_GAIN_HORIZONTAL_WIDTH = 240;

        public const double L_VERTICAL_WIDTH = 126;
        public const double L_HORIZONTAL_HEIGHT = 96;

        private bool m_gainVisible;
        private ISubZone m_subZone;
        private bool m_textLabelVisible;
        #endregion

        #region properties

        public ISubZone SubZone
        {
            get { return m_subZone; }
            // The equality check stops a rebind to the same sub-zone from raising a change or
            // flagging modification. Only SetSubZone assigns this, which keeps the
            // CollectionChanged handler paired with the bound value.
            private set
            {
                if (m_subZone == value)
                {
                    return;
                }

                m_subZone = value;

                OnPropertyChanged(nameof(SubZone));
                // Any real change flags the modification state, including assignments made by the
                // JSON constructor that differ from the defaults.
                IoC.Get<IModificationManager>().SetIsModified(true, false);
            }
        }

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

        #endregion

        #region Constructors
        /// <summary>
        /// If no zone holds a sub-zone with the stored id, FirstOrDefault yields null.
        /// SetSubZone(null) then returns early, so the control stays unbound and IsReadyForDeploy
        /// reports false.
        /// </summary>
        public SubZoneControl(SubZoneControlJson subZone) : this(subZone.Id, subZone.Name, (UIControlSize)subZone.Size)
        {
            if (subZone.Position != null)
            {
                Top = subZone.Position.Y;
                Left = subZone.Position.X;
            }

            var iSubZone = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IZone>()
                        .SelectMany(x => x.SubZones)
                        .FirstOrDefault(item => item.SubZoneId == subZone.SubZoneId);

            SetSubZone(iSubZone);

            // A missing Title or Gain entry counts as visible. For example, a null Title gives
            // true, which matches the default, so the setter does nothing.
            TextLabelVisible = subZone.Title == null || subZone.Title.Visible;
            GainVisible = subZone.Gain == null || subZone.Gain.Visible;
            // The stored integer is cast straight to the WPF enum, mirroring the (int)Orientation
            // that ToJson writes.
            Orientation = (System.Windows.Controls.Orientation)subZone.Orientation;
            Size = (UIControlSize)subZone.Size;

            if (subZone.BackgroundColor != null)
            {
                // Without a stored colour, the grey set by setDefaultValues remains.
                Background = ColorConversionHelper.FromRGBAHex(subZone.BackgroundColor.PrimaryColor);
            }
        }

        public SubZoneControl(string name, UIControlSize size) : base(name, size)
        {
            // The host's event holds a reference to this control until DisposeManagedResources
            // detaches the handler.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;

            setDefaultValues();
        }

        public SubZoneControl(uint id, string name, UIControlSize size) : base(id, name, size)
        {
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;

            setDefaultValues();
        }

        private void AudioSystem_EntityRemoved(object sender, DalroVio.Entities.EntityRemovedEventArgs e)
        {
            // Only removal of the zone that owns the bound sub-zone matters here; other entity
            // removals are ignored.
            if (e.Entity is IZone zone && SubZone?.RootEntity == zone)
            {
                SetSubZone(null);
            }
        }

        private void SubZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adds and resets carry no OldItems, so only removals and replacements can unbind the
            // sub-zone.
            if (e.OldItems == null)
            {
                return;
            }

            if (SubZone == null)
            {
                return;
            }

            if (e.OldItems.OfType<ISubZone>().Contains(SubZone))
            {
                SetSubZone(null);
            }
        }

        private void setDefaultValues()
        {
            // Backing fields are written directly, so defaults raise no change notification and do
            // not flag modification.
            m_background = Color.FromArgb(200, 51, 51, 51);
            m_orientation = System.Windows.Controls.Orientation.Horizontal;
            m_gainVisible = true;
            m_textLabelVisible = true;
        }

        protected override void DisposeManagedResources()
        {
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= AudioSystem_EntityRemoved;
            // Unbinding also detaches the handler from the root zone's sub-zone collection.
            SetSubZone(null);

            base.DisposeManagedResources();
        }
        #endregion

        #region interface
        public override BaseControl Clone()
        {
            // Uses the name-only constructor, so the Id is not copied. The colour is rebuilt
            // component by component.
            var toRetVal = new SubZoneControl(Name, m_size)
            {
                GainVisible = m_gainVisible,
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

            // Binding through SetSubZone gives the clone its own CollectionChanged subscription,
            // which its own disposal will remove.
            toRetVal.SetSubZone(SubZone);

            return toRetVal;
        }

        public override bool IsReadyForDeploy()
        {
            return m_subZone != null;
        }

        /// <summary>
        /// The handler is detached from the old root before being attached to the new one. Passing
        /// the current sub-zone detaches and reattaches the handler, while the setter itself does
        /// nothing.
        /// </summary>
        public void SetSubZone(ISubZone subZone)
        {
            if (subZone == null)
            {
                if (SubZone == null)
                {
                    return;
                }

                // The handler must be detached before clearing SubZone, because afterwards the
                // root zone is no longer reachable.
                SubZone.RootEntity.SubZones.CollectionChanged -= SubZones_CollectionChanged;

                SubZone = null;

                return;
            }

            if (SubZone != null)
            {
                SubZone.RootEntity.SubZones.CollectionChanged -= SubZones_CollectionChanged;
            }

            SubZone = subZone;

            SubZone.RootEntity.SubZones.CollectionChanged += SubZones_CollectionChanged;
        }

        /// <summary>
        /// An unbound control serializes SubZoneId 0, an empty title and a gain of 0, with every
        /// gain action disabled.
        /// </summary>
        public override ControlJson ToJson()
        {
            var toRetVal = new SubZoneControlJson
            {
                Name = Name,
                Id = Id,
                Position = new PointJson()
                {
                    X = Left,
                    Y = Top
                },
                SubZoneId = SubZone?.SubZoneId ?? 0,
                Title = new VisibleValueJson<string>()
                {
                    Visible = TextLabelVisible,
                    Value = SubZone?.Name ?? string.Empty
                },
                Size = (int)Size,
                Gain = new ReadOnlyOverflowVisibleValueJson<double>()
                {
                    Value = SubZone != null ? ConversionHelper.DbToLinear(((IProvideGain)SubZone).ProvideGain.EditableState) : 0,
                    IsReadOnly = SubZone != null && SubZone.IsGainBlocked,
                    Visible = GainVisible,
                    CanIncrease = SubZone != null && !SubZone.IsGainBlocked && ((IProvideGain)SubZone).ProvideGain.EditableState < 0d,
                    CanDecrease = SubZone != null && !SubZone.IsGainBlocked && ((IProvideGain)SubZone).ProvideGain.EditableState > -60d
                },

                Type = "SubZoneControl",
                Orientation = (int)Orientation,
                BackgroundColor = new BackgroundColorJson()
                {
                    Type = Enums.BackgroundColorType.SolidColor,
                    PrimaryColor = ColorConversionHelper.ToRGBAHex(Background)
                }
                
            };

            return toRetVal;
        }
        #endregion
    }
}

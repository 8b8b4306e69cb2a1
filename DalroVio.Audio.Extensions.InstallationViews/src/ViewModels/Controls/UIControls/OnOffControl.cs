/*
 * Represents a power control whose IsOnline flag is true when any standby-capable deployable
 * device in the audio system has its DesiredStandby state off. fillAmplifiers gathers the devices,
 * subscribes to each one's DesiredStandby changes and to the system's EntityAdded and
 * EntityRemoved events, and works out the flag. Each of those handlers recomputes IsOnline across
 * the whole list. DisposeManagedResources removes every subscription.
 */
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.Audio.Extensions.InstallationViews.Resources;
using DalroVio.Collections.Threading;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls
{
    /// <summary>
    /// The class is used to provide a default control that cover the "on" or "off" status of the system.
    /// </summary>
    public class OnOffControl : BaseAppearanceControl
    {
        #region Members
        /// <summary>
        /// Holds every IInstSysDeployableDevice found by fillAmplifiers, including devices without
        /// standby support. Only the ISupportStandby ones count toward IsOnline.
        /// </summary>
        private ThreadSafeObservableCollection<IInstSysDeployableDevice> m_amplifiers;
        /// <summary>
        /// Backing field for IsOnline.
        /// </summary>
        private Boolean m_isOnline;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialize a new instance of the <see cref="OnOffControl"/> class.
        /// </summary>
        /// <param name="name">The name of the control.</param>
        /// <param name="size">The dimension of the control.</param>
        public OnOffControl(string name, UIControlSize size) : base(name, size)
        {
            setDefaultValues();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="OnOffControl"/> class.
        /// </summary>
        /// <param name="id">The id of the control.</param>
        /// <param name="name">The name of the control.</param>
        /// <param name="size">The dimension of the control.</param>
        public OnOffControl(UInt32 id, String name, UIControlSize size)
            : base(id, name, size)
        {
            setDefaultValues();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="OnOffControl"/> class.
        /// </summary>
        public OnOffControl(OnOffControlJson json)
            : this(json.Id, json.Name, (UIControlSize)json.Size)
        {
            // assign position
            if (json.Position != null)
            {
                this.Top = json.Position.Y;
                this.Left = json.Position.X;
            }

            m_isOnline = json.Value;

            // assign the size
            this.Size = (UIControlSize)json.Size;

            // assign background
            if (json.BackgroundColor != null)
            {
                Background = ColorConversionHelper.FromRGBAHex(json.BackgroundColor.PrimaryColor);
            }

            // The device list is rebuilt and IsOnline is recomputed from the devices' current
            // standby states, so the result reflects the system as it is now. The -=/+= pattern
            // keeps this second call from subscribing twice.
            fillAmplifiers();
        }
        #endregion

        #region Private Methods
        private void setDefaultValues()
        {
            // Dark grey at alpha 200 of 255, the same default background as the other appearance
            // controls.
            m_background = Color.FromArgb(200, 51, 51, 51);
            // The list must exist before fillAmplifiers runs, because clearAmplifiers iterates it.
            m_amplifiers = new ThreadSafeObservableCollection<IInstSysDeployableDevice>();
            fillAmplifiers();
        }
        private void fillAmplifiers()
        {
            // Handlers from an earlier fill are removed before the list is refilled.
            clearAmplifiers();

            var system = IoC.Get<IAudioPluginHost>().AudioSystem;
            m_amplifiers.AddRange(system.Entities.OfType<IInstSysDeployableDevice>());
            // The flag starts false and is ORed with each device's state. For example,
            // DesiredStandby values true, true, false give true; no standby-capable devices leaves
            // it false.
            IsOnline = false;

            foreach (var amplifier in m_amplifiers.OfType<ISupportStandby>())
            {
                // Removing a handler that is not attached does nothing, so -= then += leaves
                // exactly one subscription even when fillAmplifiers runs again for the same
                // device.
                amplifier.DesiredStandby.PropertyChanged -= onAmplifierDesiredStandbyPropertyChanged;
                amplifier.DesiredStandby.PropertyChanged += onAmplifierDesiredStandbyPropertyChanged;
                IsOnline |= !amplifier.DesiredStandby.EditableState;
            }

            // The same -=/+= pairing keeps a single subscription to each system event across
            // repeated fills.
            system.EntityAdded -= onAudioSystemEntityAdded;
            system.EntityAdded += onAudioSystemEntityAdded;
            system.EntityRemoved -= onAudioSystemEntityRemoved;
            system.EntityRemoved += onAudioSystemEntityRemoved;
        }


        private void clearAmplifiers()
        {
            // Only devices that support standby have a handler to remove.
            foreach (var amplifier in m_amplifiers.OfType<ISupportStandby>())
            {
                amplifier.DesiredStandby.PropertyChanged -= onAmplifierDesiredStandbyPropertyChanged;
            }
            m_amplifiers.Clear();
        }

        /// <summary>
        /// Only devices that support standby are taken out of the list; a removed device without
        /// standby support stays in it. IsOnline is then recomputed over the devices that remain.
        /// </summary>
        private void onAudioSystemEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is IInstSysDeployableDevice amplifier)
            {
                if (e.Entity is ISupportStandby toStandby)
                {
                    m_amplifiers.Remove(amplifier);
                    toStandby.DesiredStandby.PropertyChanged -= onAmplifierDesiredStandbyPropertyChanged;
                    IsOnline = m_amplifiers.OfType<ISupportStandby>().Any(a => !a.DesiredStandby.EditableState);
                }
            }
        }

        /// <summary>
        /// Only standby-capable devices are added here, and IsOnline is recomputed so that a new
        /// device that is not in standby switches the control online.
        /// </summary>
        private void onAudioSystemEntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is IInstSysDeployableDevice amplifier)
            {
                if (e.Entity is ISupportStandby toStandby)
                {
                    m_amplifiers.Add(amplifier);
                    toStandby.DesiredStandby.PropertyChanged -= onAmplifierDesiredStandbyPropertyChanged;
                    toStandby.DesiredStandby.PropertyChanged += onAmplifierDesiredStandbyPropertyChanged;
                    IsOnline = m_amplifiers.OfType<ISupportStandby>().Any(a => !a.DesiredStandby.EditableState);
                }
            }
        }

        /// <summary>
        /// Reacts only to EditableState changes raised by an Enable component whose root entity is
        /// a deployable device. It then recomputes IsOnline across every device rather than using
        /// the sender alone.
        /// </summary>
        private void onAmplifierDesiredStandbyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Enable.EditableState))
                && sender is Enable enableComp && enableComp.Parent.RootEntity is IInstSysDeployableDevice)
            {
                IsOnline = m_amplifiers.OfType<ISupportStandby>().Any(a => !a.DesiredStandby.EditableState);
            }
        }
        #endregion

        #region Public Methods

        #region IS_ONLINE
        /// <summary>
        /// Gets a flag indicating the status of the system.
        /// </summary>
        public Boolean IsOnline
        {
            get
            {
                return m_isOnline;
            }
            set
            {
                // An unchanged value raises no notification. Unlike the flags in MultiZoneControl,
                // this setter does not mark the configuration as modified.
                if (m_isOnline == value)
                    return;

                m_isOnline = value;
                OnPropertyChanged(nameof(IsOnline));
            }
        }
        #endregion

        #endregion

        #region IUIControl

        /// <summary>
        /// Written with type "PowerControl", and Value holds the current IsOnline state.
        /// </summary>
        public override ControlJson ToJson()
        {
            return new OnOffControlJson()
            {
                Name = Name,
                Id = Id,
                Size = (int)Size,
                Position = new PointJson { X = Left, Y = Top },
                Value = IsOnline,
                Type = "PowerControl",
                BackgroundColor = new BackgroundColorJson
                {
                    Type = BackgroundColorType.SolidColor,
                    PrimaryColor = ColorConversionHelper.ToRGBAHex(Background),
                },
            };
        }

        public override BaseControl Clone()
        {
            // The constructor already fills the clone's own device list and subscriptions and
            // computes IsOnline. The initializer then overwrites IsOnline with this control's
            // value.
            var clone = new OnOffControl(this.Name, this.m_size)
            {
                IsOnline = this.IsOnline,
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

            return clone;
        }

        public override Boolean IsReadyForDeploy()
        {
            // An on/off control is always ready to deploy, whatever devices exist.
            return true;
        }
        #endregion

        #region BaseAppearanceControl
        /// <summary>
        /// The system events are unsubscribed first, and clearAmplifiers then removes each device's
        /// handler and empties the list.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= onAudioSystemEntityAdded;
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityRemoved -= onAudioSystemEntityRemoved;
            clearAmplifiers();
            base.DisposeManagedResources();
        }
        #endregion
    }
}

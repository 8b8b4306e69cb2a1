using System;
using System.ComponentModel;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Extensions.PresetManager
{
    /// <summary>Manages the feature creation and allows to extend devices.</summary>
    public class PresetManagerFeatureFactory : FeatureFactory, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Backing field for AutoRetryOnFailure; its default false is replaced by the plugin's
        /// loaded configuration, which itself defaults to true.
        /// </summary>
        private bool m_AutoRetryOnFailure;

        #endregion

        #region Instancing

        /// <summary>
        /// Gets the single instance of this factory.
        /// </summary>
        public static PresetManagerFeatureFactory Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// The fixed GUID identifies this factory to the base class, so it must stay stable across
        /// releases.
        /// </summary>
        private PresetManagerFeatureFactory() : base(new Guid("4E15995B-E09F-4135-A11F-C99AD312F1F5"))
        {
        }

        #endregion

        #region Events

        /// <summary>
        ///     Eventhandler managing the change of a property value of this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the unique identifier of the plugin.
        /// </summary>
        public override Guid PluginGuid
        {
            get
            {
                // Read from the plugin's PluginInformation attribute so the factory and the plugin
                // always report the same GUID.
                return
                    typeof (PresetManagerPlugin).GetAttributeValue<PluginInformationAttribute, Guid>(
                        attribute => attribute.Guid);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an error on load preset list should be automatically retried until success.
        /// </summary>
        public bool AutoRetryOnFailure
        {
            get { return m_AutoRetryOnFailure; }
            set { SetAutoRetryOnFailure(value); }
        }

        /// <summary>
        ///     The display name of this feature.
        /// </summary>
        public override string Name
        {
            get { return "Preset manager"; }
        }

        /// <summary>
        ///     The description of this feature.
        /// </summary>
        public override string Description
        {
            get { return "Manages multiple presets for the audio system"; }
        }

        #endregion

        #region Methods

        /// <summary>Sets the value of the property <see cref="AutoRetryOnFailure"/>.</summary>
        /// <param name="value">The new value for this property.</param>
        /// <returns>True if the value of the property <see cref="AutoRetryOnFailure"/> has been updated; otherwise false.</returns>
        protected bool SetAutoRetryOnFailure(bool value)
        {
            // Raising only on a real change keeps bound clients from reacting to redundant writes,
            // such as the load from configuration at start-up.
            if (!Equals(m_AutoRetryOnFailure, value))
            {
                m_AutoRetryOnFailure = value;
                OnPropertyChanged("AutoRetryOnFailure");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Notifies the binded client classes about the changed property value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Notifies the binded client classes about the changed property value.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }

        /// <summary>
        /// A device qualifies if it is a K amplifier, ADAU based or preset manageable, unless it
        /// also opts out through IAvoidPresetManager; null never qualifies.
        /// </summary>
        public override bool CanExtend(IFeatureable item)
        {
            if (item != null)
            {
                if (item is KAmplifier || item is AdauBased || item is IPresetManageable)
                {
                    return !(item is IAvoidPresetManager);
                }
            }

            return false;
        }

        /// <summary>
        /// Every supported type gets the same proxy feature; the checks must mirror CanExtend,
        /// since any other type throws.
        /// </summary>
        protected override Feature GenerateFeature(IFeatureable item)
        {
            if (item is KAmplifier)
            {
                return new PresetManagerProxyFeature(this);
            }
            if (item is AdauBased)
            {
                return new PresetManagerProxyFeature(this);
            }
            if (item is IPresetManageable)
            {
                return new PresetManagerProxyFeature(this);
            }

            // Reached only when called with an item CanExtend would reject; a null item would
            // throw NullReferenceException here instead.
            throw new InvalidOperationException("The type " + item.GetType() + " is not supported");
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// The nested holder defers creating the singleton until Instance is first read, and the
        /// runtime's type initialization makes that creation happen once.
        /// </summary>
        private static class Instancer
        {
            #region Fields

            internal static readonly PresetManagerFeatureFactory _Instance = new PresetManagerFeatureFactory();

            #endregion
        }

        #endregion
    }
}

/*
 * A curve that extends DetailedCurve with a display frequency range, magnitude and phase
 * visibility flags, an invert flag and an optional link to an equalizer id. Every constructor
 * resolves an IProvideCustomCurves provider through Caliburn.Micro's IoC and subscribes to its
 * PropertyChanged, so IsInUse is re-raised when the provider's LastSelectedEqId changes;
 * DisposeManagedResources removes that subscription. Setters raise change notifications and also
 * re-raise the computed properties that depend on them. State is saved to and loaded from XML
 * attributes and a string dictionary, and StoreVisibility and RestoreVisibility save and put back
 * both visibility flags as a pair.
 */
namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    using Collections;
    using CurvesOperations;
    using CurvesOperations.Interfaces;
    using DalroVio.Extensions;
    using Graphics;
    using Interfaces;
    using Audio.Common.Equalizers.Interfaces;
    using Localization;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using MVVM.Windows.Interfaces;
    using MVVM.Windows.MessageBoxes;
    using System.ComponentModel;


    /// <summary>
    ///   The custom EQ curve with all the extended curve properties.
    /// </summary>
    public class CustomEQCurve : DetailedCurve, ICustomCurve, IVisibilityManaged
    {
        #region Fields

        /// <summary>
        /// Display range in the same units as the curve points; the defaults span 10 to 25000, and
        /// the two setters keep the low bound no higher than the high bound.
        /// </summary>
        private double m_hfDisplay = 25000;
        private double m_lfDisplay = 10;
        private bool m_eqInteract;
        /// <summary>
        /// An empty or null id means no equalizer is linked, and EqInteract then reports false
        /// whatever m_eqInteract holds.
        /// </summary>
        private string m_linkedEq = string.Empty;
        private bool m_invert;
        private bool m_isMagnitudeVisible;
        private bool m_isPhaseVisible;
        /// <summary>
        /// Snapshot taken by StoreVisibility; m_visibilityStored stops a second store from
        /// overwriting it before RestoreVisibility runs.
        /// </summary>
        private bool m_storedMagnitudeVisibility;
        private bool m_storedPhaseVisibility;
        private bool m_visibilityStored;

        #endregion


        #region Public properties

        public bool IsMagnitudeVisible
        {
            get
            {
                return m_isMagnitudeVisible;
            }

            set
            {
                if (value == m_isMagnitudeVisible)
                {
                    return;
                }
                m_isMagnitudeVisible = value;
                OnPropertyChanged(nameof(IsMagnitudeVisible));
                OnIsMagnitudeVisibleChanged();
            }
        }

        public bool IsPhaseVisible
        {
            get
            {
                // While the curve is a spectrum, phase reads as hidden, but the field keeps its
                // value, so the earlier state comes back when IsSpectrum turns false.
                return m_isPhaseVisible && !IsSpectrum;
            }

            set
            {
                // Writes are ignored while IsSpectrum is true, so StoreVisibility and
                // RestoreVisibility on a spectrum curve leave the phase flag unchanged.
                if (value == m_isPhaseVisible || IsSpectrum)
                {
                    return;
                }
                m_isPhaseVisible = value;
                OnPropertyChanged(nameof(IsPhaseVisible));
                OnIsPhaseVisibleChanged();
            }
        }

        /// <summary>
        /// Has no backing field, so every flag it reads must raise IsCoherenceVisible itself, as
        /// OnIsMagnitudeVisibleChanged, OnIsPhaseVisibleChanged and OnIsSpectrumChanged do.
        /// </summary>
        public bool IsCoherenceVisible => (IsMagnitudeVisible || IsPhaseVisible) && !IsSpectrum;

        public double HFDisplay
        {
            get
            {
                return m_hfDisplay;
            }

            set
            {
                if (value == m_hfDisplay)
                {
                    return;
                }
                // Clamped to the low bound: with LFDisplay at 10, setting HFDisplay to 5 stores
                // 10.
                m_hfDisplay = (value > LFDisplay) ? value : LFDisplay;
                OnPropertyChanged(nameof(HFDisplay));
            }
        }


        public double LFDisplay
        {
            get
            {
                return m_lfDisplay;
            }

            set
            {
                if (value == m_lfDisplay)
                {
                    return;
                }
                // Clamped to the high bound: with HFDisplay at 25000, setting LFDisplay to 30000
                // stores 25000.
                m_lfDisplay = (value < HFDisplay) ? value : HFDisplay;
                OnPropertyChanged(nameof(LFDisplay));
            }
        }

        public virtual bool EqInteract
        {
            get => m_eqInteract && !string.IsNullOrEmpty(m_linkedEq);

            set
            {
                // Compares against the computed getter, so turning on a flag that is already set
                // but has no link still goes ahead.
                if (EqInteract == value)
                {
                    return;
                }
                if (!CustomCurveProvider.IsEqInteractionEnabled)
                {
                    // Nothing has changed, but the notification makes bound controls read the
                    // unchanged value again before the message box explains why.
                    OnPropertyChanged( nameof(EqInteract));
                    IoC.Get<IWindowManagerEx>()
                        .ShowMessageBox(null,
                            CustomCurveProvider.EqInteractionDisabledReason,
                            null,
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Information,
                            System.Windows.MessageBoxResult.OK,
                            null,
                            null);
                    return;
                }
                m_eqInteract = value;

                // Turning interaction on links the provider's last selected equalizer, and turning
                // it off clears the link; if that id is empty, EqInteract still reads false
                // afterwards.
                LinkedEq = m_eqInteract ? CustomCurveProvider.LastSelectedEqId : "";

                OnPropertyChanged(nameof(EqInteract));
            }
        }


        public bool IsInUse => LinkedEq == CustomCurveProvider.LastSelectedEqId;

        public string LinkedEq
        {
            get => m_linkedEq;

            set
            {
                if (m_linkedEq == value)
                {
                    return;
                }
                m_linkedEq = value;
                OnPropertyChanged(nameof(LinkedEq));
                // LinkedCurve and IsInUse are both computed from LinkedEq, so they are raised
                // together with it.
                OnPropertyChanged(nameof(LinkedCurve));
                OnPropertyChanged(nameof(IsInUse));
            }
        }

        public IBaseCurve? LinkedCurve
        {
            get
            {
                // Looked up on every read in the provider's LastEqCurves, so the result follows
                // that dictionary and is null when the id has no entry.
                return CustomCurveProvider.LastEqCurves.TryGetValue(LinkedEq, out var curve) ? curve : null;
            }
        }

        public bool Invert
        {
            get
            {
                return m_invert;
            }
            set
            {
                if (m_invert == value)
                {
                    return;
                }
                m_invert = value;
                OnPropertyChanged(nameof(Invert));
            }
        }

        protected IProvideCustomCurves CustomCurveProvider { get; private set; }

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class.
        /// </summary>
        public CustomEQCurve()
        {
            // Each constructor repeats this resolve-and-subscribe pair; a new constructor needs it
            // too, or IsInUse will not refresh.
            CustomCurveProvider = IoC.Get<IProvideCustomCurves>();
            CustomCurveProvider.PropertyChanged += CustomCurveProvider_PropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class.
        /// </summary>
        /// <param name="name">The name of the curve.</param>
        public CustomEQCurve(string name)
            : base(name)
        {
            CustomCurveProvider = IoC.Get<IProvideCustomCurves>();
            CustomCurveProvider.PropertyChanged += CustomCurveProvider_PropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class.
        /// </summary>
        /// <param name="name">The name of the curve.</param>
        /// <param name="magnitudePoints">The magnitude points.</param>
        /// <param name="phasePoints">The phase points.</param>
        /// <param name="coherencePoints">The coherence points.</param>
        public CustomEQCurve(string name, IEnumerable<Point> magnitudePoints, IEnumerable<Point> phasePoints, IEnumerable<Point> coherencePoints)
            : base(name, magnitudePoints, phasePoints, coherencePoints)
        {
            CustomCurveProvider = IoC.Get<IProvideCustomCurves>();
            CustomCurveProvider.PropertyChanged += CustomCurveProvider_PropertyChanged;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class. Constructor used to convert the
        /// standard curve into a curve with all the extended curves properties.
        /// </summary>
        /// <param name="curve">The base curve</param>
        /// <param name="name">The name of the curve</param>
        public CustomEQCurve(IBaseCurve curve, string name = "Custom Curve")
            : base(curve, name)
        {
            CustomCurveProvider = IoC.Get<IProvideCustomCurves>();
            CustomCurveProvider.PropertyChanged += CustomCurveProvider_PropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class.
        /// </summary>
        /// <param name="curve">The curve.</param>
        public CustomEQCurve(IDetailedCurve curve)
            : base(curve)
        {
            CustomCurveProvider = IoC.Get<IProvideCustomCurves>();
            CustomCurveProvider.PropertyChanged += CustomCurveProvider_PropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class.
        /// </summary>
        /// <param name="curve">The curve.</param>
        public CustomEQCurve(ICustomCurve curve)
            : this((IDetailedCurve)curve)
        {
            // Fields are written directly, so no notifications are raised and no clamping happens.
            // EqInteract is read through the source's getter, so it is copied as false when the
            // source has no link. LinkedEq is copied only from a CustomEQCurve source.
            m_lfDisplay = curve.LFDisplay;
            m_hfDisplay = curve.HFDisplay;
            m_eqInteract = curve.EqInteract;
            m_linkedEq = curve is CustomEQCurve customCurve ? customCurve.LinkedEq : string.Empty;
            m_invert = curve.Invert;
            m_isPhaseVisible = curve.IsPhaseVisible;
            m_isMagnitudeVisible = curve.IsMagnitudeVisible;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomEQCurve"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        public CustomEQCurve(IDictionary<string, string> dictionary)
            : base(dictionary)
        {
            // Numbers are read with the invariant culture, the same culture ToDictionary writes
            // them with.
            var invariantInfo = CultureInfo.InvariantCulture;
            dictionary.TryGetValueAndConvert("LFDisplay", out m_lfDisplay, invariantInfo);
            dictionary.TryGetValueAndConvert("HFDisplay", out m_hfDisplay, invariantInfo);
            dictionary.TryGetValueAndConvert("EqInteract", out m_eqInteract, null);
            dictionary.TryGetValueAndConvert("Invert", out m_invert, null);
            dictionary.TryGetValueAndConvert("IsMagnitudeVisible", out m_isMagnitudeVisible, null);
            dictionary.TryGetValueAndConvert("IsPhaseVisible", out m_isPhaseVisible, null);
            dictionary.TryGetValueAndConvert("LinkedEq", out m_linkedEq, null);
        }

        #endregion

        private void CustomCurveProvider_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a change to the last selected equalizer can change IsInUse; other provider
            // properties are ignored.
            if (e.PropertyName.Equals(nameof(CustomCurveProvider.LastSelectedEqId)))
            {
                OnPropertyChanged(nameof(IsInUse));
            }
        }

        protected override void DisposeManagedResources()
        {
            // The provider's event holds a reference to this curve, so a disposed curve would keep
            // getting provider notifications without this unsubscribe.
            CustomCurveProvider.PropertyChanged -= CustomCurveProvider_PropertyChanged;
            base.DisposeManagedResources();
        }

        protected virtual void OnIsMagnitudeVisibleChanged()
        {
            OnPropertyChanged(nameof(IsCoherenceVisible));
        }

        protected virtual void OnIsPhaseVisibleChanged()
        {
            OnPropertyChanged(nameof(IsCoherenceVisible));
        }

        /// <summary>
        /// IsPhaseVisible and IsCoherenceVisible both depend on IsSpectrum, so both are re-raised
        /// after the base handling.
        /// </summary>
        protected override void OnIsSpectrumChanged()
        {
            base.OnIsSpectrumChanged();
            OnPropertyChanged(nameof(IsPhaseVisible));
            OnPropertyChanged(nameof(IsCoherenceVisible));
        }

        /// <summary>
        /// Reads the XML attributes of the current curve.
        /// </summary>
        /// <param name="reader">The XmlReader used to read the curve.</param>
        protected override void ReadCurveXmlAttributes(System.Xml.XmlReader reader)
        {
            base.ReadCurveXmlAttributes(reader);

            bool eqInteract;
            // A missing attribute makes the indexer return null, and TryParse then fails, so the
            // flag falls back to false.
            if (!bool.TryParse(reader["EqInteract"], out eqInteract))
            {
                eqInteract = false;
            }
            // This writes the field directly, so a saved true with no linked equalizer does not
            // report interaction and no equalizer is linked.
            m_eqInteract = eqInteract;

            bool invert;
            if (!bool.TryParse(reader["Invert"], out invert))
            {
                invert = false;
            }
            // Goes through the setter, unlike EqInteract, so a change raises Invert.
            Invert = invert;

            double lfDisplay;
            // The low bound is applied first and is clamped against the current high bound: with
            // HFDisplay at 25000 and a saved 30000 / 40000 pair, LF becomes 25000 and then HF
            // becomes 40000. A missing attribute keeps the current value.
            if (double.TryParse(reader["LFDisplay"], BaseCurve.BaseNumberStyle, BaseCurve.BaseCultureInfo, out lfDisplay))
            {
                LFDisplay = lfDisplay;
            }

            double hfDisplay;
            if (double.TryParse(reader["HFDisplay"], BaseCurve.BaseNumberStyle, BaseCurve.BaseCultureInfo, out hfDisplay))
            {
                HFDisplay = hfDisplay;
            }
        }

        /// <summary>
        /// Writes the XML attributes of the current curve.
        /// </summary>
        /// <param name="writer">The XmlWriter used to write the curve.</param>
        protected override void WriteCurveXmlAttributes(System.Xml.XmlWriter writer)
        {
            base.WriteCurveXmlAttributes(writer);

            // Uses BaseCultureInfo, the same culture the reader parses with. Visibility flags and
            // LinkedEq are not written as XML attributes; they go into the dictionary form.
            writer.WriteAttributeString("LFDisplay", m_lfDisplay.ToString(BaseCurve.BaseCultureInfo));
            writer.WriteAttributeString("HFDisplay", m_hfDisplay.ToString(BaseCurve.BaseCultureInfo));
            // The raw field is written, whereas ToDictionary writes the computed EqInteract.
            writer.WriteAttributeString("EqInteract", m_eqInteract.ToString());
            writer.WriteAttributeString("Invert", m_invert.ToString());
        }

        /// <summary>
        /// Exports the curve as dictionary.
        /// </summary>
        /// <returns>The Dictionary.</returns>
        public override Dictionary<string, string> ToDictionary()
        {
            var dictionary = base.ToDictionary();

            // Curve specific attributes
            var invariantInfo = CultureInfo.InvariantCulture;
            dictionary.Add("LFDisplay", LFDisplay.ToString(invariantInfo));
            dictionary.Add("HFDisplay", HFDisplay.ToString(invariantInfo));
            // Uses the computed getter, so the value is saved as False when no equalizer is
            // linked.
            dictionary.Add("EqInteract", EqInteract.ToString());
            dictionary.Add("Invert", Invert.ToString());
            dictionary.Add("IsMagnitudeVisible", IsMagnitudeVisible.ToString());
            // Saved as False for a spectrum curve even when the stored phase flag is true.
            dictionary.Add("IsPhaseVisible", IsPhaseVisible.ToString());
            dictionary.Add("LinkedEq", LinkedEq);

            return dictionary;
        }

        /// <summary>
        /// Creates a new object with the same properties as the current one.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override IBaseCurve Clone()
        {
            // The copy constructor carries over the extended fields as well as the base curve
            // data, and subscribes the copy to the provider.
            return new CustomEQCurve(this);
        }

        /// <summary>
        /// For example, if magnitude is shown and phase is hidden, StoreVisibility(false) hides
        /// both; a second call before RestoreVisibility does nothing, so the restore still brings
        /// back shown and hidden.
        /// </summary>
        public void StoreVisibility(bool visibilityToSet)
        {
            if (m_visibilityStored)
            {
                return;
            }
            m_storedMagnitudeVisibility = IsMagnitudeVisible;
            m_storedPhaseVisibility = IsPhaseVisible;

            IsMagnitudeVisible = visibilityToSet;
            IsPhaseVisible = visibilityToSet;
            m_visibilityStored = true;
        }

        /// <summary>
        /// Does nothing when nothing is stored; clearing the flag lets the next StoreVisibility
        /// take a fresh snapshot.
        /// </summary>
        public void RestoreVisibility()
        {
            if (!m_visibilityStored)
            {
                return;
            }
            IsMagnitudeVisible = m_storedMagnitudeVisibility;
            IsPhaseVisible = m_storedPhaseVisibility;
            m_visibilityStored = false;
        }
    }
}

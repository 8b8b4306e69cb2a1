/*
 * Offers a confirmation dialog for clearing stored measurements from a set of diagnosable items.
 * The constructor copies the items and records whether any are SingleSpeakerable or
 * SingleSpeakerMate, so the view can show the matching options. The bound flags couple themselves:
 * checking a reference flag also checks the verification flag for that item kind. ConfirmClear
 * then deselects each item, removes verification measurements and strips or removes the reference
 * measurement according to the flags, and finally closes the dialog with true.
 */
using System.Linq;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart
{
    /// <summary>
    /// Each item is checked against SingleSpeakerable first; an item is only tested for
    /// SingleSpeakerMate when that check fails.
    /// </summary>
    public class ClearDataDialog : BaseScreen
    {
        #region fields

        /// <summary>
        /// Items are copied into a list when the dialog is built, so ConfirmClear works on that
        /// snapshot and not on the enumerable the caller passed in.
        /// </summary>
        private readonly System.Collections.Generic.List<DiagnosableItem> m_Items;
        private bool m_ShouldClearImpedanceReference;
        private bool m_ShouldClearImpedanceVerifications;
        private bool m_ShouldClearOrientationReference;

        private bool m_ShouldClearSpkMateVerifications;

        private bool m_ShouldClearSPLReference;

        private bool m_ShouldClearTemperatureReference;

        #endregion fields

        #region properties

        public bool HasImpedance { get; }
        public bool HasSpeakerMate { get; }

        public int SelectionCount { get; }

        public bool ShouldClearImpedanceReference
        {
            get => m_ShouldClearImpedanceReference;
            set
            {
                // Checking this flag also checks the impedance verifications flag, because the
                // second statement runs only when the setter call returns true and the new value
                // is true. Unchecking it leaves the verifications flag as it is.
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_ShouldClearImpedanceReference)
                    && value)
                {
                    ShouldClearImpedanceVerifications = true;
                }
            }
        }

        public bool ShouldClearImpedanceVerifications
        {
            get => m_ShouldClearImpedanceVerifications;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_ShouldClearImpedanceVerifications);
        }

        public bool ShouldClearOrientationReference
        {
            get => m_ShouldClearOrientationReference;
            set
            {
                // The orientation, SPL and temperature reference flags all check the shared
                // speaker-mate verifications flag in the same way. Unchecking any of them never
                // clears that flag.
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_ShouldClearOrientationReference)
                    && value)
                {
                    ShouldClearSpkMateVerifications = true;
                }
            }
        }

        public bool ShouldClearSpkMateVerifications
        {
            get => m_ShouldClearSpkMateVerifications;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_ShouldClearSpkMateVerifications);
        }

        public bool ShouldClearSPLReference
        {
            get => m_ShouldClearSPLReference;
            set
            {
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_ShouldClearSPLReference)
                    && value)
                {
                    ShouldClearSpkMateVerifications = true;
                }
            }
        }

        public bool ShouldClearTemperatureReference
        {
            get => m_ShouldClearTemperatureReference;
            set
            {
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_ShouldClearTemperatureReference)
                    && value)
                {
                    ShouldClearSpkMateVerifications = true;
                }
            }
        }

        #endregion properties

        #region constructors

        public ClearDataDialog(System.Collections.Generic.IEnumerable<DiagnosableItem> items)
        {
            m_Items = new System.Collections.Generic.List<DiagnosableItem>();

            // The loop goes through the whole sequence once, so SelectionCount is the number of
            // items passed in, including items that are neither kind.
            foreach (var item in items)
            {
                if (item is SingleSpeakerable)
                {
                    HasImpedance = true;
                }
                else
                    if (item is SingleSpeakerMate)
                {
                    HasSpeakerMate = true;
                }

                m_Items.Add(item);
            }
            SelectionCount = m_Items.Count;
        }

        #endregion constructors

        #region methods

        public void ConfirmClear()
        {
            // Deselection comes first for every item, even one of neither kind. Each IsSelected
            // change asks Diagnostics to recount.
            foreach (var item in m_Items)
            {
                item.IsSelected = false;

                if (item is SingleSpeakerable speaker)
                {
                    if (ShouldClearImpedanceVerifications || ShouldClearImpedanceReference)
                    {
                        var refMeasure = speaker.ReferenceMeasureData;

                        // ToList takes a snapshot because RemoveMeasurement changes the collection
                        // while the loop is running. The reference is skipped here so it survives
                        // unless its own flag is set.
                        foreach (var measure in speaker.Measurements.ToList())
                        {
                            if (!ReferenceEquals(measure, refMeasure))
                                speaker.RemoveMeasurement(measure);
                        }
                    }

                    // Passing the reference to RemoveMeasurement empties the whole measurement
                    // list for that speaker, not only the reference entry.
                    if (ShouldClearImpedanceReference)
                        speaker.RemoveMeasurement(speaker.ReferenceMeasureData);
                }
                else
                    if (item is SingleSpeakerMate mate)
                {
                    // Any one of the four speaker-mate flags removes every non-reference
                    // measurement. Setting only the verifications flag stops here and leaves the
                    // reference untouched.
                    if (ShouldClearSpkMateVerifications || ShouldClearSPLReference || ShouldClearOrientationReference || ShouldClearTemperatureReference)
                    {
                        foreach (var measure in mate.Measurements.ToList())
                        {
                            if (!ReferenceEquals(measure, mate.ReferenceMeasureData))
                                mate.RemoveMeasurement(measure);
                        }
                    }

                    // The pattern match skips mates with no reference. Each `with` builds a copy
                    // with one part nulled and leaves the stored reference unchanged until it is
                    // swapped below.
                    if (mate.ReferenceMeasureData is { } refMeasure)
                    {
                        bool shouldRemove = false;

                        if (ShouldClearSPLReference)
                        {
                            refMeasure = refMeasure with { SPL = null };
                            shouldRemove = true;
                        }

                        if (ShouldClearOrientationReference)
                        {
                            refMeasure = refMeasure with { Orientation = null };
                            shouldRemove = true;
                        }

                        if (ShouldClearTemperatureReference)
                        {
                            refMeasure = refMeasure with { Temperature = null };
                            shouldRemove = true;
                        }

                        // Removing the old reference empties the list. The stripped copy is then
                        // added back as the new reference only if some part remains. Example:
                        // clearing SPL and temperature on a reference that also has an orientation
                        // re-adds a reference holding just the orientation. Clearing all three
                        // leaves the mate with no measurements.
                        if (shouldRemove)
                        {
                            mate.RemoveMeasurement(mate.ReferenceMeasureData);

                            if (refMeasure.SPL is not null || refMeasure.Temperature is not null || refMeasure.Orientation is not null)
                            {
                                mate.AddMeasurement(refMeasure, true);
                            }
                        }
                    }
                }
            }

            TryClose(true);
        }

        #endregion methods
    }
}

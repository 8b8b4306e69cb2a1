/*
 * Holds one item's measured impedance as two plot generators, one for magnitude and one for phase.
 * The constructor reads the item's frequency, magnitude and phase sequences and pairs each value
 * with its frequency to make points. It decimates each curve to at most 128 points, writes them
 * into the generators' X and Y arrays, then invalidates both generators and raises change
 * notifications. The magnitude color comes from the parent's GetValidColor, and the phase color is
 * derived from it, so setting MagnitudeColor announces both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Features.ImpedanceMonitor;
using DalroVio.Graphics.PointGenerators;
using DalroVio.Graphics.Windows.Extensions;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub.ImpedanceSettingsSub
{
    public class ImpedanceCurveWrapper : DisposablePropertyChangedBase
    {
        #region Private members

        private System.Windows.Media.Color m_magnitudeColor;

        #endregion

        #region Properties

        public ImpedancePointGenerator Magnitude { get; private set; }
        public ImpedancePointGenerator Phase { get; private set; }
        public InspectImpedance Parent { get; private set; }

        public System.Windows.Media.Color MagnitudeColor
        {
            get { return m_magnitudeColor; }
            set
            {
                if (m_magnitudeColor == value) return;
                m_magnitudeColor = value;
                OnPropertyChanged("MagnitudeColor");
                OnPropertyChanged("PhaseColor");
            }
        }

        /// <summary>
        /// Computed on each read from MagnitudeColor, so it has no field of its own and is
        /// announced by the MagnitudeColor setter.
        /// </summary>
        public System.Windows.Media.Color PhaseColor { get { return MagnitudeColor.LowerColor(50); } }

        public string Description { get; private set; }

        #endregion

        #region Init

        public ImpedanceCurveWrapper(InspectImpedance parent, IProvideMeasuredImpedance item)
        {
            Parent = parent;
            Magnitude = new ImpedancePointGenerator(0, "Magnitude", true, true);
            Phase = new ImpedancePointGenerator(0, "Phase", true, false);
            Description = item.MeasuredImpedanceDescription;
            UpdatePoints(item.MeasuredImpedanceFrequency.RemoteState, item.MeasuredImpedanceMagnitude.RemoteState, item.MeasuredImpedancePhase.RemoteState);

            // Assigned through the setter so both color properties raise change notifications.
            MagnitudeColor = parent.GetValidColor();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Pairs two sequences element by element, like Enumerable.Zip, and stops when the shorter
        /// one ends. Extra frequencies beyond the number of values are therefore dropped. Both
        /// enumerators are disposed when iteration ends or is abandoned.
        /// </summary>
        public IEnumerable<TResult> Compose<TSource, T1, TResult>(IEnumerable<TSource> source, IEnumerable<T1> elements1, Func<TSource, T1, TResult> selector)
        {

            using (var sourceEnumerator = source.GetEnumerator())
            {
                using (var e1Enumerator = elements1.GetEnumerator())
                {
                    while (sourceEnumerator.MoveNext() && e1Enumerator.MoveNext())
                    {
                        yield return selector(sourceEnumerator.Current, e1Enumerator.Current);
                    }
                }
            }
        }

        public void UpdatePoints(IEnumerable<double> frequency, IEnumerable<double> magnitude, IEnumerable<double> phase)
        {
            // The value goes to Y and its frequency to X, because Compose passes the first
            // sequence's element as the selector's first argument.
            UpdatePoints(
                Compose(magnitude, frequency, (y, x) => new Point(x, y)),
                Compose(phase, frequency, (y, x) => new Point(x, y)));
        }

        public void UpdatePoints(
            IEnumerable<Point> magnitude,
            IEnumerable<Point> phase)
        {
            // index counts the points stored and forIndex counts the points read. A point is kept
            // once forIndex reaches index times the stride.
            int index = 0;
            int forIndex = 0;
            var magnitudePoints = magnitude.ToList();

            if (magnitudePoints.Count > 0)
            {
                // The stride may be fractional: 300 points give 300/128 = 2.34, so the 128 points
                // kept span the whole curve; up to 128 points give 1.
                var factorM = (double)magnitudePoints.Count / Math.Min(128, magnitudePoints.Count);
                foreach (var point in magnitudePoints)
                {
                    //Applica un decimation
                    if (forIndex >= index * factorM)
                    {
                        // Writes directly into slot index, so each generator array needs at least
                        // as many slots as the points kept. Slots past the kept count keep their
                        // earlier values.
                        Magnitude.Yvalues[index] = point.Y;
                        Magnitude.Xvalues[index] = point.X;
                        index++;

                        // Stops at 128 entries, the number of slots filled.
                        if (index >= 128) break;
                    }
                    forIndex++;
                }
            }

            // Both counters are reset so the phase curve is decimated on its own, with its own
            // stride.
            index = 0;
            forIndex = 0;
            var phasePoints = phase.ToList();

            if (phasePoints.Count > 0)
            {
                // For example, 100 phase points give 100 / 100 = 1, so every point is kept.
                var factorP = (double)phasePoints.Count / Math.Min(128, phasePoints.Count);
                foreach (var point in phasePoints)
                {
                    //Applica un decimation
                    if (forIndex >= index * factorP)
                    {
                        Phase.Yvalues[index] = point.Y;
                        Phase.Xvalues[index] = point.X;
                        index++;

                        if (index >= 128) break;
                    }
                    forIndex++;
                }
            }

            // Both generators are invalidated after all slots are written, even when a curve was
            // empty, so the plot rebuilds from the current arrays.
            Magnitude.InvalidatePoints();
            Phase.InvalidatePoints();

            OnPropertyChanged("Magnitude");
            OnPropertyChanged("Phase");
        }
        #endregion
    }
}

/*
 * Keeps a curve whose points are recomputed from several source curves combined by a selectable
 * math operation. The constructor subscribes to each source's point and property changes, and to
 * the points of the curve that each source's LinkedEq key names in
 * CustomCurveProvider.LastEqCurves, then computes a first result. Those events, a new operation,
 * or magnitude or phase becoming visible all lead to UpdateLiveCurve. m_curvesLinkedEq remembers
 * the key each handler was attached through, so it can be detached by index when a key changes or
 * on disposal.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Windows;
using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Enums;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Graphics.Media;

namespace DalroVio.Audio.Extensions.EQCurves.Curves
{
    /// <summary>
    /// Provides a curve union and/or difference of curves by using Points.
    /// </summary>
    public class LiveMathOperationCurve : CustomEQCurve, ILiveCurve
    {
        /// <summary>
        /// Parallel to LinkedCurves by index: holds the LinkedEq key whose curve currently carries
        /// our PointsChanged handler, so that handler can still be found after the source's key
        /// changes.
        /// </summary>
        private readonly String[] m_curvesLinkedEq;
        private MathOperation m_mathOperation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveMathOperationCurve"/> class.
        /// </summary>
        /// <param name="operation">Defines which operation is applied between the source curves</param>
        /// <param name="curves">The curves to operate with</param>
        public LiveMathOperationCurve(MathOperation operation, params ICustomCurve[] curves)
            : base(String.Format("Live {0}: {1} & {2}", operation, curves[0].Name, (curves.Length > 2) ? "more" : curves[1].Name))
        {
            // The base name reads curves[0] and curves[1], so at least two curves are needed; with
            // three or more the second name becomes "more", e.g. sources A, B, C give "Live
            // <operation>: A & more".
            m_mathOperation = operation;
            LinkedCurves = curves;
            m_curvesLinkedEq = new String[curves.Length];
            for (int ind = 0; ind < curves.Length; ind++)
            {
                ICustomCurve curve = curves[ind];
                curve.PointsChanged += LinkedCurve_PointsChanged;
                curve.PropertyChanged += LinkedCurve_PropertyChanged;
                // The key is stored before subscribing, so removeHandlers later looks up the same
                // key that was used here.
                m_curvesLinkedEq[ind] = curve.LinkedEq;
                addHandlers(m_curvesLinkedEq[ind]);
            }
            // Computes the points once so the curve has data before any source raises an event.
            UpdateLiveCurve();
        }

        /// <summary>
        /// Gets the array of linked <seealso cref="ICustomCurve"/>.
        /// </summary>
        public ICustomCurve[] LinkedCurves { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating which <see cref="MathOperation"/> is applied between the source curves
        /// </summary>
        public MathOperation MathOperation
        {
            get
            {
                return m_mathOperation;
            }
            set
            {
                // An unchanged operation returns early, with no recompute and no notification.
                if (value == m_mathOperation)
                {
                    return;
                }
                m_mathOperation = value;
                UpdateLiveCurve();
                OnPropertyChanged("MathOperation");
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of a linked curve.
        /// </summary>
        private void LinkedCurve_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LinkedEq"))
            {
                if (Disposing || Disposed)
                {
                    return;
                }
                // A sender not found among LinkedCurves is ignored.
                int ind = LinkedCurves.IndexOf(sender);
                if (ind < 0)
                {
                    return;
                }
                // Order matters: the handler is removed using the old stored key before it is
                // overwritten; reversing these steps would leave the handler on the previous
                // linked curve.
                removeHandlers(m_curvesLinkedEq[ind]);
                m_curvesLinkedEq[ind] = LinkedCurves[ind].LinkedEq;
                addHandlers(m_curvesLinkedEq[ind]);
                UpdateLiveCurve();
                return;
            }
            // Display range and Invert change the prepared result, so they also recompute; other
            // property names are ignored.
            if (e.PropertyName.Equals("LFDisplay") || e.PropertyName.Equals("HFDisplay") || e.PropertyName.Equals("Invert"))
            {
                UpdateLiveCurve();
            }
        }

        /// <summary>
        /// Handles the LinkedCurvePointsChanged event.
        /// </summary>
        private void LinkedCurve_PointsChanged(object sender, EventArgs e)
        {
            UpdateLiveCurve();
        }

        private void addHandlers(String linkedEq)
        {
            // A null or empty key, or one not present in LastEqCurves, subscribes nothing.
            if (!String.IsNullOrEmpty(linkedEq) && CustomCurveProvider.LastEqCurves.TryGetValue(linkedEq, out IBaseCurve curve))
            {
                curve.PointsChanged += LinkedCurve_PointsChanged;
            }
        }

        private void removeHandlers(String linkedEq)
        {
            if (!String.IsNullOrEmpty(linkedEq) && CustomCurveProvider.LastEqCurves.TryGetValue(linkedEq, out IBaseCurve curve))
            {
                curve.PointsChanged -= LinkedCurve_PointsChanged;
            }
        }
        protected override void DisposeManagedResources()
        {
            // Handlers on linked curves are removed first, then those on the sources, and only
            // then base disposal runs.
            foreach (String linkedEq in m_curvesLinkedEq)
            {
                removeHandlers(linkedEq);
            }
            foreach (ICustomCurve curve in LinkedCurves)
            {
                curve.PointsChanged -= LinkedCurve_PointsChanged;
                curve.PropertyChanged -= LinkedCurve_PropertyChanged;
            }
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Called when [is magnitude visible changed].
        /// </summary>
        protected override void OnIsMagnitudeVisibleChanged()
        {
            base.OnIsMagnitudeVisibleChanged();
            // Only becoming visible triggers a recompute; hiding needs no new points.
            if (IsMagnitudeVisible)
            {
                UpdateLiveCurve();
            }
        }

        /// <summary>
        /// Called when [is phase visible changed].
        /// </summary>
        protected override void OnIsPhaseVisibleChanged()
        {
            base.OnIsPhaseVisibleChanged();
            if (IsPhaseVisible)
            {
                UpdateLiveCurve();
            }
        }

        /// <summary>
        /// Updates the live curve.
        /// </summary>
        public void UpdateLiveCurve()
        {
            // Events can still arrive while disposing, so this guard stops recomputation then.
            if (Disposing || Disposed)
            {
                return;
            }
            IBaseCurve[] curves = new IBaseCurve[LinkedCurves.Length];
            for (int ind = 0; ind < LinkedCurves.Length; ind++)
            {
                ICustomCurve curve = LinkedCurves[ind];
                // With EqInteract the source is multiplied by its LinkedCurve, otherwise it is
                // cloned; either way Trim works on the returned curve rather than on the source
                // object.
                curves[ind] = curve.EqInteract ? curve.Multiply(curve.LinkedCurve, false) : curve.Clone();
                curves[ind].Trim(curve.LFDisplay, curve.HFDisplay);
            }
            // All prepared curves are combined with the current operation, and the result's
            // magnitude, phase and coherence replace this curve's points.
            IBaseCurve result = curves.DoCurvesOperation(MathOperation, true);
            SetPoints(result.Magnitude.Points, result.Phase.Points, true, result.Coherence.Points);
        }
    }
}
